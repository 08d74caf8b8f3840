/*
 * Bridges library notifications to managed delegates. CCLINotifyCB holds a native notification
 * object supplied from outside and registers delegates with it as function pointers, with one
 * Add/Remove pair per event type. Every registered delegate is also kept in a locked list so it
 * stays reachable while the library may call it. SetNotifyCB must run before any Add call; until
 * then, and after Dispose, registration calls do nothing. CLIReceiveChatMsgInfo copies a native
 * chat record into managed fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace TeamWorkCLI
{
    public class CLIReceiveChatMsgInfo
    {
        public string userName;
        public int userID;
        public string strMsg;
        public bool bIsPublic;

        /// <summary>
        /// Copies the native chat message record at pStru into the fields.
        /// </summary>
        public unsafe void UnmanagedPtr2ManagedStru(IntPtr pStru)
        {
            TeamWork.ChatMsgInfo* pInfo = (TeamWork.ChatMsgInfo*)pStru.ToPointer();
            // A zero IntPtr leaves every field at its previous value. Both strings are converted
            // from the native wide strings.
            if (pInfo != null)
            {
                userName = CLIHelper.wstring2RefString(&pInfo->userName);
                userID = pInfo->userID;
                strMsg = CLIHelper.wstring2RefString(&pInfo->strMsg);
                // Any nonzero native value maps to true.
                bIsPublic = pInfo->bIsPublic != 0;
            }
        }
    }
    /// <summary>
    /// Does not own the native object: it is never deleted here, only forgotten by FreeRes and
    /// Dispose.
    /// </summary>
    public class CCLINotifyCB : IDisposable
    {
        /// <summary>
        /// Zero until SetNotifyCB is called; while zero, AddCB and RemoveCB ignore every call.
        /// </summary>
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
        /// <summary>
        /// Registrations already made with an earlier object are neither moved nor removed.
        /// </summary>
        public unsafe void SetNotifyCB(TeamWork.CNotifyCB* pNotifyCB)
        {
            m_pNotifyCB = pNotifyCB;
        }
        /// <summary>
        /// Registered delegates, kept here so the function pointers handed to the library stay valid.
        /// </summary>
        private readonly List<Delegate> m_vecCallbacks = new List<Delegate>();
        /// <summary>
        /// A null delegate or a missing native object makes the call a no-op. Duplicates are
        /// allowed, so adding the same delegate twice stores it twice.
        /// </summary>
        private void AddCB(TeamWork.NotifyType type, Delegate callback)
        {
            unsafe
            {
                if (m_pNotifyCB != (TeamWork.CNotifyCB*)0 && callback != null)
                {
                    lock (m_vecCallbacks)
                    {
                        // The delegate is stored before its pointer is handed out, so it is
                        // already reachable when the library first calls it.
                        m_vecCallbacks.Add(callback);
                    }
                    // The lock covers only the list; the native registration runs outside it.
                    Module1.AddNotifyCB(m_pNotifyCB, type, Marshal.GetFunctionPointerForDelegate(callback), null);
                }
            }
        }
        /// <summary>
        /// Removes every registration of the callback for that event.
        /// </summary>
        private void RemoveCB(TeamWork.NotifyType type, Delegate callback)
        {
            unsafe
            {
                if (m_pNotifyCB != (TeamWork.CNotifyCB*)0 && callback != null)
                {
                    // The pointer is derived from the passed delegate, so callers must pass the
                    // same instance they added.
                    Module1.RemoveNotifyCB(m_pNotifyCB, type, Marshal.GetFunctionPointerForDelegate(callback));
                    lock (m_vecCallbacks)
                    {
                        // The object cast makes this a reference comparison, so a different
                        // delegate instance for the same method matches nothing. The list is not
                        // split by event, so every stored copy of the instance is dropped,
                        // whichever events it was added for.
                        m_vecCallbacks.RemoveAll(cb => cb == (object)callback);
                    }
                }
            }
        }
        /// <summary>
        /// Each pair forwards a typed delegate to AddCB or RemoveCB with its event type. The
        /// delegate type sets the signature of the function pointer the library receives.
        /// </summary>
        public void AddJoinConferenceCB(CLIJoinConferenceCB pCallback) { AddCB(TeamWork.NotifyType.JoinConference, pCallback); }
        public void RemoveJoinConferenceCB(CLIJoinConferenceCB pCallback) { RemoveCB(TeamWork.NotifyType.JoinConference, pCallback); }
        public void AddLeaveConferenceCB(CLILeaveConferenceCB pCallback) { AddCB(TeamWork.NotifyType.LeaveConference, pCallback); }
        public void RemoveLeaveConferenceCB(CLILeaveConferenceCB pCallback) { RemoveCB(TeamWork.NotifyType.LeaveConference, pCallback); }
        public void AddCloseConferenceCB(CLICloseConferenceCB pCallback) { AddCB(TeamWork.NotifyType.CloseConference, pCallback); }
        public void RemoveCloseConferenceCB(CLICloseConferenceCB pCallback) { RemoveCB(TeamWork.NotifyType.CloseConference, pCallback); }
        public void AddGetEachConferenceCB(CLIGetEachConferenceCB pCallback) { AddCB(TeamWork.NotifyType.GetEachConference, pCallback); }
        public void RemoveGetEachConferenceCB(CLIGetEachConferenceCB pCallback) { RemoveCB(TeamWork.NotifyType.GetEachConference, pCallback); }
        public void AddRemoveClosedConfCB(CLIRemoveClosedConfCB pCallback) { AddCB(TeamWork.NotifyType.RemoveClosedConf, pCallback); }
        public void RemoveRemoveClosedConfCB(CLIRemoveClosedConfCB pCallback) { RemoveCB(TeamWork.NotifyType.RemoveClosedConf, pCallback); }
        public void AddReceiveMacroCB(CLIReceiveMacroCB pCallback) { AddCB(TeamWork.NotifyType.ReceiveMacro, pCallback); }
        public void RemoveReceiveMacroCB(CLIReceiveMacroCB pCallback) { RemoveCB(TeamWork.NotifyType.ReceiveMacro, pCallback); }
        public void AddShowOperationDescCB(CLIShowOperationDescCB pCallback) { AddCB(TeamWork.NotifyType.ShowOperationDesc, pCallback); }
        public void RemoveShowOperationDescCB(CLIShowOperationDescCB pCallback) { RemoveCB(TeamWork.NotifyType.ShowOperationDesc, pCallback); }
        public void AddAddUserCB(CLIAddUserCB pCallback) { AddCB(TeamWork.NotifyType.AddUser, pCallback); }
        public void RemoveAddUserCB(CLIAddUserCB pCallback) { RemoveCB(TeamWork.NotifyType.AddUser, pCallback); }
        public void AddRemoveUserCB(CLIRemoveUserCB pCallback) { AddCB(TeamWork.NotifyType.RemoveUser, pCallback); }
        public void RemoveRemoveUserCB(CLIRemoveUserCB pCallback) { RemoveCB(TeamWork.NotifyType.RemoveUser, pCallback); }
        public void AddModifyUserCB(CLIModifyUserCB pCallback) { AddCB(TeamWork.NotifyType.ModifyUser, pCallback); }
        public void RemoveModifyUserCB(CLIModifyUserCB pCallback) { RemoveCB(TeamWork.NotifyType.ModifyUser, pCallback); }
        public void AddReceiveChatMsgCB(CLIReceiveChatMsgCB pCallback) { AddCB(TeamWork.NotifyType.ReceiveChatMsg, pCallback); }
        public void RemoveReceiveChatMsgCB(CLIReceiveChatMsgCB pCallback) { RemoveCB(TeamWork.NotifyType.ReceiveChatMsg, pCallback); }
        public void AddGetFileMD5CB(CLIGetFileMD5CB pCallback) { AddCB(TeamWork.NotifyType.GetFileMD5, pCallback); }
        public void RemoveGetFileMD5CB(CLIGetFileMD5CB pCallback) { RemoveCB(TeamWork.NotifyType.GetFileMD5, pCallback); }
        /// <summary>
        /// Only forgets the native pointer; stored delegates stay in the list and nothing is
        /// unregistered from the library.
        /// </summary>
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
