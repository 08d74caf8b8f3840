/*
 * Converts managed strings to native UTF-16 pointers whose lifetime is tied to a marshal_context.
 * Each marshal_as call creates a UnicodeStringMarshaler, which allocates through
 * Marshal.StringToHGlobalUni, and appends that node to the context's list. Disposing the context
 * disposes each node in insertion order, and each node frees its buffer with Marshal.FreeHGlobal.
 * NativeBufferHandle has the same node shape but releases its pointer through
 * TeamWorkStub.FreeRawMemory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr
{
    namespace interop
    {
        internal class context_node_base
        {
            public context_node_base()
            {
            }

            public static Boolean _Needs_Context = true;
        }

        internal class marshal_context : IDisposable
        {
            public marshal_context()
            {

            }

            private void _Dispose_All_Nodes()
            {
                // Walks the list from front to back; an entry that is not IDisposable is skipped
                // and causes no error.
                LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();

                if (enumerator.MoveNext())
                {
                    do
                    {
                        IDisposable disposable = enumerator.Current as IDisposable;

                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    } while (enumerator.MoveNext());
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Callers must dispose the context, for example with using: the class declares
                    // no finalizer, so the buffers are freed only here.
                    _Dispose_All_Nodes();
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

            /// <summary>
            /// A zero-terminated UTF-16 copy of the string that lives until this context is
            /// disposed; null gives a null pointer.
            /// </summary>
            internal unsafe char* marshal_as(String _from_object)
            {
                char* _to_object;
                // The marshaler writes the new pointer into the local through _to_object before
                // AddLast runs, so the pointer returned is the one this list node will later free.
                _clean_up_list.AddLast(new UnicodeStringMarshaler(&_to_object, _from_object));
                return _to_object;
            }
        }

        internal class NativeBufferHandle : context_node_base, IDisposable
        {
            private unsafe void _Delete_Ptr()
            {
                TeamWorkStub.FreeRawMemory((void*)_ptr);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual unsafe void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Both branches free _ptr through FreeRawMemory; the false branch does so by
                    // way of _Delete_Ptr.
                    TeamWorkStub.FreeRawMemory((void*)_ptr);
                }
                else
                {
                    this._Delete_Ptr();
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            private unsafe sbyte* _ptr;
        }

        internal class UnicodeStringMarshaler : context_node_base, IDisposable
        {
            public unsafe UnicodeStringMarshaler(char** _to_object, String _from_object)
            {
                // For a null string StringToHGlobalUni returns IntPtr.Zero, and the cleanup code
                // skips a zero handle.
                IntPtr ptr = Marshal.StringToHGlobalUni(_from_object);
                _ip = ptr;
                *_to_object = (char*)(void*)_ip;
            }

            private void _Resource_Cleanup()
            {
                if (_ip != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_ip);
                }
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                // Both branches free _ip only when it is non-zero; the false branch does so
                // through _Resource_Cleanup.
                if (disposing)
                {
                    if (_ip != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(_ip);
                    }
                }
                else
                {
                    _Resource_Cleanup();
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            private IntPtr _ip;
        }
    }
}
