// Stand-in for the native 3D engine's note and annotation exports of M3DLIB.dll (HP8, HBPnn, HMP12),
// which SAnnotation calls through [DllImport("M3DLIB.dll")]: the small C library built from
// native/m3dlib.c (libM3DLIB.so) exports them and hands each call on to the function registered
// here, which works on the engine stand-in's state. Operations that the flat entry points also
// offer (selectable, used count, delete, clipping, create id) share their implementation.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using M3DCLI;

    internal static unsafe class M3DLib
    {
        private delegate void SetFlagFn(IntPtr p, sbyte val);
        private delegate sbyte GetFlagFn(IntPtr p);
        private delegate void SetGapFn(IntPtr p, float gap);
        private delegate float ConvertGapFn(IntPtr p, float gap, uint viewId);
        private delegate uint ViewIdFn(IntPtr view);
        private delegate void SetTypeFn(IntPtr p, int type);
        private delegate ulong GetCreateIdFn(IntPtr p);
        private delegate void SetCreateIdFn(IntPtr p, ulong createId);
        private delegate int UsedCountFn(IntPtr p);
        private delegate int DeleteFn(IntPtr view, int id);
        private delegate int CreatePointFn(Vector2* pos, int shapeId, uint viewId);

        /// <summary>The registered delegates, kept alive as long as the library may call them.</summary>
        private static readonly List<Delegate> Handlers = new List<Delegate>();

        [DllImport("M3DLIB.dll")]
        private static extern void M3DLIB_SetHandler(int index, IntPtr fn);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        /// <summary>
        /// Loads libM3DLIB.so from the folder this assembly was built into. A test runner that
        /// shadow-copies the assemblies leaves the library behind; once it is loaded, the
        /// M3DLIB.dll imports of every assembly find it by its name. It must run before any
        /// method calling such an import is compiled, since Mono resolves the import then.
        /// </summary>
        internal static void Preload()
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return;
            }
            try
            {
                string folder = Path.GetDirectoryName(new Uri(typeof(M3DLib).Assembly.CodeBase).LocalPath);
                string library = Path.Combine(folder, "libM3DLIB.so");
                if (File.Exists(library))
                {
                    dlopen(library, RTLD_NOW | RTLD_GLOBAL);
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        private static MeasureState Note(IntPtr p)
        {
            return MeasureState.Of((void*)p);
        }

        /// <summary>Registers every handler with the library, in the order of its handler table (after Preload).</summary>
        internal static void Register()
        {
            Delegate[] table =
            {
                new SetFlagFn((p, v) => NativeMethods.shape_setselectable((Shape*)p, v != 0)),
                new GetFlagFn(p => { MeasureState n = Note(p); return (sbyte)(n != null && n.LeaderLine ? 1 : 0); }),
                new SetFlagFn((p, v) => { MeasureState n = Note(p); if (n != null) n.LeaderLine = v != 0; }),
                new GetFlagFn(p => { MeasureState n = Note(p); return (sbyte)(n != null && n.Envelope ? 1 : 0); }),
                new SetFlagFn((p, v) => { MeasureState n = Note(p); if (n != null) n.Envelope = v != 0; }),
                new GetFlagFn(p => { MeasureState n = Note(p); return (sbyte)(n != null && n.Stub ? 1 : 0); }),
                new SetFlagFn((p, v) => { MeasureState n = Note(p); if (n != null) n.Stub = v != 0; }),
                new GetFlagFn(p => { MeasureState n = Note(p); return (sbyte)(n != null && n.Fixed ? 1 : 0); }),
                new SetFlagFn((p, v) => { MeasureState n = Note(p); if (n != null) n.Fixed = v != 0; }),
                new SetGapFn((p, gap) => { MeasureState n = Note(p); if (n != null) n.Gap = gap; }),
                new ConvertGapFn(ConvertGap),
                new ViewIdFn(view => { ViewState v = ViewState.Of((void*)view); return v != null ? v.ViewId : 0; }),
                new SetTypeFn((p, type) => { MeasureState n = Note(p); if (n != null) n.AnnotationType = type; }),
                new GetCreateIdFn(p => NativeMethods.measure_getcreateid((Measure*)p)),
                new SetCreateIdFn((p, id) => NativeMethods.measure_setcreateid((Measure*)p, id)),
                new UsedCountFn(p => NativeMethods.object_getusedcount((M3D.Object*)p)),
                new DeleteFn((view, id) => NativeMethods.viewer_DeleteMeasure((SVIEW.View*)view, id) ? 1 : 0),
                new SetFlagFn((p, v) => NativeMethods.note_needClip((Note*)p, v != 0)),
                new GetFlagFn(p => (sbyte)(NativeMethods.note_isNeedClip((Note*)p) ? 1 : 0)),
                new CreatePointFn(CreatePoint),
            };
            try
            {
                for (int i = 0; i < table.Length; i++)
                {
                    Handlers.Add(table[i]);
                    M3DLIB_SetHandler(i, Marshal.GetFunctionPointerForDelegate(table[i]));
                }
            }
            catch (DllNotFoundException)
            {
                // Without the library nothing calls these exports.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>A gap given in screen units, in the world units of the view with this id.</summary>
        private static float ConvertGap(IntPtr p, float gap, uint viewId)
        {
            ViewState v = ViewState.Find(viewId);
            return v != null && v.PixelsPerUnit != 0f ? gap / v.PixelsPerUnit : gap;
        }

        /// <summary>
        /// A temporary point at screen position pos: on the shape with shapeId (its centre) when there
        /// is one, else on the view's ground plane. Its id, or 0 when the view is unknown.
        /// </summary>
        private static int CreatePoint(Vector2* pos, int shapeId, uint viewId)
        {
            ViewState v = ViewState.Find(viewId);
            if (v == null || pos == null)
            {
                return 0;
            }
            ShapeState shape = ShapeState.Find((uint)shapeId);
            PointState point = new PointState();
            point.Position = shape != null
                ? shape.Center()
                : M3DMath.V3(pos->m_x / v.PixelsPerUnit, pos->m_y / v.PixelsPerUnit, 0f);
            return (int)point.Id;
        }
    }
}
