/*
 * Turns the native viewer's load notifications into managed events. AddLoadedDelegate() wraps each
 * handler method in a delegate, holds it in a GCHandle stored in a field for that notification
 * kind, and registers a function pointer for it with the view. When native code calls back, the
 * handler decodes its buffer through ToText and raises the matching Fire event. The Mesh handler
 * also forwards a level of detail and a bool state, and the UserDefinedAttribute handler forwards
 * its raw state. The registration must run against a valid m_View, and the handle fields must keep
 * holding the delegates for as long as the view can call them.
 */
namespace M3DCLI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    public partial class CLICallbackManager
    {
        /// <summary>
        /// The text of a native buffer: bufferSize bytes of UTF-8; empty for a null buffer.
        /// </summary>
        private static unsafe string ToText(sbyte* bufferData, int bufferSize)
        {
            // A null pointer or a length of zero or less gives empty text. This avoids reading
            // memory, and also avoids the exception that the string constructor throws on a
            // negative length.
            if (bufferData == null || bufferSize <= 0)
            {
                return "";
            }
            // Decodes exactly bufferSize bytes as UTF-8, so the buffer needs no terminating zero.
            // For example, the bytes of "BOM" with size 3 give "BOM", and with size 2 give "BO".
            return new string(bufferData, 0, bufferSize, Encoding.UTF8);
        }

        /// <summary>
        /// Makes the native callback for one kind of load notification, keeps it alive in handle
        /// and registers it with the view.
        /// </summary>
        private unsafe void AddLoadedDelegate(M3D.LoadedCallbackType type, Delegate callback, ref GCHandle handle)
        {
            // GCHandle.Alloc keeps the delegate from being collected while native code holds its
            // function pointer. The handle is written back through ref, so it outlives this call.
            handle = GCHandle.Alloc(callback);
            // The function pointer stays valid only while the delegate is alive, which the handle
            // above ensures. The last argument passed is null.
            M3D.View.View_SetLoadedCallback(this.m_View, type, Marshal.GetFunctionPointerForDelegate(callback), null);
        }

        /// <summary>
        /// Registers one native callback per load notification with the view. Each decodes the
        /// native buffer and raises the matching event.
        /// </summary>
        private unsafe void AddLoadedDelegate()
        {
            // Each call writes only its own handle field, and pairs one load kind with one handler
            // method.
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Animation, new AnimationLoadedDelegate(this.AnimationLoaded), ref this.m_animationLoadedHandle);
            // BeginLoad's handler has a different shape from the others: it takes a native string
            // and a buffer, with no size, state or user data.
            this.AddLoadedDelegate(M3D.LoadedCallbackType.BeginLoad, new BeginLoadDelgate(this.BeginLoad), ref this.m_beginLoadHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Bom, new BomLoadedDelegate(this.BomLoaded), ref this.m_bomLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.GeometryAttribute, new GeometryAttributeDelegate(this.GeometryAttributeLoaded), ref this.m_geometryAttributeLoadeddHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Geometry, new GeometryLoadedDelegate(this.GeometryLoaded), ref this.m_geometryLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Group, new GroupLoadedDelegate(this.GroupLoaded), ref this.m_groupLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.HotSpot, new HotSpotLoadedDelegate(this.HotSpotLoaded), ref this.m_hotSpotLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.InstanceName, new InstanceNameDelegate(this.InstanceNameLoaded), ref this.m_instanceNameLoadeddHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Light, new LightLoadedDelegate(this.LightLoaded), ref this.m_lightLoadHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Measure, new MeasureLoadedDelegate(this.MeasureLoaded), ref this.m_measureLoadedHandle);
            // The Mesh handler also receives a level-of-detail value before the state.
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Mesh, new MeshLoadedDelegate(this.MeshLoaded), ref this.m_meshLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.ModelAttribute, new ModelAttributeLoadedDelegate(this.ModelAttributeLoaded), ref this.m_modelAttributeLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Note, new NoteLoadedDelegate(this.NoteLoaded), ref this.m_noteLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.PMI, new PMILoadedDelegate(this.PMILoaded), ref this.m_pmiLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Scene, new SceneLoadedDelegate(this.SceneLoaded), ref this.m_sceneLoadHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.Section, new SecitonLoadedDelegate(this.SectionLoaded), ref this.m_secitonLoadedHandle);
            // The UserDefinedAttribute handler forwards its state to the event instead of dropping
            // it.
            this.AddLoadedDelegate(M3D.LoadedCallbackType.UserDefinedAttribute, new UserDefinedAttributeDelegate(this.UserDefinedAttributeLoaded), ref this.m_userDefinedAttributeLoadedHandle);
            this.AddLoadedDelegate(M3D.LoadedCallbackType.View, new ViewLoadedDelegate(this.ViewLoaded), ref this.m_viewLoadedHandle);
        }

        /// <summary>
        /// Only the decoded text is passed on. iState and userData are not used.
        /// </summary>
        private unsafe void AnimationLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireAniamtionLoadedEvent(ToText(bufferData, bufferSize));
        }

        /// <summary>
        /// The load type comes as a native string; the buffer is not used.
        /// </summary>
        private unsafe void BeginLoad(std.AnAllocator* loadType, sbyte* bufferData)
        {
            string type = "";
            // With no native string, the event is raised with an empty type.
            if (loadType != null)
            {
                // Decodes size() bytes starting at c_str(), so the text is taken from the stored
                // length rather than cut at a zero byte.
                type = ToText(loadType->c_str(), loadType->size());
            }
            this.FrireBeginLoadEvent(type);
        }

        /// <summary>
        /// Like the other plain handlers, this one decodes the buffer and drops the state.
        /// </summary>
        private unsafe void BomLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FireBomLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void GeometryLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireGeometryLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void GroupLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireGroupLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void HotSpotLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireHotSpotLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void LightLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FireLightLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void MeasureLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireMeasureLoadedEvent(ToText(bufferData, bufferSize));
        }

        /// <summary>
        /// A nonzero state means the mesh loaded.
        /// </summary>
        private unsafe void MeshLoaded(sbyte* bufferData, int bufferSize, int iLodLevel, int iState, void* userData)
        {
            // The level of detail is passed on unchanged, and any nonzero state becomes true. For
            // example, state 2 gives true and state 0 gives false.
            this.FireMeshLoadedEvent(ToText(bufferData, bufferSize), iLodLevel, iState != 0);
        }

        private unsafe void NoteLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireNoteLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void PMILoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrirePMILoadedEvent(ToText(bufferData, bufferSize));
        }

        /// <summary>
        /// The scene text is decoded and raised in the same way as the other kinds.
        /// </summary>
        private unsafe void SceneLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FireSceneLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void SectionLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            this.FrireSecitonLoadedEvent(ToText(bufferData, bufferSize));
        }

        private unsafe void UserDefinedAttributeLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            // The state is passed on as the raw int, not dropped and not turned into a bool.
            this.FrireUserDefinedAttributeLoadedEvent(ToText(bufferData, bufferSize), iState);
        }

        private unsafe void ViewLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            // The view handler is the last kind registered, and it follows the plain pattern.
            this.FireViewLoadedEvent(ToText(bufferData, bufferSize));
        }
    }
}
