/*
 * Stand-in for the native 3D engine library M3DLIB.dll: the note and annotation exports that
 * SAnnotation declares with [DllImport("M3DLIB.dll")]. The engine's state lives in the C# engine
 * stand-in (assembly M3D); each export hands the call on to the function the C# side registered
 * for it through M3DLIB_SetHandler. Before anything is registered, calls do nothing and return 0.
 */
#include <stdint.h>

#if defined(_WIN32)
#define M3DLIB_EXPORT __declspec(dllexport)
#else
#define M3DLIB_EXPORT __attribute__((visibility("default")))
#endif

enum {
    H_HP8, H_HBP64, H_HBP65, H_HBP66, H_HBP67, H_HBP68, H_HBP69, H_HBP70, H_HBP71,
    H_HBP42, H_HMP12, H_HBP45, H_HBP51, H_HBP53, H_HBP54, H_HBP4, H_HBP27, H_HBP47,
    H_HBP46, H_HBP48, H_COUNT
};

static void *handlers[H_COUNT];

M3DLIB_EXPORT void M3DLIB_SetHandler(int index, void *fn)
{
    if (index >= 0 && index < H_COUNT)
        handlers[index] = fn;
}

typedef void (*set_flag_fn)(void *, int8_t);
typedef int8_t (*get_flag_fn)(void *);

#define SET_FLAG(name) \
    M3DLIB_EXPORT void name(void *p, int8_t val) \
    { if (handlers[H_##name]) ((set_flag_fn)handlers[H_##name])(p, val); }
#define GET_FLAG(name) \
    M3DLIB_EXPORT int8_t name(void *p) \
    { return handlers[H_##name] ? ((get_flag_fn)handlers[H_##name])(p) : 0; }

SET_FLAG(HP8)
GET_FLAG(HBP64)
SET_FLAG(HBP65)
GET_FLAG(HBP66)
SET_FLAG(HBP67)
GET_FLAG(HBP68)
SET_FLAG(HBP69)
GET_FLAG(HBP70)
SET_FLAG(HBP71)
SET_FLAG(HBP47)
GET_FLAG(HBP46)

M3DLIB_EXPORT void HBP42(void *p, float gap)
{
    if (handlers[H_HBP42]) ((void (*)(void *, float))handlers[H_HBP42])(p, gap);
}

M3DLIB_EXPORT float HMP12(void *p, float gap, uint32_t viewId)
{
    return handlers[H_HMP12] ? ((float (*)(void *, float, uint32_t))handlers[H_HMP12])(p, gap, viewId) : 0.0f;
}

M3DLIB_EXPORT uint32_t HBP45(void *view)
{
    return handlers[H_HBP45] ? ((uint32_t (*)(void *))handlers[H_HBP45])(view) : 0;
}

M3DLIB_EXPORT void HBP51(void *p, int32_t type)
{
    if (handlers[H_HBP51]) ((void (*)(void *, int32_t))handlers[H_HBP51])(p, type);
}

M3DLIB_EXPORT uint64_t HBP53(void *p)
{
    return handlers[H_HBP53] ? ((uint64_t (*)(void *))handlers[H_HBP53])(p) : 0;
}

M3DLIB_EXPORT void HBP54(void *p, uint64_t createId)
{
    if (handlers[H_HBP54]) ((void (*)(void *, uint64_t))handlers[H_HBP54])(p, createId);
}

M3DLIB_EXPORT int32_t HBP4(void *p)
{
    return handlers[H_HBP4] ? ((int32_t (*)(void *))handlers[H_HBP4])(p) : 0;
}

/* Returns a four-byte BOOL, as the declaration without MarshalAs expects. */
M3DLIB_EXPORT int32_t HBP27(void *view, int32_t id)
{
    return handlers[H_HBP27] ? ((int32_t (*)(void *, int32_t))handlers[H_HBP27])(view, id) : 0;
}

M3DLIB_EXPORT int32_t HBP48(void *pos, int32_t shapeId, uint32_t viewId)
{
    return handlers[H_HBP48] ? ((int32_t (*)(void *, int32_t, uint32_t))handlers[H_HBP48])(pos, shapeId, viewId) : 0;
}
