/*
 * Wraps one native macros manager behind managed methods. The constructor creates it with
 * Module1.CreateMacrosManager, and each method forwards to a Module1 function along with the
 * stored pointer. Outgoing macros go into a send queue and leave with SendMacros; incoming ones
 * are added to a received list and run with Excute. The pointer is the only state. Dispose
 * refreshes and deletes the native object, then zeroes the field, after which the checked methods
 * do nothing and return their fallback values.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TeamWorkCLI
{
    /// <summary>
    /// 命令管理类
    /// 作为SendMacro和ReceiveMacro的容器
    /// </summary>
    public class CLICMacrosManager : IDisposable
    {
        /// <summary>
        /// Native manager owned by this wrapper. It is zero after release, and every method that
        /// compares it with zero skips the native call in that state.
        /// </summary>
        private unsafe TeamWork.CMacrosManager* m_pMacrosManager;
        public CLICMacrosManager()
        {
            unsafe
            {
                // The creation result is stored as is, with no zero check, so a zero result leaves
                // the wrapper in its released state.
                m_pMacrosManager = Module1.CreateMacrosManager();
            }
        }
        /// <summary>
        /// Same release sequence as Dispose(true): refresh, delete, then zero the field so that a
        /// repeated call finds zero and does nothing.
        /// </summary>
        private void FreeRes()
        {
            unsafe
            {
                if (m_pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                    // The manager is refreshed before its memory is deleted, and both release
                    // paths keep this order.
                    Module1.RefreshMacrosManager(pMacrosManager);
                    Module1.delete((void*)pMacrosManager);
                    m_pMacrosManager = (TeamWork.CMacrosManager*)0;
                }
            }
        }
    
        public void ClearSend()
        {
            unsafe 
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;  
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    Module1.ClearSendMacros(pMacrosManager);
                }
            }
        }
        /// <summary>
        /// Same guard as ClearSend, but calls the native ClearSendMacrosExceptInit; it is a no-op
        /// once released.
        /// </summary>
        public void ClearSendExceptInit()
        {
            unsafe 
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    Module1.ClearSendMacrosExceptInit(pMacrosManager);
                }
            }
        }
        /// <summary>
        /// pMacro must not be null, because GetMacro is called on it whenever a native manager
        /// exists.
        /// </summary>
        public void RemoveSend(CLICMacro pMacro)
        {
            unsafe
            {
                if (m_pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    Module1.RemoveSendMacro(m_pMacrosManager, pMacro.GetMacro());
                }
            }

        }
        /// <summary>
        /// Passes the stored pointer without a zero check, so call it only before Dispose. The same
        /// holds for Record, IsRecord, SetRecord, ReceiveCount, SendMacros and the ManulSwitch
        /// pair.
        /// </summary>
        public int SendCount()
        {
            unsafe
            {
                return Module1.GetSendMacroCount(m_pMacrosManager);
            }
        }
        /// <summary>
        /// Returns the native RecordMacro result for pMacro's native macro; pMacro must be
        /// non-null.
        /// </summary>
        public bool Record(CLICMacro pMacro)
        {
            unsafe
            {
                return Module1.RecordMacro(m_pMacrosManager, pMacro.GetMacro());
            }
        }
        /// <summary>
        /// Reads the native enabled flag that SetRecord writes.
        /// </summary>
        public bool IsRecord()
        {
            unsafe
            {
                return Module1.IsMacrosManagerEnabled(m_pMacrosManager);
            }
        }
        public void SetRecord(bool bRecord)
        {
            unsafe
            {
                Module1.SetMacrosManagerEnabled(m_pMacrosManager, bRecord);
            }
        }
        public void ClearReceive()
        {
            unsafe
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    Module1.ClearReceivedMacros(pMacrosManager);
                }
            }
        }
        public int ReceiveCount()
        {
            unsafe
            {
                return Module1.GetReceivedMacroCount(m_pMacrosManager);
            }
        }
        /// <summary>
        /// Returns false without touching pMacro when the manager is released; otherwise returns
        /// the native AddReceivedMacro result.
        /// </summary>
        public bool AddReceive(CLICMacro pMacro)
        {
            unsafe
            {
                if (m_pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    return Module1.AddReceivedMacro(m_pMacrosManager, pMacro.GetMacro());
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the received macros natively; returns false when there is no native manager.
        /// </summary>
        public bool Excute()
        {
            bool flag = false;
            unsafe
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    flag = Module1.ExecuteReceivedMacros(pMacrosManager);
                }
            }
            return flag;
        }
        /// <summary>
        /// Sends the recorded macros to the meeting and empties the send queue. Returns the number
        /// sent, or a negative error (not in a meeting, or no native manager).
        /// </summary>
        public int SendMacros()
        {
            unsafe
            {
                return Module1.SendMacros(m_pMacrosManager);
            }
        }
        /// <summary>
        /// Replaces the stored pointer without releasing the previous one. Dispose will refresh and
        /// delete whatever pointer is stored at that time, so the wrapper takes ownership of
        /// pMacrosManager.
        /// </summary>
        public unsafe void SetMacrosManager(TeamWork.CMacrosManager* pMacrosManager)
        {
            m_pMacrosManager = pMacrosManager;
        }
        /// <summary>
        /// Returns the raw pointer, which is zero after release. Dispose deletes it, so callers
        /// must not delete it themselves.
        /// </summary>
        public unsafe TeamWork.CMacrosManager* GetMacrosManager()
        {
            return m_pMacrosManager;
        }
        /// <summary>
        /// Reads the native visible flag; returns true, not false, when no native manager exists.
        /// </summary>
        public bool ExecuteCameraMacro()
        {
            unsafe
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    return Module1.IsMacrosManagerVisible(pMacrosManager);
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the native visible flag that ExecuteCameraMacro reads; ignored once released.
        /// </summary>
        public void SetExecuteCameraMacro(bool excuteCamera)
        {
            unsafe
            {
                TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                {
                    Module1.SetMacrosManagerVisible(pMacrosManager, excuteCamera);
                }
            }
        }
        /// <summary>
        /// Reads the native dirty flag that SetManulSwitch writes.
        /// </summary>
        public bool IsManulSwitch()
        {
            unsafe
            {
                return Module1.IsMacrosManagerDirty(m_pMacrosManager);
            }
        }
        public void SetManulSwitch(bool bSwicth)
        {
            unsafe
            {
                Module1.SetMacrosManagerDirty(m_pMacrosManager, bSwicth);
            }
        }
        /// <summary>
        /// Only the disposing path releases the native manager. With false nothing happens, and no
        /// finalizer is declared in this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                unsafe
                {
                    TeamWork.CMacrosManager* pMacrosManager = m_pMacrosManager;
                    if (pMacrosManager != (TeamWork.CMacrosManager*)0)
                    {
                        Module1.RefreshMacrosManager(pMacrosManager);
                        // The field is read again here and still holds the pointer just refreshed.
                        TeamWork.CMacrosManager* pMacrosManager1 = m_pMacrosManager;
                        Module1.delete((void*)pMacrosManager1);
                        // Zeroing makes a second Dispose a no-op and turns later checked calls
                        // into no-ops.
                        m_pMacrosManager = (TeamWork.CMacrosManager*)0;
                    }
                }

            }
        }
        public void Dispose()
        {
            // 释放所有属于本对象的资源. 
            Dispose(true);

            // 通知gc, 用户代码已经清除本对象的资源了.
            GC.SuppressFinalize(this);

        }

    }
}
