/*
 * Supports a mixed native and managed module by tracking startup and shutdown progress in
 * fixed-address statics. Load failures are reported through a GC handle that holds the current
 * error message. InitializeModule sets that message, increments eqt and calls hiv; on failure it
 * undoes the increment and rethrows as ModuleLoadException carrying the message. Per-domain exit
 * lists are 256-byte unmanaged blocks with encoded begin and end pointers, guarded by a stored
 * handle whose lifetime is counted through AtexitDepth. Most other members are small helpers that
 * read or write the first eight bytes of native objects, or keep a float field equal to one over
 * its partner.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using M3D;
using std;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for the life of the domain,
	/// so native code can hold pointers to them. This field and the other Progress.State fields are
	/// returned to Uninitialized by the matching Reset methods below.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State DefaultDomainInitState;

	/// <summary>
	/// Cleared by ClearUnloadRegistered.
	/// </summary>
	[FixedAddressValueType]
	internal static bool UnloadHandlerRegistered;

	[FixedAddressValueType]
	internal static Progress.State UnloadRegistrationState;

	[FixedAddressValueType]
	internal static Progress.State ExitCallbackState;

	/// <summary>
	/// OnUninitializeEvent swaps this from 0 to 1, so only the first unload event after arming runs
	/// the exit callbacks; ResetUnloadGuard sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadGuard;

	/// <summary>
	/// Must be nonzero for OnUninitializeEvent to act at all; ResetUnloadEventsArmed sets it back
	/// to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadEventsArmed;

	[FixedAddressValueType]
	internal static Progress.State ExitState;

	/// <summary>
	/// Set to 32 by _initatexit_app_domain when the app-domain exit list is created.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Hold the encoded start and end of the app-domain exit list; equal values mean the list is
	/// empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Counts nested scopes opened by IncrementAtexitDepth; when it drops back to 0 the stored
	/// handle is released.
	/// </summary>
	[FixedAddressValueType]
	internal static int AtexitDepth;

	/// <summary>
	/// Null means no handle is stored; GetStoredHandleValue turns a non-null value into a GCHandle,
	/// and IncrementAtexitDepth and SetStoredHandleValue clear it before calling hjt.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* StoredHandlePointer;

	/// <summary>
	/// Used by the exit-list initializers so the begin pointer is kept in encoded form rather than
	/// as the raw AllocHGlobal address.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer", CallingConvention = CallingConvention.StdCall)]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* EncodePointer(void* Ptr);

	/// <summary>
	/// Frees the native object at p0; FreeNode, FreeBuffer and DestroyFacetNode route their frees
	/// through it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z", SetLastError = true)]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// LockMutex and UnlockMutex bracket the facet list walk in RunFacetDestructors and are called
	/// in pairs on the same argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_Lock@_Mtx@std@@QAEXXZ", SetLastError = true)]
	internal static extern void LockMutex(int p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_Unlock@_Mtx@std@@QAEXXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void UnlockMutex(int p0);

	/// <summary>
	/// Called only from OnProcessExit, and only while erb is set.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	/// <summary>
	/// Reads the pointer stored in the first eight bytes of a and offsets it by 16 bytes; if a
	/// holds 1000, the result is 1016.
	/// </summary>
	internal static unsafe SectionPlane** GetNodeSlot(ZvHandle* a)
	{
		return (SectionPlane**)(*(long*)a + 16L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PointersEqual(ZvHandle* a, ZvHandle* _Right)
	{
		// Equality is decided on the stored pointer values alone, not on what they point to.
		return *(long*)a == *(long*)_Right;
	}

	/// <summary>
	/// The size argument is ignored; the node is freed whole.
	/// </summary>
	internal static unsafe void FreeNode(zy* a, zx._Node* _Ptr, ulong __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Stores the node pointer into a; _Plist is not read and no list bookkeeping happens.
	/// </summary>
	internal static unsafe ZvHandle* AssignNode(ZvHandle* a, zx._Node* _Pnode, ZwHandle* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}

	/// <summary>
	/// Writes zero so the pointer reads as null, and returns a for chaining.
	/// </summary>
	internal static unsafe zz* ClearNodePointer(zz* a)
	{
		*(long*)a = 0L;
		return a;
	}

	internal static unsafe zz* InitNodePointer(zz* a, zx._Node* _Pnode, ZwHandle* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}

	/// <summary>
	/// Empty, so calls to this and the two node methods after it have no effect.
	/// </summary>
	internal static unsafe void ConstructNode(zy* _Alval, zx._Node* _Pdest)
	{
	}

	internal static unsafe void DestroyNode(zy* a, zx._Node* _Ptr)
	{
	}

	internal static unsafe void ReleaseNode(zx._Node* _Ptr)
	{
	}

	/// <summary>
	/// Keeps edf equal to 1/edg, computed in double and then narrowed to float; edg = 4 gives 0.25,
	/// and edg = 0 gives infinity rather than throwing.
	/// </summary>
	internal static void RecomputeInverseScaleX()
	{
		edf = (float)(1.0 / (double)edg);
	}

	internal static unsafe AnAllocator* ForwardPointer(AnAllocator* _Val)
	{
		return _Val;
	}

	internal static unsafe AnAllocator* PassThroughPointer(AnAllocator* _Arg)
	{
		return _Arg;
	}

	internal static void RecomputeInverseScaleY()
	{
		// Same reciprocal rule for edu and edv; edu tracks edv only after this runs.
		edu = (float)(1.0 / (double)edv);
	}

	internal static void RecomputeInverseScaleZ()
	{
		// Same reciprocal rule: eee becomes 1/eef.
		eee = (float)(1.0 / (double)eef);
	}

	internal static void RecomputeInverseFactorW()
	{
		// Same reciprocal rule: efw becomes 1/efx.
		efw = (float)(1.0 / (double)efx);
	}

	/// <summary>
	/// Copies the eight-byte pointer held in a into b and returns b.
	/// </summary>
	internal static unsafe aaq* CopyNodePointer(ee* a, aaq* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal static unsafe TargetObjectInfo** GetElementAddress(ao* a, ulong _Pos)
	{
		// Indexes an array of eight-byte pointers whose base is stored in a; _Pos = 3 yields base
		// + 24.
		return (TargetObjectInfo**)(*(long*)a + (long)_Pos * 8);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryInsertKeyframe(aar* a, int i, CKeyframe** old_item)
	{
		// Forwards to hdq and returns its result unchanged; the next three methods likewise
		// forward to hdt, hek and hen.
		return hdq(a, i, old_item);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryInsertKeyframeAt(aar* a, CKeyframe** item, int i, CKeyframe** old_item)
	{
		return hdt(a, item, i, old_item);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryInsertSlot(aas* a, int i, void** old_item)
	{
		return hek(a, i, old_item);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryInsertSlotAt(aas* a, void** item, int i, void** old_item)
	{
		return hen(a, item, i, old_item);
	}

	internal static unsafe aav* CopyContainerPointer(ao* a, aav* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal static unsafe void ReleaseRange(ao* a, TargetObjectInfo** b, TargetObjectInfo** h)
	{
	}

	internal static unsafe void ReleaseVector(aaw* a)
	{
	}

	internal static unsafe NativeAssignOperator* AddressOf(NativeAssignOperator* a)
	{
		return a;
	}

	/// <summary>
	/// Returns a without reading b, so no value is copied.
	/// </summary>
	[SpecialName]
	internal static unsafe NativeAssignOperator* AssignPointer(NativeAssignOperator* a, NativeAssignOperator* b)
	{
		return a;
	}

	/// <summary>
	/// Stores _Parg as the iterator's pointer; _Pvector is not read.
	/// </summary>
	internal static unsafe aaq* InitShapeVector(aaq* a, IShape** _Parg, _Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}

	internal static unsafe ulong GetMaxSize(ao* a)
	{
		// Returns the same fixed constant whatever a holds; GetMaxElementCount returns the same
		// value.
		return 2305843009213693951uL;
	}

	internal static unsafe void DestroyRange(ao* a, TargetObjectInfo** _First, TargetObjectInfo** _Last)
	{
	}

	/// <summary>
	/// Frees the whole buffer; the count argument is ignored.
	/// </summary>
	internal static unsafe void FreeBuffer(NativeAssignOperator* a, TargetObjectInfo** _Ptr, ulong __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe aav* InitContainerPointer(aav* a, TargetObjectInfo** _Parg, _Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PointersDiffer(aap* a, aap* _Right)
	{
		// True when the two stored pointers differ; PointersMatch below is its exact negation.
		return *(long*)a != *(long*)_Right;
	}

	internal static unsafe ulong GetMaxElementCount(NativeAssignOperator* a)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe aap* InitIteratorPointer(aap* a, TargetObjectInfo** _Parg, _Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PointersMatch(aap* a, aap* _Right)
	{
		return *(long*)a == *(long*)_Right;
	}

	internal static unsafe void AssignIterator(aap* a, aap* b)
	{
	}

	internal static unsafe TargetObjectInfo** ForwardBufferPointer(TargetObjectInfo** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies the eight-byte value from _Src into _Pdest. A null destination is skipped, with flag
	/// set first so the finally does nothing. Flag stays false only if the copy itself throws, and
	/// only then is delete called on the destination. The four Construct methods below follow the
	/// same pattern.
	/// </summary>
	internal static unsafe void ConstructElement(NativeAssignOperator* a, TargetObjectInfo** _Pdest, TargetObjectInfo** _Src)
	{
		TargetObjectInfo** pPtr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			*(long*)_Pdest = *(long*)_Src;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pPtr, _Pdest);
			}
		}
	}

	internal static unsafe void ConstructElementAt(NativeAssignOperator* a, TargetObjectInfo** _Pdest, TargetObjectInfo** _Src)
	{
		TargetObjectInfo** pPtr;
		void* voidPointer = (void*)_Pdest;
		pPtr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
				return;
			}
			*(long*)_Pdest = *(long*)_Src;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pPtr, voidPointer);
			}
		}
	}

	internal static unsafe void DestroyElements(TargetObjectInfo** _First, TargetObjectInfo** _Last, NativeAssignOperator* _Al)
	{
	}

	internal static unsafe void ConstructFromValue(NativeAssignOperator* a, TargetObjectInfo** _Ptr, TargetObjectInfo** _Val)
	{
		TargetObjectInfo** pPtr;
		void* voidPointer = (void*)_Ptr;
		pPtr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(long*)_Ptr = *(long*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pPtr, voidPointer);
			}
		}
	}

	internal static unsafe TargetObjectInfo** ForwardElementPointer(TargetObjectInfo** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructCopyAt(NativeAssignOperator* a, TargetObjectInfo** _Ptr, TargetObjectInfo** _Val)
	{
		TargetObjectInfo** pPtr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(long*)_Ptr = *(long*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pPtr, _Ptr);
			}
		}
	}

	internal static unsafe TargetObjectInfo** ForwardTargetPointer(TargetObjectInfo** _Arg)
	{
		return _Arg;
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetIteratorTag(TargetObjectInfo** a, TargetObjectInfo** b)
	{
		// Returns a default-valued tag; neither argument is read.
		_Scalar_ptr_iterator_tag tag = default(_Scalar_ptr_iterator_tag);
		return tag;
	}

	internal static unsafe void DestroyElementsTagged(TargetObjectInfo** _First, TargetObjectInfo** _Last, NativeAssignOperator* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe void ConstructValueAt(TargetObjectInfo** _Ptr, TargetObjectInfo** _Val)
	{
		TargetObjectInfo** pPtr;
		void* voidPointer = (void*)_Ptr;
		pPtr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
				return;
			}
			*(long*)_Ptr = *(long*)_Val;
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(pPtr, voidPointer);
			}
		}
	}

	internal static unsafe TargetObjectInfo** GetNullTargetPointer(TargetObjectInfo** a)
	{
		// Always returns null, ignoring a.
		return null;
	}

	internal static void RecomputeInverseFactorM()
	{
		// Same reciprocal update: emi becomes 1/emj; the methods through RecomputeInverseFactorS
		// do the same for their pairs.
		emi = (float)(1.0 / (double)emj);
	}

	internal static void RecomputeInverseFactorN()
	{
		enp = (float)(1.0 / (double)enq);
	}

	internal static void RecomputeInverseFactorO()
	{
		enz = (float)(1.0 / (double)eoa);
	}

	internal static void RecomputeInverseFactorP()
	{
		eoj = (float)(1.0 / (double)eok);
	}

	internal static void RecomputeInverseFactorQ()
	{
		eot = (float)(1.0 / (double)eou);
	}

	internal static void RecomputeInverseFactorR()
	{
		epg = (float)(1.0 / (double)eph);
	}

	internal static void RecomputeInverseFactorS()
	{
		epr = (float)(1.0 / (double)eps);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllMainReasonSet()
	{
		bool flag;
		// uint.MaxValue marks the reason as unset, so any other value counts as set.
		flag = ((__native_dllmain_reason != uint.MaxValue) ? true : false);
		return flag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttach()
	{
		// 1 is treated as the attach reason here and 0 as detach in IsProcessDetach.
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsVcclritReasonSet()
	{
		bool flag;
		flag = ((__native_vcclrit_reason != uint.MaxValue) ? true : false);
		return flag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsOtherDllMainReason()
	{
		// True in three cases: no DllMain reason recorded, a vcclrit reason recorded, or a DllMain
		// reason other than 1 or 0. A DllMain reason of 2 with no vcclrit reason returns true at
		// the third test; a reason of 1 with no vcclrit reason returns false.
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
		{
			return true;
		}
		return false;
	}

	internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
	{
		// Wraps both the original load failure and the exception raised while cleaning up after
		// it.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUninitializer(EventHandler handler)
	{
		// OnUnloadRegistrationFailed uses this to hook OnUninitializeEvent.
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCallback(void* cookie)
	{
		// Keeps a boxed int alive and returns 0; the cookie is ignored.
		GC.KeepAlive((object)2147483647);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupPending()
	{
		bool flag;
		// Pending when hid() holds and eqp is clear, or when hie() holds, eqs is clear and native
		// startup is still uninitialized.
		flag = (hid() && !eqp) || (hie() && !eqs && __native_startup_state == __enative_startup_state.__uninitialized);
		return flag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetInitializedFlag()
	{
		return eqr;
	}

	internal static void ResetUnloadEventsArmed()
	{
		UnloadEventsArmed = 0;
	}

	internal static void ResetUnloadGuard()
	{
		UnloadGuard = 0;
	}

	internal static void ClearUnloadRegistered()
	{
		UnloadHandlerRegistered = false;
	}

	internal static void ResetDefaultDomainState()
	{
		DefaultDomainInitState = Progress.State.Uninitialized;
	}

	internal static void ResetExitCallbackState()
	{
		ExitCallbackState = Progress.State.Uninitialized;
	}

	internal static void ResetExitState()
	{
		ExitState = Progress.State.Uninitialized;
	}

	internal static void ResetUnloadRegistrationState()
	{
		UnloadRegistrationState = Progress.State.Uninitialized;
	}

	[SecurityCritical]
	internal unsafe static void OnDefaultAppDomainInitFailed(LanguageSupport* a)
	{
		// Stores the failure message in the handle before calling hih, so a later GetHandleTarget
		// returns this text.
		SetHandleTarget((abf*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		hih();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void OnUnloadRegistrationFailed(LanguageSupport* a)
	{
		// Records the failure message, then registers OnUninitializeEvent.
		SetHandleTarget((abf*)a, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(OnUninitializeEvent);
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int OnProcessExit(void* cookie)
	{
		// Runs _exit_callback and clears eqp. If erb is set it also runs _cexit, puts native
		// startup back to uninitialized and clears erb, so a second call skips _cexit unless erb
		// is set again. eqs is cleared either way.
		_exit_callback();
		eqp = false;
		if (erb)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			erb = false;
		}
		eqs = false;
		return 0;
	}

	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnUninitializeEvent(object source, EventArgs arguments)
	{
		// Acts only when unload events are armed and this caller is the first to swap UnloadGuard
		// from 0 to 1, so repeated events run the callbacks once. The eqt decrement is taken
		// before _app_exit_callback, and hiy runs afterwards only if that decrement reached zero.
		if (UnloadEventsArmed != 0 && Interlocked.Exchange(ref UnloadGuard, 1) == 0)
		{
			bool flag = Interlocked.Decrement(ref eqt) == 0;
			_app_exit_callback();
			if (flag)
			{
				hiy();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void ReleaseStartupReference(LanguageSupport* a, Exception innerException)
	{
		// Undoes the eqt increment made by InitializeModule after a failure, running the app exit
		// callback and hiy by the same rule as OnUninitializeEvent. Any exception here is rethrown
		// together with innerException as a nested load exception.
		try
		{
			bool flag = Interlocked.Decrement(ref eqt) == 0;
			RunAppExitCallback();
			if (flag)
			{
				hiy();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedLoadException(innerException, ex);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* AllocateHandleAndReturn(LanguageSupport* a)
	{
		AllocateGcHandle((abf*)a);
		return a;
	}

	[SecurityCritical]
	internal unsafe static void FreeHandleSlot(LanguageSupport* a)
	{
		FreeGcHandle((abf*)a);
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void InitializeModule(LanguageSupport* a)
	{
		// The message is set before anything can fail, so the thrown ModuleLoadException carries
		// it. The empty try with a finally makes the eqt increment and the flag update happen
		// together, since a finally block is not interrupted by a thread abort. Flag then tells
		// the catch whether there is an increment to undo.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleTarget((abf*)a, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref eqt);
				flag = true;
			}
			hiv(a);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				ReleaseStartupReference(a, ex);
			}
			throw new ModuleLoadException(GetHandleTarget((abf*)a), ex);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static abf* AllocateGcHandle(abf* a)
	{
		// Allocates a normal handle with no target and writes its IntPtr into the first eight
		// bytes of a; SetHandleTarget, GetHandleTarget and FreeGcHandle all read that slot, so
		// this must run first.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)value.ToPointer();
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(abf* a)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)value;
		// Frees the handle, then zeroes the slot.
		gCHandle.Free();
		*(long*)a = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static abf* SetHandleTarget(abf* a, string t)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		return a;
	}

	[SecuritySafeCritical]
	internal unsafe static string GetHandleTarget(abf* a)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)value;
		// Casts the target to string; only strings are stored through SetHandleTarget, and an
		// unset target yields null.
		return (string)gCHandle.Target;
	}

	internal unsafe static void RunFacetDestructors()
	{
		bool flag;
		int num;
		// Walks the facet list under the mutex. Each node's first eight bytes hold the next
		// pointer, which is read before the node is destroyed and freed. The lock is taken in the
		// finally of an empty try, so acquisition and flag are set together, and the mutex is
		// released only if it was taken.
		flag = false;
		num = 0;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				LockMutex(num);
				flag = true;
			}
			while (etc != null)
			{
				_Fac_node* ptr = etc;
				etc = (_Fac_node*)(*(long*)etc);
				DestroyFacetNode(ptr, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				UnlockMutex(num);
			}
		}
	}

	internal unsafe static void* DestroyFacetNode(_Fac_node* a, uint b)
	{
		// Calls hjk on the node and frees it only when bit 0 of b is set: b = 1 frees it, b = 0
		// leaves the memory. The pointer is returned either way.
		hjk(a);
		if ((b & 1) != 0)
		{
			delete(a);
		}
		return a;
	}

	internal unsafe static void TidyFacets(_Fac_tidy_reg_t* a)
	{
		RunFacetDestructors();
	}

	internal unsafe static void RegisterFacetTidy()
	{
		// Registers FacetTidyCallback through _atexit_m_appdomain so RunFacetDestructors runs from
		// that exit list.
		_atexit_m_appdomain(&FacetTidyCallback);
	}

	internal static void FacetTidyCallback()
	{
		RunFacetDestructors();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetStoredHandleValue()
	{
		// Returns the stored handle boxed as a GCHandle, or null when StoredHandlePointer is null.
		if (StoredHandlePointer != null)
		{
			IntPtr intPtr = new IntPtr(StoredHandlePointer);
			IntPtr value = intPtr;
			return GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetStoredHandleValue(object value)
	{
		// Clears the pointer before handing value to hjt.
		StoredHandlePointer = null;
		hjt(value);
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasStoredHandle()
	{
		bool flag;
		// Presence is decided only by hju() returning non-null.
		flag = ((hju() == null) ? false : true);
		return flag;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void IncrementAtexitDepth()
	{
		// When no handle exists, a fresh object is stored and the depth restarts at 0, so the
		// first call leaves AtexitDepth at 1. Later calls only increment.
		if (!HasStoredHandle())
		{
			StoredHandlePointer = null;
			hjt(new object());
			AtexitDepth = 0;
		}
		AtexitDepth++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void DecrementAtexitDepth()
	{
		// Each decrement pairs with one IncrementAtexitDepth; reaching 0 releases the stored
		// handle. ExitAtexitScope below does the same.
		AtexitDepth += -1;
		if (AtexitDepth == 0)
		{
			ReleaseStoredHandle();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void LockStoredHandle()
	{
		// Requires a stored handle; TryLockStoredHandle checks for one first.
		Monitor.Enter(hju());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void UnlockStoredHandle()
	{
		Monitor.Exit(hju());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryLockStoredHandle()
	{
		bool result = false;
		// Enters the monitor only when a handle exists and reports whether it did, so
		// TryUnlockStoredHandle is meant to follow only a true result.
		if (HasStoredHandle())
		{
			Monitor.Enter(hju());
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryUnlockStoredHandle()
	{
		bool result = false;
		if (HasStoredHandle())
		{
			Monitor.Exit(hju());
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EnsureStoredHandle()
	{
		// Opens a scope and reports whether a handle is now stored.
		IncrementAtexitDepth();
		return HasStoredHandle();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitAtexitScope()
	{
		AtexitDepth += -1;
		if (AtexitDepth == 0)
		{
			ReleaseStoredHandle();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool num = true;
		int num2 = 0;
		// When EnsureStoredHandle succeeds, allocates a 256-byte unmanaged block and stores its
		// encoded address as both the begin etk and end etl of an empty list. It then sets etj to
		// 32 and returns 1; otherwise it returns 0 and allocates nothing.
		if (EnsureStoredHandle() == num)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			etk = (delegate*<void>*)EncodePointer((void*)intPtr);
			etl = etk;
			etj = 32uL;
			num2 = 1;
		}
		return num2;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool num = true;
		// Same setup for the app-domain list, except that 1 is returned even when
		// EnsureStoredHandle fails.
		if (EnsureStoredHandle() == num)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// The module is located through the ThisModule type.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer;
		RuntimeMethodHandle runtimeMethodHandle;
		// Treats the pointer value as a metadata token, resolves it against this module's handle
		// and returns the resolved method's function pointer.
		ModuleHandle moduleHandle = GetThisModuleHandle();
		runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
		functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
