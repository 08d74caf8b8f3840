// Stand-in for the native conferencing library ("TeamWork"): the entry points TeamWorkCLI's own
// module calls (its Module1 thunks), in namespace TeamWorkCLI so the wrappers' calls resolve as
// written. Strings come in as zero-terminated wide strings and go out as NativeWString pointers that
// stay valid while their owner lives. The state behind each pointer is in NativeHeap.
using System;
using System.Collections.Generic;
using TeamWork;

namespace TeamWorkCLI
{
    public static unsafe class Module1
    {
        // ---- memory and strings ----

        /// <summary>A zeroed raw block; a Clone call builds a macro into it, delete frees it.</summary>
        public static void* AllocateMemory(ulong size)
        {
            return NativeHeap.Allocate(size, null);
        }

        /// <summary>Frees an object or block of this library with what it owns; null and foreign addresses are ignored.</summary>
        public static void delete(void* p)
        {
            NativeHeap.Release(p);
        }

        public static string ToManagedString(NativeWString* wstr)
        {
            return NativeText.Read(wstr);
        }

        // ---- macros: common ----

        internal static MacroState Macro(void* p)
        {
            return MacroState.Of(p);
        }

        /// <summary>Builds a blank macro of the given kind into a block from AllocateMemory and returns the block.</summary>
        internal static T* Place<T>(T* p, MacroType type) where T : unmanaged
        {
            return NativeHeap.Attach(p, new MacroState(type)) ? p : null;
        }

        internal static T* New<T>(MacroType type, string operation) where T : unmanaged
        {
            return (T*)new MacroState(type, operation).Allocate();
        }

        public static void ClearMacro(CMacro* pMacro)
        {
            MacroState state = Macro(pMacro);
            if (state != null)
            {
                state.Clear();
            }
        }

        /// <summary>A plain macro with no operation.</summary>
        public static CMacro* CreateMacro()
        {
            return New<CMacro>(MacroType.Macro, "");
        }

        /// <summary>The kind of the macro at pMacro; -1 when pMacro is not a macro.</summary>
        public static MacroType GetMacroType(CMacro* pMacro)
        {
            MacroState state = Macro(pMacro);
            return state == null ? (MacroType)(-1) : state.Type;
        }

        /// <summary>A new macro with the content of the one at pMacro, or null.</summary>
        public static CMacro* CopyMacro(CMacro* pMacro)
        {
            MacroState state = Macro(pMacro);
            return state == null ? null : state.AllocateCopy();
        }

        /// <summary>Gives the macro at pTarget the kind and content of the one at pSource.</summary>
        public static void AssignMacro(CMacro* pTarget, CMacro* pSource)
        {
            MacroState target = Macro(pTarget);
            MacroState source = Macro(pSource);
            if (target != null && source != null && target != source)
            {
                target.CopyFrom(source);
            }
        }

        public static void SetMacroOperation(CMacro* pMacro, char* pOperation)
        {
            MacroState state = Macro(pMacro);
            if (state != null)
            {
                state.Operation.Set(NativeText.Read(pOperation));
            }
        }

        public static NativeWString* GetMacroOperation(CMacro* pMacro)
        {
            MacroState state = Macro(pMacro);
            return state == null ? null : state.Operation.Pointer;
        }

        public static void SetMacroDescription(CMacro* pMacro, char* pDescription)
        {
            MacroState state = Macro(pMacro);
            if (state != null)
            {
                state.Description.Set(NativeText.Read(pDescription));
            }
        }

        public static void SetMacroParameters(CMacro* pMacro, char* pParameters)
        {
            MacroState state = Macro(pMacro);
            if (state != null)
            {
                state.Parameters.Set(NativeText.Read(pParameters));
            }
        }

        /// <summary>Stores a named text in the macro.</summary>
        public static void SetMacroValue(CMacro* pMacro, char* pKey, char* pValue)
        {
            MacroState state = Macro(pMacro);
            if (state != null)
            {
                state.Text(NativeText.Read(pKey)).Set(NativeText.Read(pValue));
            }
        }

        /// <summary>The named text of the macro; empty when it was never set.</summary>
        public static NativeWString* GetMacroValue(CMacro* pMacro, char* pKey)
        {
            MacroState state = Macro(pMacro);
            return state == null ? null : state.Text(NativeText.Read(pKey)).Pointer;
        }

        // ---- macro factory ----

        private sealed class MacroFactoryState
        {
        }

        /// <summary>Builds a macro factory (a copy of the blank one) into the block and returns the block.</summary>
        public static CMacroFactory* CloneMacroFactory(CMacroFactory* pFactory)
        {
            return NativeHeap.Attach(pFactory, new MacroFactoryState()) ? pFactory : null;
        }

        /// <summary>Ends the factory's life; its block is left for delete.</summary>
        public static void DestroyMacroFactory(CMacroFactory* pFactory)
        {
            NativeHeap.Detach(pFactory);
        }

        // ---- blank macros built into raw blocks (each a copy of the kind's blank macro) ----

        public static CSectionMacro* CloneSectionMacro(CSectionMacro* p) { return Place(p, MacroType.Section); }
        public static CTextNoteMacro* CloneTextNoteMacro(CTextNoteMacro* p) { return Place(p, MacroType.TextNote); }
        public static CSequenceNoteMacro* CloneSequenceNoteMacro(CSequenceNoteMacro* p) { return Place(p, MacroType.SequenceNote); }
        public static CMeasureDistanceMacro* CloneDistanceMeasureMacro(CMeasureDistanceMacro* p) { return Place(p, MacroType.MeasureDistance); }
        public static CMarkMacro* CloneMarkMacro(CMarkMacro* p) { return Place(p, MacroType.Mark); }
        public static CMeasureAngleMacro* CloneAngleMeasureMacro(CMeasureAngleMacro* p) { return Place(p, MacroType.MeasureAngle); }
        public static CSetRenderModeMacro* CloneRenderModeMacro(CSetRenderModeMacro* p) { return Place(p, MacroType.SetRenderMode); }
        public static CMenuMacro* CloneMenuMacro(CMenuMacro* p) { return Place(p, MacroType.Menu); }
        public static CFileMacro* CloneFileMacro(CFileMacro* p) { return Place(p, MacroType.File); }
        public static CExplosionMacro* CloneExplosionMacro(CExplosionMacro* p) { return Place(p, MacroType.Explosion); }
        public static CShapeMacro* CloneShapeMacro(CShapeMacro* p) { return Place(p, MacroType.Shape); }
        public static CWalkThroughMacro* CloneWalkThroughMacro(CWalkThroughMacro* p) { return Place(p, MacroType.WalkThrough); }

        // ---- ready-made macros: each a new macro of its kind with one operation ----

        /// <summary>Opens the text-note tool (the default operation of a note or measure macro is opening its tool).</summary>
        public static CTextNoteMacro* CreateDefaultTextNoteMacro() { return New<CTextNoteMacro>(MacroType.TextNote, "OpenTextNote"); }
        public static CTextNoteMacro* CreateTextNoteMacro() { return New<CTextNoteMacro>(MacroType.TextNote, "CloseTextNote"); }
        public static CSequenceNoteMacro* CreateDefaultSequenceNoteMacro() { return New<CSequenceNoteMacro>(MacroType.SequenceNote, "OpenSequenceNote"); }
        public static CSequenceNoteMacro* CreateSequenceNoteMacro() { return New<CSequenceNoteMacro>(MacroType.SequenceNote, "CloseSequenceNote"); }
        public static CMeasureDistanceMacro* CreateDefaultDistanceMeasureMacro() { return New<CMeasureDistanceMacro>(MacroType.MeasureDistance, "OpenMeasureDistance"); }
        public static CMeasureDistanceMacro* CreateDistanceMeasureMacro() { return New<CMeasureDistanceMacro>(MacroType.MeasureDistance, "CloseMeasureDistance"); }
        public static CMeasureAngleMacro* CreateDefaultAngleMeasureMacro() { return New<CMeasureAngleMacro>(MacroType.MeasureAngle, "OpenMeasureAngle"); }
        public static CMeasureAngleMacro* CreateAngleMeasureMacro() { return New<CMeasureAngleMacro>(MacroType.MeasureAngle, "CloseMeasureAngle"); }
        public static CMenuMacro* CreateMenuMacro() { return New<CMenuMacro>(MacroType.Menu, "ExchangeHideShow"); }
        public static CFileMacro* CreateFileMacro() { return New<CFileMacro>(MacroType.File, "Close"); }
        public static CShapeMacro* CreateShapeMacro() { return New<CShapeMacro>(MacroType.Shape, "ClearSelector"); }
        public static CShapeMacro* CreateClosedShapeMacro() { return New<CShapeMacro>(MacroType.Shape, "ShowExchange"); }
        /// <summary>Opens the move tool ("Load"); the default shape macro closes it ("Save").</summary>
        public static CShapeMacro* CreateEmptyShapeMacro() { return New<CShapeMacro>(MacroType.Shape, "Load"); }
        public static CShapeMacro* CreateDefaultShapeMacro() { return New<CShapeMacro>(MacroType.Shape, "Save"); }
        public static CAnimationMacro* CreateSilentAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "Play"); }
        public static CAnimationMacro* CreateReversedAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "Stop"); }
        public static CAnimationMacro* CreatePausedAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "Pause"); }
        public static CAnimationMacro* CreateLoopingAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "Rewind"); }
        public static CAnimationMacro* CreateDefaultAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "SetParameters"); }
        public static CAnimationMacro* CreateAnimationMacro() { return New<CAnimationMacro>(MacroType.Animation, "Stop"); }

        public static CExplosionMacro* CreateExplosionMacro() { return New<CExplosionMacro>(MacroType.Explosion, "Close"); }

        /// <summary>Shows the explosion at the given radius and force.</summary>
        public static CExplosionMacro* CreateExplosionMacroSized(int iRadius, int iForce)
        {
            CExplosionMacro* p = New<CExplosionMacro>(MacroType.Explosion, "Show");
            Macro(p).Fields["Radius"] = iRadius;
            Macro(p).Fields["Force"] = iForce;
            return p;
        }

        public static CSetRenderModeMacro* CreateRenderModeMacro(int iMode, bool bTransparent)
        {
            CSetRenderModeMacro* p = CreateRenderModeMacroWithValue(iMode);
            Macro(p).Fields["Transparent"] = bTransparent;
            return p;
        }

        public static CSetRenderModeMacro* CreateRenderModeMacroWithValue(int iMode)
        {
            CSetRenderModeMacro* p = New<CSetRenderModeMacro>(MacroType.SetRenderMode, "SetMode");
            Macro(p).Fields["Value"] = iMode;
            return p;
        }

        public static CSetRenderModeMacro* CreateRenderModeMacroVisible(int iMode, bool bVisible)
        {
            CSetRenderModeMacro* p = New<CSetRenderModeMacro>(MacroType.SetRenderMode, "ShowTriangleLine");
            Macro(p).Fields["Value"] = iMode;
            Macro(p).Fields["Visible"] = bVisible;
            return p;
        }

        public static CSetRenderModeMacro* CreateRenderModeMacroEnabled(int iMode, bool bEnabled)
        {
            CSetRenderModeMacro* p = New<CSetRenderModeMacro>(MacroType.SetRenderMode, "ShowBoxLine");
            Macro(p).Fields["Value"] = iMode;
            Macro(p).Fields["Enabled"] = bEnabled;
            return p;
        }

        // ---- macro fields ----

        private static bool Flag(void* p, string name)
        {
            MacroState state = Macro(p);
            return state != null && state.Flag(name);
        }

        private static bool Has(void* p, string name)
        {
            MacroState state = Macro(p);
            return state != null && state.Has(name);
        }

        private static void Set(void* p, string name, object value)
        {
            MacroState state = Macro(p);
            if (state != null)
            {
                state.Fields[name] = value;
            }
        }

        private static int Integer(void* p, string name)
        {
            MacroState state = Macro(p);
            return state == null ? 0 : state.Integer(name);
        }

        private static float Real(void* p, string name)
        {
            MacroState state = Macro(p);
            return state == null ? 0f : state.Real(name);
        }

        public static bool IsSectionMacroVisible(CSectionMacro* p) { return Flag(p, "Visible"); }
        public static void SetSectionMacroVisible(CSectionMacro* p, bool b) { Set(p, "Visible", b); }
        public static bool IsSectionMacroLocked(CSectionMacro* p) { return Flag(p, "Locked"); }
        public static void SetSectionMacroLocked(CSectionMacro* p, bool b) { Set(p, "Locked", b); }
        public static bool IsSectionMacroCollapsed(CSectionMacro* p) { return Flag(p, "Collapsed"); }
        public static void SetSectionMacroCollapsed(CSectionMacro* p, bool b) { Set(p, "Collapsed", b); }
        public static bool IsSectionMacroSelected(CSectionMacro* p) { return Flag(p, "Selected"); }
        public static void SetSectionMacroSelected(CSectionMacro* p, bool b) { Set(p, "Selected", b); }
        public static bool IsSectionMacroEnabled(CSectionMacro* p) { return Flag(p, "Enabled"); }
        public static void SetSectionMacroEnabled(CSectionMacro* p, bool b) { Set(p, "Enabled", b); }

        /// <summary>Writes the section macro's parameters text from what was set on it.</summary>
        public static void UpdateSectionMacroParameters(CSectionMacro* p)
        {
            MacroState state = Macro(p);
            if (state != null)
            {
                state.WriteParameters();
            }
        }

        public static int GetRenderModeValue(CSetRenderModeMacro* p) { return Integer(p, "Value"); }
        public static bool IsRenderModeVisible(CSetRenderModeMacro* p) { return Flag(p, "Visible"); }
        public static bool IsRenderModeEnabled(CSetRenderModeMacro* p) { return Flag(p, "Enabled"); }

        public static int GetExplosionRadius(CExplosionMacro* p) { return Integer(p, "Radius"); }
        public static int GetExplosionForce(CExplosionMacro* p) { return Integer(p, "Force"); }

        public static bool IsShapeMacroFilled(CShapeMacro* p) { return Flag(p, "Filled"); }
        public static bool IsShapeMacroTransparent(CShapeMacro* p) { return Flag(p, "Transparent"); }
        public static void SetShapeMacroTransparent(CShapeMacro* p, bool b) { Set(p, "Transparent", b); }

        public static bool IsWalkThroughEnabled(CWalkThroughMacro* p) { return Flag(p, "Enabled"); }
        public static void SetWalkThroughEnabled(CWalkThroughMacro* p, bool b) { Set(p, "Enabled", b); }
        public static int GetWalkThroughStep(CWalkThroughMacro* p) { return Integer(p, "Step"); }
        public static void SetWalkThroughStep(CWalkThroughMacro* p, int i) { Set(p, "Step", i); }
        public static float GetWalkThroughSpeed(CWalkThroughMacro* p) { return Real(p, "Speed"); }
        public static void SetWalkThroughSpeed(CWalkThroughMacro* p, float f) { Set(p, "Speed", f); }
        public static bool IsWalkThroughPaused(CWalkThroughMacro* p) { return Flag(p, "Paused"); }

        /// <summary>The camera text ("Camera") of the walkthrough macro's parameters; empty when there is none.</summary>
        public static NativeWString* GetWalkThroughCameraState(CWalkThroughMacro* p)
        {
            MacroState state = Macro(p);
            if (state == null)
            {
                return null;
            }
            NativeText camera = state.Text("CameraState");
            camera.Set(state.ParameterText("Camera"));
            return camera.Pointer;
        }

        public static float GetAnimationDuration(CAnimationMacro* p) { return Real(p, "Duration"); }
        public static void SetAnimationDuration(CAnimationMacro* p, float f) { Set(p, "Duration", f); }
        public static bool HasAnimationDuration(CAnimationMacro* p) { return Has(p, "Duration"); }
        public static bool IsAnimationLooping(CAnimationMacro* p) { return Flag(p, "Looping"); }
        public static void SetAnimationLooping(CAnimationMacro* p, bool b) { Set(p, "Looping", b); }
        public static bool HasAnimationLooping(CAnimationMacro* p) { return Has(p, "Looping"); }
        public static float GetAnimationSpeed(CAnimationMacro* p) { return Real(p, "Speed"); }
        public static void SetAnimationSpeed(CAnimationMacro* p, float f) { Set(p, "Speed", f); }
        public static bool HasAnimationSpeed(CAnimationMacro* p) { return Has(p, "Speed"); }
        public static bool IsAnimationReversed(CAnimationMacro* p) { return Flag(p, "Reversed"); }
        public static void SetAnimationReversed(CAnimationMacro* p, bool b) { Set(p, "Reversed", b); }
        public static bool HasAnimationReversed(CAnimationMacro* p) { return Has(p, "Reversed"); }

        /// <summary>Writes the animation macro's parameters text from what was set on it.</summary>
        public static void UpdateAnimationMacroParameters(CAnimationMacro* p)
        {
            MacroState state = Macro(p);
            if (state != null)
            {
                state.WriteParameters();
            }
        }

        // ---- macros manager ----

        public static CMacrosManager* CreateMacrosManager()
        {
            return (CMacrosManager*)NativeHeap.Allocate(64, new MacrosManagerState());
        }

        private static MacrosManagerState Manager(CMacrosManager* p)
        {
            return MacrosManagerState.Of(p);
        }

        /// <summary>Brings the manager back to its fresh state: both queues emptied.</summary>
        public static void RefreshMacrosManager(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                manager.ReleaseNative();
            }
        }

        public static bool IsMacrosManagerEnabled(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            return manager != null && manager.Enabled;
        }

        /// <summary>An enabled manager records macros; a disabled one refuses them.</summary>
        public static void SetMacrosManagerEnabled(CMacrosManager* pManager, bool bEnabled)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                manager.Enabled = bEnabled;
            }
        }

        public static bool IsMacrosManagerVisible(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            return manager != null && manager.Visible;
        }

        public static void SetMacrosManagerVisible(CMacrosManager* pManager, bool bVisible)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                manager.Visible = bVisible;
            }
        }

        public static bool IsMacrosManagerDirty(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            return manager != null && manager.Dirty;
        }

        public static void SetMacrosManagerDirty(CMacrosManager* pManager, bool bDirty)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                manager.Dirty = bDirty;
            }
        }

        /// <summary>Queues a copy of the macro for sending, marked with the recording user; false when not enabled.</summary>
        public static bool RecordMacro(CMacrosManager* pManager, CMacro* pMacro)
        {
            MacrosManagerState manager = Manager(pManager);
            MacroState state = Macro(pMacro);
            if (manager == null || state == null || !manager.Enabled)
            {
                return false;
            }
            lock (Library.Sync)
            {
                CMacro* pCopy = state.AllocateCopy();
                MacroState copy = Macro(pCopy);
                copy.Source = (IntPtr)pMacro;
                copy.Sender = manager.Api == null ? "" : (manager.Api.Self() != null ? manager.Api.Self().Name : manager.Api.UserName());
                manager.Send.Add((IntPtr)pCopy);
            }
            return true;
        }

        /// <summary>Takes the copies recorded from this macro out of the send queue.</summary>
        public static void RemoveSendMacro(CMacrosManager* pManager, CMacro* pMacro)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager == null)
            {
                return;
            }
            IntPtr source = (IntPtr)pMacro;
            lock (Library.Sync)
            {
                List<IntPtr> removed = manager.Send.FindAll(m => Macro((void*)m).Source == source);
                manager.Send.RemoveAll(m => removed.Contains(m));
                MacrosManagerState.Free(removed);
            }
        }

        public static int GetSendMacroCount(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            lock (Library.Sync)
            {
                return manager == null ? 0 : manager.Send.Count;
            }
        }

        public static int GetReceivedMacroCount(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            lock (Library.Sync)
            {
                return manager == null ? 0 : manager.Receive.Count;
            }
        }

        public static void ClearSendMacros(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                lock (Library.Sync)
                {
                    MacrosManagerState.Free(manager.Send);
                }
            }
        }

        /// <summary>Empties the send queue but for the file macros, which bring a model to every attendee.</summary>
        public static void ClearSendMacrosExceptInit(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                lock (Library.Sync)
                {
                    List<IntPtr> removed = manager.Send.FindAll(m => Macro((void*)m).Type != MacroType.File);
                    manager.Send.RemoveAll(m => removed.Contains(m));
                    MacrosManagerState.Free(removed);
                }
            }
        }

        public static void ClearReceivedMacros(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager != null)
            {
                lock (Library.Sync)
                {
                    MacrosManagerState.Free(manager.Receive);
                }
            }
        }

        /// <summary>Queues a copy of the macro as received; false when pMacro is not a macro.</summary>
        public static bool AddReceivedMacro(CMacrosManager* pManager, CMacro* pMacro)
        {
            MacrosManagerState manager = Manager(pManager);
            MacroState state = Macro(pMacro);
            if (manager == null || state == null)
            {
                return false;
            }
            lock (Library.Sync)
            {
                manager.Receive.Add((IntPtr)state.AllocateCopy());
            }
            return true;
        }

        /// <summary>
        /// Hands every received macro, in order, to the receive-macro callbacks (and its description,
        /// "sender:description", to the description callbacks) on the caller's thread, then frees them.
        /// False when nothing was received.
        /// </summary>
        public static bool ExecuteReceivedMacros(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            if (manager == null)
            {
                return false;
            }
            List<IntPtr> received;
            lock (Library.Sync)
            {
                received = new List<IntPtr>(manager.Receive);
                manager.Receive.Clear();
            }
            if (manager.Api != null)
            {
                foreach (IntPtr macro in received)
                {
                    Library.ExecuteMacro(manager.Api, macro);
                }
            }
            int count = received.Count;
            MacrosManagerState.Free(received);
            return count > 0;
        }

        public static int SendMacros(CMacrosManager* pManager)
        {
            MacrosManagerState manager = Manager(pManager);
            return manager == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SendMacros(manager);
        }

        // ---- API object ----

        /// <summary>The library's API object; there is one per process, made by the first call.</summary>
        public static CTeamWorkApi* CreateTeamWorkApi()
        {
            return Library.CreateApi();
        }

        public static int InitTeamWorkApi(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return TeamWorkError.TW_ERR_NOT_INIT;
            }
            api.Initialised = true;
            return TeamWorkError.TW_OK;
        }

        /// <summary>Makes the manager the one that records this user's macros and receives the meeting's.</summary>
        public static void SetTeamWorkApiMacrosManager(CTeamWorkApi* pApi, CMacrosManager* pManager)
        {
            ApiState api = Library.Api(pApi);
            MacrosManagerState manager = Manager(pManager);
            if (api != null && manager != null)
            {
                lock (Library.Sync)
                {
                    api.MacrosManager = (IntPtr)pManager;
                    manager.Api = api;
                }
            }
        }

        /// <summary>A new notify sink for the API (the sink that hands the meeting's events to the callbacks).</summary>
        public static CNotifyCB* CreateNotifyCB(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return null;
            }
            CNotifyCB* pSink = (CNotifyCB*)NativeHeap.Allocate(64, new NotifySink());
            IntPtr old;
            lock (Library.Sync)
            {
                old = api.Sink;
                api.Sink = (IntPtr)pSink;
            }
            NativeHeap.Release((void*)old);
            return pSink;
        }

        /// <summary>Deletes the API's notify sink: no callback is reached until a new sink is made.</summary>
        public static void DeleteWebAccessSink(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return;
            }
            IntPtr old;
            lock (Library.Sync)
            {
                old = api.Sink;
                api.Sink = IntPtr.Zero;
            }
            NativeHeap.Release((void*)old);
        }

        /// <summary>Registers a callback (a native function pointer) for one kind of event.</summary>
        public static void AddNotifyCB(CNotifyCB* pNotifyCB, NotifyType type, IntPtr pFunction, void* pUserData)
        {
            NotifySink sink = NativeHeap.Get<NotifySink>(pNotifyCB);
            if (sink != null && pFunction != IntPtr.Zero)
            {
                lock (Library.Sync)
                {
                    sink.Registrations.Add(new Registration { Type = type, Function = pFunction, UserData = (IntPtr)pUserData });
                }
            }
        }

        /// <summary>Drops every registration of the callback for that kind of event.</summary>
        public static void RemoveNotifyCB(CNotifyCB* pNotifyCB, NotifyType type, IntPtr pFunction)
        {
            NotifySink sink = NativeHeap.Get<NotifySink>(pNotifyCB);
            if (sink != null)
            {
                lock (Library.Sync)
                {
                    sink.Registrations.RemoveAll(r => r.Type == type && r.Function == pFunction);
                }
            }
        }

        public static void SetUseTim(CTeamWorkApi* pApi, bool bUseTim)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.UseTim = bUseTim;
            }
        }

        /// <summary>The site for web access; a logged-in state follows when an account was given. 0, or an error for a non-http(s) address.</summary>
        public static int SetSite(CTeamWorkApi* pApi, char* pSite)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return TeamWorkError.TW_ERR_NOT_INIT;
            }
            string site = NativeText.Read(pSite);
            Uri uri;
            if (!Uri.TryCreate(site, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            {
                return TeamWorkError.TW_ERR_BAD_ARGUMENT;
            }
            api.Site = site;
            if (!api.UseTim && api.Account.Length > 0)
            {
                api.LoggedIn = true;
            }
            return TeamWorkError.TW_OK;
        }

        public static void SetWebAccessInfo(CTeamWorkApi* pApi, char* pSite, char* pAccount, char* pPassword, char* pNickname)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.Site = NativeText.Read(pSite);
                api.Account = NativeText.Read(pAccount);
                api.Password = NativeText.Read(pPassword);
                api.Nickname = NativeText.Read(pNickname);
            }
        }

        public static void SetTIMUserInfo(CTeamWorkApi* pApi, char* pUserId, char* pUserSig, char* pNickname)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.TimUserId = NativeText.Read(pUserId);
                api.TimUserSig = NativeText.Read(pUserSig);
                api.TimNickname = NativeText.Read(pNickname);
            }
        }

        /// <summary>Theme and start time of the next conference created in TIM mode (the password and host are not kept).</summary>
        public static void SetTIMConfInfo(CTeamWorkApi* pApi, char* pTheme, char* pPassword, char* pHostId, char* pTime)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.TimTheme = NativeText.Read(pTheme);
                api.TimTime = NativeText.Read(pTime);
            }
        }

        /// <summary>TIM login with the user id and signature given; 0, or an error when either is missing.</summary>
        public static int LoginTeamWorkApi(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null || !api.Initialised)
            {
                return TeamWorkError.TW_ERR_NOT_INIT;
            }
            if (api.TimUserId.Length == 0 || api.TimUserSig.Length == 0)
            {
                return TeamWorkError.TW_ERR_BAD_ARGUMENT;
            }
            api.LoggedIn = true;
            return TeamWorkError.TW_OK;
        }

        public static bool IsTeamWorkApiLogin(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api != null && api.LoggedIn;
        }

        public static int NewConference(CTeamWorkApi* pApi, char* pName, char* pPassword, char* pHost)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT
                : Library.NewConference(api, NativeText.Read(pName), NativeText.Read(pPassword), NativeText.Read(pHost));
        }

        public static int JoinInConference(CTeamWorkApi* pApi, char* pId, char* pPassword, char* pName)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT
                : Library.JoinInConference(api, NativeText.Read(pId), NativeText.Read(pPassword), NativeText.Read(pName));
        }

        public static int LeaveConference(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.LeaveConference(api);
        }

        public static int CloseConference(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.CloseConference(api);
        }

        public static int CloseSpecifiedConference(CTeamWorkApi* pApi, char* pId)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.CloseSpecifiedConference(api, NativeText.Read(pId));
        }

        /// <summary>Reports each open conference to the conference-list callbacks.</summary>
        public static int GetConferenceList(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.GetConferenceList(api);
        }

        /// <summary>Whether the user is (or, after leaving, was) the host of the conference.</summary>
        public static bool IsConferenceHost(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api != null && api.IsHost;
        }

        /// <summary>The user's member id in the current (or last) conference; 0 before any.</summary>
        public static int GetOwnerUserID(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? 0 : (int)api.OwnerId;
        }

        /// <summary>The name of the member with that id in the current conference; empty when there is none.</summary>
        public static NativeWString* GetUserNameFromID(CTeamWorkApi* pApi, int iUserId)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return null;
            }
            api.NameBuffer.Set(Library.NameFromId(api, iUserId));
            return api.NameBuffer.Pointer;
        }

        /// <summary>The name the user logged in under (TIM or web access nickname, else the account).</summary>
        public static NativeWString* GetWebAccessUserName(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return null;
            }
            api.UserNameBuffer.Set(api.UserName());
            return api.UserNameBuffer.Pointer;
        }

        public static int SetUserRole(CTeamWorkApi* pApi, uint userId, uint oldRole, uint newRole)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SetUserRole(api, userId, oldRole, newRole);
        }

        public static int SendChatMessage(CTeamWorkApi* pApi, char* pMessage, int toUserId)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.Chat(api, NativeText.Read(pMessage), toUserId);
        }

        /// <summary>Whether the user has the meeting control: without it recorded macros are not sent.</summary>
        public static void SetMeetingCtrl(CTeamWorkApi* pApi, bool bCtrl)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.MeetingCtrl = bCtrl;
            }
        }

        /// <summary>The host mutes (or unmutes) the meeting: audio and video stay closed for the others.</summary>
        public static void SetForbidden(CTeamWorkApi* pApi, bool bForbidden)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                Library.SetForbidden(api, bForbidden);
            }
        }

        public static int OpenAudio(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SetAudio(api, true);
        }

        public static int CloseAudio(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SetAudio(api, false);
        }

        public static int OpenVideo(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SetVideo(api, true);
        }

        public static int CloseVideo(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SetVideo(api, false);
        }

        /// <summary>The native view the library works with (this stand-in draws nothing into it).</summary>
        public static void SetTeamWorkApiView(CTeamWorkApi* pApi, void* pView)
        {
            ApiState api = Library.Api(pApi);
            if (api != null)
            {
                api.View = (IntPtr)pView;
            }
        }

        public static int SyncNotification(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            return api == null ? TeamWorkError.TW_ERR_NOT_INIT : Library.SyncNotification(api);
        }

        // ---- conference object (the library's record of the user's conference) ----

        /// <summary>A new conference record of the API, filled from the conference the user is in, if any.</summary>
        public static CConferenceObject* CreateConferenceObject(CTeamWorkApi* pApi)
        {
            ApiState api = Library.Api(pApi);
            if (api == null)
            {
                return null;
            }
            ConferenceRecord record = new ConferenceRecord();
            CConferenceObject* pRecord = (CConferenceObject*)NativeHeap.Allocate(64, record);
            lock (Library.Sync)
            {
                api.Records.Add((IntPtr)pRecord);
                if (api.Joined != null)
                {
                    record.Load(api.Joined, api.OwnerId);
                }
            }
            return pRecord;
        }

        private static ConferenceRecord Record(CConferenceObject* p)
        {
            return ConferenceRecord.Of(p);
        }

        private static NativeWString* Text(CConferenceObject* p, Func<ConferenceRecord, NativeText> field)
        {
            ConferenceRecord record = Record(p);
            return record == null ? null : field(record).Pointer;
        }

        public static uint GetConferenceUserID(CConferenceObject* p)
        {
            ConferenceRecord record = Record(p);
            return record == null ? 0u : record.UserId;
        }

        public static void SetConferenceUserID(CConferenceObject* p, uint userId)
        {
            ConferenceRecord record = Record(p);
            if (record != null)
            {
                record.UserId = userId;
            }
        }

        /// <summary>Empties the record's member list; the conference itself keeps its members.</summary>
        public static void ClearConferenceMembers(CConferenceObject* p)
        {
            ConferenceRecord record = Record(p);
            if (record != null)
            {
                lock (Library.Sync)
                {
                    record.ClearMembers();
                }
            }
        }

        public static NativeWString* GetConferenceID(CConferenceObject* p) { return Text(p, r => r.Id); }
        public static NativeWString* GetConferenceName(CConferenceObject* p) { return Text(p, r => r.Name); }
        public static NativeWString* GetConferencePassword(CConferenceObject* p) { return Text(p, r => r.Password); }
        public static NativeWString* GetConferenceHost(CConferenceObject* p) { return Text(p, r => r.Host); }
        /// <summary>The host's member id as text; "0" when no member is host.</summary>
        public static NativeWString* GetConferenceHostID(CConferenceObject* p) { return Text(p, r => r.HostId); }
        public static NativeWString* GetConferenceStartTime(CConferenceObject* p) { return Text(p, r => r.StartTime); }

        public static void SetConferenceHost(CConferenceObject* p, char* pHost)
        {
            ConferenceRecord record = Record(p);
            if (record != null)
            {
                record.Host.Set(NativeText.Read(pHost));
            }
        }

        public static void SetConferenceStartTime(CConferenceObject* p, char* pTime)
        {
            ConferenceRecord record = Record(p);
            if (record != null)
            {
                record.StartTime.Set(NativeText.Read(pTime));
            }
        }

        public static int GetConferenceMemberCount(CConferenceObject* p)
        {
            ConferenceRecord record = Record(p);
            lock (Library.Sync)
            {
                return record == null ? 0 : record.Members.Count;
            }
        }

        /// <summary>The member at index, or null.</summary>
        public static ConfUserInfo* GetConferenceMember(CConferenceObject* p, int index)
        {
            ConferenceRecord record = Record(p);
            lock (Library.Sync)
            {
                if (record == null || index < 0 || index >= record.Members.Count)
                {
                    return null;
                }
                return (ConfUserInfo*)record.Members[index];
            }
        }
    }
}
