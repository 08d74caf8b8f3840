using System;
using System.Windows;
using System.Windows.Controls;

namespace TeamWorkCLI
{
    /// <summary>
    /// Plain chat message data. The strings may be null, and userID and bIsPublic start at 0 and
    /// false.
    /// </summary>
    public class CLIReceiveChatMsgInfo
    {
        public string userName;
        public int userID;
        public string strMsg;
        public bool bIsPublic;
    }
    /// <summary>
    /// Holds a callback pointer that it never deletes. Disposing and FreeRes only clear the
    /// reference, so the owner must keep the callback alive and free it.
    /// </summary>
    public class CCLINotifyCB : IDisposable
    {
        private unsafe TeamWork.CNotifyCB* m_pNotifyCB;
        public CCLINotifyCB()
        {
            unsafe
            {
                m_pNotifyCB = (TeamWork.CNotifyCB*)0;
            }
        }
        private void FreeRes()
        {
            unsafe
            {
                m_pNotifyCB = (TeamWork.CNotifyCB*)0;
            }
        }
        public unsafe void SetNotifyCB(TeamWork.CNotifyCB* pNotifyCB)
        {
            m_pNotifyCB = pNotifyCB;
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                unsafe
                {
                    m_pNotifyCB = (TeamWork.CNotifyCB*)0;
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
