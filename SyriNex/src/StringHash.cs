/*
 * Wraps a native string hash built empty, from another hash, from a uint or from a string, and
 * exposes its numeric and text forms through native calls. The static Calculate returns a string's
 * uint hash without creating a wrapper. ZERO returns a non-owning wrapper whose Dispose frees
 * nothing.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class StringHash : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers that must free the native hash; cleared before deletion.
  /// </summary>
  protected bool swigCMemOwn;

  internal StringHash(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null StringHash is passed to native code as a zero pointer.
  /// </summary>
  internal static HandleRef getCPtr(StringHash obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringHash() {
    Dispose();
  }

  public virtual void Dispose() {
    // Dispose deletes the native hash only when owned, then zeroes the handle, so repeated calls
    // and the finalizer do no further work.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_StringHash(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public StringHash() : this(M3DPINVOKE.new_StringHash__SWIG_0(), true) {
  }

  public StringHash(StringHash rhs) : this(M3DPINVOKE.new_StringHash__SWIG_1(StringHash.getCPtr(rhs)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringHash(uint value) : this(M3DPINVOKE.new_StringHash__SWIG_2(value), true) {
  }

  public StringHash(string str) : this(M3DPINVOKE.new_StringHash__SWIG_3(str), true) {
  }

  public uint Value() {
    return M3DPINVOKE.StringHash_Value(swigCPtr);
  }

  public string Tostring() {
    return M3DPINVOKE.StringHash_Tostring(swigCPtr);
  }

  public uint ToHash() {
    return M3DPINVOKE.StringHash_ToHash(swigCPtr);
  }

  /// <summary>
  /// No wrapper is created, so there is nothing to dispose.
  /// </summary>
  public static uint Calculate(string str) {
    return M3DPINVOKE.StringHash_Calculate(str);
  }

  public static StringHash ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.StringHash_ZERO_get();
      // A new non-owning wrapper is built on each read; disposing it never frees the native value.
      return (cPtr == IntPtr.Zero) ? null : new StringHash(cPtr, false);
    } 
  }

}

}
