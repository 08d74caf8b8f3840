/*
 * Holds one multicast delegate for each kind of load notification (animation, BOM, geometry, mesh,
 * view and more) and exposes each one as a public event whose add and remove lock on the instance.
 * Private Fire and Frire methods raise an event, passing this manager as the first argument. Three
 * unsafe methods take a byte buffer, its length and a state value. They turn the buffer into text
 * with ToText and raise the matching attribute or instance-name event. The constructor only stores
 * the view pointer, and Init then runs AddLoadedDelegate. Clear, which Dispose also reaches, frees
 * whichever of the eighteen GCHandle fields are allocated but leaves event subscriptions attached.
 */
namespace M3DCLI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public partial class CLICallbackManager : IDisposable
    {
        /// <summary>
        /// Backing invocation lists for the events below, one per notification kind. Each field is
        /// null while it has no subscriber, which is why every raising method tests it before
        /// calling.
        /// </summary>
        private AnimaitonLoadedEventHandler m_animationLoadedEvent;
        private BeginLoadEventHandler m_beginLoadEvent;
        private BomLoadedEventHandler m_bomLoadedEvent;
        private GeometryAttributeLoadedEventHandler m_geometryAttributeLoadedEvent;
        private GeometryLoadedEventHandler m_geometryLoadedEvent;
        private GroupLoadedEventHandler m_groupLoadedEvent;
        private HotSpotLoadedEventHandler m_hotSpotLoadedEvent;
        private InstanceNameLoadedEventHandler m_instanceNameLoadedEvent;
        private LightLoadEventHandler m_lightLoadEvent;
        private MeasureLoadedEventHandler m_measureLoadedEvent;
        private MeshLoadedEventHandler m_meshLoadedEvent;
        private ModelAttributeLoadedEventHandler m_modelAttributeLoadedEvent;
        private NoteLoadedEventHandler m_noteLoadedEvent;
        private PMILoadedEventHandler m_pmiLoadedEvent;
        private SceneLoadEventHandler m_sceneLoadEvent;
        private SecitonLoadedEventHandler m_sectionLoadedEvent;
        private UserDefinedAttributeLoadedEventHandler m_userDefinedAttributeLoadedEvent;
        private ViewLoadedEventHandler m_viewLoadedEvent;
        /// <summary>
        /// Native view pointer taken from the constructor. It is stored as given, is never checked
        /// for null and is never freed by this class.
        /// </summary>
        private unsafe SVIEW.View* m_View;
        /// <summary>
        /// Handles freed by Clear. A default GCHandle reports IsAllocated as false, so Clear frees
        /// only handles that were actually allocated. Until Free is called, a handle keeps its
        /// target reachable by the garbage collector.
        /// </summary>
        private GCHandle m_animationLoadedHandle;
        private GCHandle m_beginLoadHandle;
        private GCHandle m_bomLoadedHandle;
        private GCHandle m_geometryAttributeLoadeddHandle;
        private GCHandle m_geometryLoadedHandle;
        private GCHandle m_groupLoadedHandle;
        private GCHandle m_hotSpotLoadedHandle;
        private GCHandle m_instanceNameLoadeddHandle;
        private GCHandle m_lightLoadHandle;
        private GCHandle m_measureLoadedHandle;
        private GCHandle m_meshLoadedHandle;
        private GCHandle m_modelAttributeLoadedHandle;
        private GCHandle m_noteLoadedHandle;
        private GCHandle m_pmiLoadedHandle;
        private GCHandle m_sceneLoadHandle;
        private GCHandle m_secitonLoadedHandle;
        private GCHandle m_userDefinedAttributeLoadedHandle;
        private GCHandle m_viewLoadedHandle;

        /// <summary>
        /// Every event follows this shape: add folds the handler into the backing field with
        /// Delegate.Combine, and remove takes it out with Delegate.Remove. A handler added twice is
        /// therefore called twice, and removing it once leaves one copy in the list.
        /// </summary>
        public event AnimaitonLoadedEventHandler AnimationLoadedEvent
        {
            // Synchronized on an instance accessor locks on this object, so concurrent add and
            // remove calls on one manager do not lose each other's updates. The raising methods
            // take no such lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null field returns value itself, and a null value leaves the
                // field unchanged.
                this.m_animationLoadedEvent = (AnimaitonLoadedEventHandler) Delegate.Combine(this.m_animationLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove drops the last matching occurrence. Once the last handler is gone the
                // field becomes null, which the raising methods treat as no subscriber. Removing a
                // handler that was never added changes nothing.
                this.m_animationLoadedEvent = (AnimaitonLoadedEventHandler) Delegate.Remove(this.m_animationLoadedEvent, value);
            }
        }

        /// <summary>
        /// Raised by FrireBeginLoadEvent with a load-type string. Subscribing and unsubscribing use
        /// the same locked Combine and Remove steps as AnimationLoadedEvent.
        /// </summary>
        public event BeginLoadEventHandler BeginLoadEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_beginLoadEvent = (BeginLoadEventHandler) Delegate.Combine(this.m_beginLoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_beginLoadEvent = (BeginLoadEventHandler) Delegate.Remove(this.m_beginLoadEvent, value);
            }
        }

        public event BomLoadedEventHandler BomLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_bomLoadedEvent = (BomLoadedEventHandler) Delegate.Combine(this.m_bomLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_bomLoadedEvent = (BomLoadedEventHandler) Delegate.Remove(this.m_bomLoadedEvent, value);
            }
        }

        /// <summary>
        /// One of three events raised both by a Frire method and by an unsafe buffer callback
        /// (GeometryAttributeLoaded). Its handlers receive a state integer along with the text.
        /// </summary>
        public event GeometryAttributeLoadedEventHandler GeometryAttributeLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_geometryAttributeLoadedEvent = (GeometryAttributeLoadedEventHandler) Delegate.Combine(this.m_geometryAttributeLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_geometryAttributeLoadedEvent = (GeometryAttributeLoadedEventHandler) Delegate.Remove(this.m_geometryAttributeLoadedEvent, value);
            }
        }

        public event GeometryLoadedEventHandler GeometryLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_geometryLoadedEvent = (GeometryLoadedEventHandler) Delegate.Combine(this.m_geometryLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_geometryLoadedEvent = (GeometryLoadedEventHandler) Delegate.Remove(this.m_geometryLoadedEvent, value);
            }
        }

        public event GroupLoadedEventHandler GroupLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_groupLoadedEvent = (GroupLoadedEventHandler) Delegate.Combine(this.m_groupLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_groupLoadedEvent = (GroupLoadedEventHandler) Delegate.Remove(this.m_groupLoadedEvent, value);
            }
        }

        public event HotSpotLoadedEventHandler HotSpotLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_hotSpotLoadedEvent = (HotSpotLoadedEventHandler) Delegate.Combine(this.m_hotSpotLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_hotSpotLoadedEvent = (HotSpotLoadedEventHandler) Delegate.Remove(this.m_hotSpotLoadedEvent, value);
            }
        }

        /// <summary>
        /// Like the geometry-attribute event, it is raised either from a ready string by
        /// FrireInstanceNameLoadedEvent or from a raw buffer by InstanceNameLoaded.
        /// </summary>
        public event InstanceNameLoadedEventHandler InstanceNameLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_instanceNameLoadedEvent = (InstanceNameLoadedEventHandler) Delegate.Combine(this.m_instanceNameLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_instanceNameLoadedEvent = (InstanceNameLoadedEventHandler) Delegate.Remove(this.m_instanceNameLoadedEvent, value);
            }
        }

        public event LightLoadEventHandler LightLoadEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_lightLoadEvent = (LightLoadEventHandler) Delegate.Combine(this.m_lightLoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_lightLoadEvent = (LightLoadEventHandler) Delegate.Remove(this.m_lightLoadEvent, value);
            }
        }

        public event MeasureLoadedEventHandler MeasureLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_measureLoadedEvent = (MeasureLoadedEventHandler) Delegate.Combine(this.m_measureLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_measureLoadedEvent = (MeasureLoadedEventHandler) Delegate.Remove(this.m_measureLoadedEvent, value);
            }
        }

        /// <summary>
        /// Unlike most events here, its handlers also receive a level-of-detail number and a
        /// success flag, which FireMeshLoadedEvent passes on unchanged.
        /// </summary>
        public event MeshLoadedEventHandler MeshLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_meshLoadedEvent = (MeshLoadedEventHandler) Delegate.Combine(this.m_meshLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_meshLoadedEvent = (MeshLoadedEventHandler) Delegate.Remove(this.m_meshLoadedEvent, value);
            }
        }

        /// <summary>
        /// Raised from a string by FrireModelAttributeLoadedEvent or from a buffer by
        /// ModelAttributeLoaded, so handlers cannot tell which path produced the text.
        /// </summary>
        public event ModelAttributeLoadedEventHandler ModelAttributeLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_modelAttributeLoadedEvent = (ModelAttributeLoadedEventHandler) Delegate.Combine(this.m_modelAttributeLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_modelAttributeLoadedEvent = (ModelAttributeLoadedEventHandler) Delegate.Remove(this.m_modelAttributeLoadedEvent, value);
            }
        }

        public event NoteLoadedEventHandler NoteLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_noteLoadedEvent = (NoteLoadedEventHandler) Delegate.Combine(this.m_noteLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_noteLoadedEvent = (NoteLoadedEventHandler) Delegate.Remove(this.m_noteLoadedEvent, value);
            }
        }

        public event PMILoadedEventHandler PMILoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_pmiLoadedEvent = (PMILoadedEventHandler) Delegate.Combine(this.m_pmiLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_pmiLoadedEvent = (PMILoadedEventHandler) Delegate.Remove(this.m_pmiLoadedEvent, value);
            }
        }

        public event SceneLoadEventHandler SceneLoadEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_sceneLoadEvent = (SceneLoadEventHandler) Delegate.Combine(this.m_sceneLoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_sceneLoadEvent = (SceneLoadEventHandler) Delegate.Remove(this.m_sceneLoadEvent, value);
            }
        }

        public event SecitonLoadedEventHandler SectionLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_sectionLoadedEvent = (SecitonLoadedEventHandler) Delegate.Combine(this.m_sectionLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_sectionLoadedEvent = (SecitonLoadedEventHandler) Delegate.Remove(this.m_sectionLoadedEvent, value);
            }
        }

        /// <summary>
        /// Carries a state integer like the attribute events, but the methods below raise it only
        /// through FrireUserDefinedAttributeLoadedEvent and have no buffer overload for it.
        /// </summary>
        public event UserDefinedAttributeLoadedEventHandler UserDefinedAttributeLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_userDefinedAttributeLoadedEvent = (UserDefinedAttributeLoadedEventHandler) Delegate.Combine(this.m_userDefinedAttributeLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_userDefinedAttributeLoadedEvent = (UserDefinedAttributeLoadedEventHandler) Delegate.Remove(this.m_userDefinedAttributeLoadedEvent, value);
            }
        }

        public event ViewLoadedEventHandler ViewLoadedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_viewLoadedEvent = (ViewLoadedEventHandler) Delegate.Combine(this.m_viewLoadedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_viewLoadedEvent = (ViewLoadedEventHandler) Delegate.Remove(this.m_viewLoadedEvent, value);
            }
        }

        /// <summary>
        /// Stores the pointer and allocates no handle. Clear or Dispose called right after
        /// construction therefore finds every handle unallocated and frees nothing.
        /// </summary>
        public unsafe CLICallbackManager(SVIEW.View* view)
        {
            this.m_View = view;
        }

        /// <summary>
        /// Kept apart from the constructor, so m_View is already set when AddLoadedDelegate runs.
        /// </summary>
        public void Init()
        {
            this.AddLoadedDelegate();
        }

        /// <summary>
        /// Frees each allocated handle in turn. IsAllocated is tested first because GCHandle.Free
        /// throws InvalidOperationException on a handle that is not allocated. Free resets the
        /// field, so a second Clear frees nothing and does not throw. Event subscriptions and
        /// m_View are left untouched, so handlers stay attached after Clear.
        /// </summary>
        public void Clear()
        {
            // The order of the frees does not matter: each test-and-free block reads and changes
            // only its own field.
            if (this.m_animationLoadedHandle.IsAllocated)
            {
                this.m_animationLoadedHandle.Free();
            }
            if (this.m_viewLoadedHandle.IsAllocated)
            {
                this.m_viewLoadedHandle.Free();
            }
            if (this.m_noteLoadedHandle.IsAllocated)
            {
                this.m_noteLoadedHandle.Free();
            }
            if (this.m_bomLoadedHandle.IsAllocated)
            {
                this.m_bomLoadedHandle.Free();
            }
            if (this.m_meshLoadedHandle.IsAllocated)
            {
                this.m_meshLoadedHandle.Free();
            }
            if (this.m_meshLoadedHandle.IsAllocated)
            {
                this.m_meshLoadedHandle.Free();
            }
            if (this.m_measureLoadedHandle.IsAllocated)
            {
                this.m_measureLoadedHandle.Free();
            }
            if (this.m_pmiLoadedHandle.IsAllocated)
            {
                this.m_pmiLoadedHandle.Free();
            }
            if (this.m_secitonLoadedHandle.IsAllocated)
            {
                this.m_secitonLoadedHandle.Free();
            }
            if (this.m_hotSpotLoadedHandle.IsAllocated)
            {
                this.m_hotSpotLoadedHandle.Free();
            }
            if (this.m_geometryLoadedHandle.IsAllocated)
            {
                this.m_geometryLoadedHandle.Free();
            }
            if (this.m_groupLoadedHandle.IsAllocated)
            {
                this.m_groupLoadedHandle.Free();
            }
            if (this.m_modelAttributeLoadedHandle.IsAllocated)
            {
                this.m_modelAttributeLoadedHandle.Free();
            }
            if (this.m_userDefinedAttributeLoadedHandle.IsAllocated)
            {
                this.m_userDefinedAttributeLoadedHandle.Free();
            }
            if (this.m_geometryAttributeLoadeddHandle.IsAllocated)
            {
                this.m_geometryAttributeLoadeddHandle.Free();
            }
            if (this.m_instanceNameLoadeddHandle.IsAllocated)
            {
                this.m_instanceNameLoadeddHandle.Free();
            }
            if (this.m_beginLoadHandle.IsAllocated)
            {
                this.m_beginLoadHandle.Free();
            }
            if (this.m_lightLoadHandle.IsAllocated)
            {
                this.m_lightLoadHandle.Free();
            }
            if (this.m_sceneLoadHandle.IsAllocated)
            {
                this.m_sceneLoadHandle.Free();
            }
        }

        /// <summary>
        /// Dispose pattern: a is true when called from Dispose(), and only then are handles
        /// released. With false the method does nothing. MarshalAs U1 makes the flag a single byte
        /// if the method is reached through interop.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a)
            {
                this.ReleaseHandles();
            }
        }

        /// <summary>
        /// Sends the dispose path through Clear, so disposing has the same effect on handles as
        /// calling Clear directly.
        /// </summary>
        private void ReleaseHandles()
        {
            this.Clear();
        }

        /// <summary>
        /// Can be called more than once, because Clear skips handles that are no longer allocated.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime not to run a finalizer for this object, since its handles have
            // just been released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Raises the event with this manager as sender, and does nothing when there are no
        /// subscribers. Handlers run in subscription order. An exception from one handler
        /// propagates to the caller and skips the handlers after it.
        /// </summary>
        private void FireBomLoadedEvent(string data)
        {
            if (this.m_bomLoadedEvent != null)
            {
                this.m_bomLoadedEvent(this, data);
            }
        }

        /// <summary>
        /// The text is forwarded to LightLoadEvent handlers as given; this method does not read or
        /// change it.
        /// </summary>
        private void FireLightLoadedEvent(string data)
        {
            if (this.m_lightLoadEvent != null)
            {
                this.m_lightLoadEvent(this, data);
            }
        }

        /// <summary>
        /// Passes the text, level number and success flag through unchanged, so handlers see
        /// exactly the values the caller supplied.
        /// </summary>
        private void FireMeshLoadedEvent(string viewData, int iLodLevel, [MarshalAs(UnmanagedType.U1)] bool bSuccess)
        {
            if (this.m_meshLoadedEvent != null)
            {
                this.m_meshLoadedEvent(this, viewData, iLodLevel, bSuccess);
            }
        }

        private void FireSceneLoadedEvent(string data)
        {
            if (this.m_sceneLoadEvent != null)
            {
                this.m_sceneLoadEvent(this, data);
            }
        }

        /// <summary>
        /// Same null test and call as the other raising methods, delivering viewData to
        /// ViewLoadedEvent.
        /// </summary>
        private void FireViewLoadedEvent(string viewData)
        {
            if (this.m_viewLoadedEvent != null)
            {
                this.m_viewLoadedEvent(this, viewData);
            }
        }

        /// <summary>
        /// Raises AnimationLoadedEvent. Like the other Frire methods, it forwards its argument
        /// without interpreting it.
        /// </summary>
        private void FrireAniamtionLoadedEvent(string animaitonData)
        {
            if (this.m_animationLoadedEvent != null)
            {
                this.m_animationLoadedEvent(this, animaitonData);
            }
        }

        /// <summary>
        /// loadType is forwarded as given; nothing here checks or parses it.
        /// </summary>
        private void FrireBeginLoadEvent(string loadType)
        {
            if (this.m_beginLoadEvent != null)
            {
                this.m_beginLoadEvent(this, loadType);
            }
        }

        /// <summary>
        /// iState travels with the text to the handlers unchanged. The same event can also be
        /// raised from a buffer by GeometryAttributeLoaded.
        /// </summary>
        private void FrireGeometryAttributeLoadedEvent(string geometryAttributeData, int iState)
        {
            if (this.m_geometryAttributeLoadedEvent != null)
            {
                this.m_geometryAttributeLoadedEvent(this, geometryAttributeData, iState);
            }
        }

        private void FrireGeometryLoadedEvent(string geometryData)
        {
            if (this.m_geometryLoadedEvent != null)
            {
                this.m_geometryLoadedEvent(this, geometryData);
            }
        }

        private void FrireGroupLoadedEvent(string groupData)
        {
            if (this.m_groupLoadedEvent != null)
            {
                this.m_groupLoadedEvent(this, groupData);
            }
        }

        private void FrireHotSpotLoadedEvent(string hotSpotData)
        {
            if (this.m_hotSpotLoadedEvent != null)
            {
                this.m_hotSpotLoadedEvent(this, hotSpotData);
            }
        }

        /// <summary>
        /// Forwards the text and state to InstanceNameLoadedEvent handlers; InstanceNameLoaded does
        /// the same after building the text from a buffer.
        /// </summary>
        private void FrireInstanceNameLoadedEvent(string instanceNameData, int iState)
        {
            if (this.m_instanceNameLoadedEvent != null)
            {
                this.m_instanceNameLoadedEvent(this, instanceNameData, iState);
            }
        }

        private void FrireMeasureLoadedEvent(string measureData)
        {
            if (this.m_measureLoadedEvent != null)
            {
                this.m_measureLoadedEvent(this, measureData);
            }
        }

        private void FrireModelAttributeLoadedEvent(string modelAttributeData, int iState)
        {
            // Copies the field into a local first, so the null test and the call both use the same
            // delegate even if a handler is removed in between.
            ModelAttributeLoadedEventHandler modelAttributeLoadedEvent = this.m_modelAttributeLoadedEvent;
            if (modelAttributeLoadedEvent != null)
            {
                modelAttributeLoadedEvent(this, modelAttributeData, iState);
            }
        }

        private void FrireNoteLoadedEvent(string noteData)
        {
            if (this.m_noteLoadedEvent != null)
            {
                this.m_noteLoadedEvent(this, noteData);
            }
        }

        private void FrireSecitonLoadedEvent(string sectionData)
        {
            if (this.m_sectionLoadedEvent != null)
            {
                this.m_sectionLoadedEvent(this, sectionData);
            }
        }

        /// <summary>
        /// Carries a state integer like the attribute raisers, but no buffer-based callback below
        /// reaches this event.
        /// </summary>
        private void FrireUserDefinedAttributeLoadedEvent(string userDefineAttributeData, int iState)
        {
            if (this.m_userDefinedAttributeLoadedEvent != null)
            {
                this.m_userDefinedAttributeLoadedEvent(this, userDefineAttributeData, iState);
            }
        }

        private void FrirePMILoadedEvent(string pmiData)
        {
            if (this.m_pmiLoadedEvent != null)
            {
                this.m_pmiLoadedEvent(this, pmiData);
            }
        }

        /// <summary>
        /// Buffer-based entry point: ToText turns bufferData and bufferSize into a string, which is
        /// then handed with iState to the geometry-attribute handlers. userData is not read.
        /// </summary>
        private unsafe void GeometryAttributeLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            // Taking the local copy before the test means the delegate that passed the null check
            // is the one invoked.
            GeometryAttributeLoadedEventHandler geometryAttributeLoadedEvent = this.m_geometryAttributeLoadedEvent;
            if (geometryAttributeLoadedEvent != null)
            {
                // The conversion sits inside the null test, so no string is built when nobody has
                // subscribed.
                geometryAttributeLoadedEvent(this, ToText(bufferData, bufferSize), iState);
            }
        }

        /// <summary>
        /// Same steps as GeometryAttributeLoaded, applied to the instance-name event: the local
        /// copy, then ToText only when there is a subscriber, with userData ignored.
        /// </summary>
        private unsafe void InstanceNameLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            InstanceNameLoadedEventHandler instanceNameLoadedEvent = this.m_instanceNameLoadedEvent;
            if (instanceNameLoadedEvent != null)
            {
                instanceNameLoadedEvent(this, ToText(bufferData, bufferSize), iState);
            }
        }

        /// <summary>
        /// Same steps for the model-attribute event. FrireModelAttributeLoadedEvent raises the same
        /// event from a string that is already built.
        /// </summary>
        private unsafe void ModelAttributeLoaded(sbyte* bufferData, int bufferSize, int iState, void* userData)
        {
            ModelAttributeLoadedEventHandler modelAttributeLoadedEvent = this.m_modelAttributeLoadedEvent;
            if (modelAttributeLoadedEvent != null)
            {
                modelAttributeLoadedEvent(this, ToText(bufferData, bufferSize), iState);
            }
        }

        /// <summary>
        /// Signatures for the events above. Each receives the raising manager first, so one handler
        /// can serve several managers and still tell them apart.
        /// </summary>
        public delegate void AnimaitonLoadedEventHandler(CLICallbackManager callbackManager, string animationData);

        public delegate void BeginLoadEventHandler(CLICallbackManager callbackManager, string loadType);

        public delegate void BomLoadedEventHandler(CLICallbackManager callbackManager, string data);

        /// <summary>
        /// iState is passed through from the raising method without being checked, so its range is
        /// whatever the caller supplied.
        /// </summary>
        public delegate void GeometryAttributeLoadedEventHandler(CLICallbackManager callbackManager, string geometryAttributeLoadedData, int iState);

        public delegate void GeometryLoadedEventHandler(CLICallbackManager callbackManager, string geometryData);

        /// <summary>
        /// The string parameter is named geometryData, but FrireGroupLoadedEvent fills it with the
        /// group text.
        /// </summary>
        public delegate void GroupLoadedEventHandler(CLICallbackManager callbackManager, string geometryData);

        public delegate void HotSpotLoadedEventHandler(CLICallbackManager callbackManager, string hotSpotData);

        public delegate void InstanceNameLoadedEventHandler(CLICallbackManager callbackManager, string instanceNameLoadedData, int iState);

        /// <summary>
        /// The parameter is named loadType, but FireLightLoadedEvent passes its data argument into
        /// it.
        /// </summary>
        public delegate void LightLoadEventHandler(CLICallbackManager callbackManager, string loadType);

        public delegate void MeasureLoadedEventHandler(CLICallbackManager callbackManager, string measureData);

        /// <summary>
        /// bSucess is marshalled as one byte when the delegate crosses into native code. It
        /// receives the bSuccess value given to FireMeshLoadedEvent.
        /// </summary>
        public delegate void MeshLoadedEventHandler(CLICallbackManager callbackManager, string viewData, int iLodLevel, [MarshalAs(UnmanagedType.U1)] bool bSucess);

        /// <summary>
        /// The parameter is named geometryData, but both ModelAttributeLoaded and
        /// FrireModelAttributeLoadedEvent fill it with model-attribute text.
        /// </summary>
        public delegate void ModelAttributeLoadedEventHandler(CLICallbackManager callbackManager, string geometryData, int iState);

        public delegate void NoteLoadedEventHandler(CLICallbackManager callbackManager, string noteData);

        public delegate void PMILoadedEventHandler(CLICallbackManager callbackManager, string pmiData);

        /// <summary>
        /// As with the light delegate, the loadType parameter receives the data argument of
        /// FireSceneLoadedEvent.
        /// </summary>
        public delegate void SceneLoadEventHandler(CLICallbackManager callbackManager, string loadType);

        public delegate void SecitonLoadedEventHandler(CLICallbackManager callbackManager, string sectionData);

        /// <summary>
        /// The handler receives the text and state exactly as FrireUserDefinedAttributeLoadedEvent
        /// was given them.
        /// </summary>
        public delegate void UserDefinedAttributeLoadedEventHandler(CLICallbackManager callbackManager, string userDefineAttributeData, int iState);

        /// <summary>
        /// ViewLoadedEvent handlers receive only the text that was passed to FireViewLoadedEvent,
        /// along with the sender.
        /// </summary>
        public delegate void ViewLoadedEventHandler(CLICallbackManager callbackManager, string viewData);
    }
}
