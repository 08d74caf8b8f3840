using System;
using msclr.interop;

namespace TeamWorkCLI
{
    /// <summary>
    /// Process-wide entry to the team-work library: settings and login, creating, joining,
    /// leaving and closing a conference, members and roles, chat, audio and video. It owns the
    /// conference object, the macro manager and (after Init) the notify callback holder; the
    /// library reports results and events through the callbacks registered there.
    /// </summary>
    public class CTeamWorkCLIApi
    {
        private static CTeamWorkCLIApi m_pInstance = null;
        private static readonly object m_lockInstance = new object();

        private unsafe TeamWork.CTeamWorkApi* m_pTeamWorkApi;
        private CCLIConferenceObject m_pConferenceObject;
        private CLICMacrosManager m_pMacrosManager;
        private CCLINotifyCB m_pNotifyCB = null;

        private unsafe CTeamWorkCLIApi()
        {
            m_pTeamWorkApi = Module1.CreateTeamWorkApi();
            m_pConferenceObject = new CCLIConferenceObject();
            m_pMacrosManager = new CLICMacrosManager();
            if (m_pTeamWorkApi != null)
            {
                Module1.SetTeamWorkApiMacrosManager(m_pTeamWorkApi, m_pMacrosManager.GetMacrosManager());
            }
        }

        /// <summary>
        /// The one instance of the process; made by the first call.
        /// </summary>
        public static CTeamWorkCLIApi GetInstance()
        {
            lock (m_lockInstance)
            {
                if (m_pInstance == null)
                {
                    m_pInstance = new CTeamWorkCLIApi();
                }
                return m_pInstance;
            }
        }

        /// <summary>
        /// Initialises the library and creates the notify callback holder; GetNotifyCB returns null
        /// before this.
        /// </summary>
        public void Init()
        {
            unsafe
            {
                TeamWork.CTeamWorkApi* pApi = m_pTeamWorkApi;
                if (pApi != null)
                {
                    Module1.InitTeamWorkApi(pApi);
                    if (m_pNotifyCB == null)
                    {
                        CCLINotifyCB notifyCB = new CCLINotifyCB();
                        notifyCB.SetNotifyCB(Module1.CreateNotifyCB(pApi));
                        m_pNotifyCB = notifyCB;
                    }
                }
            }
        }

        /// <summary>
        /// Logs in to TIM with the user given to SetTIMinUserInfo; IsLogin tells the outcome.
        /// </summary>
        public unsafe void Login()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.LoginTeamWorkApi(m_pTeamWorkApi);
            }
        }

        public unsafe bool IsLogin()
        {
            return m_pTeamWorkApi != null && Module1.IsTeamWorkApiLogin(m_pTeamWorkApi);
        }

        /// <summary>
        /// true: conferences go through TIM (the name given to NewConference is the TIM group id);
        /// false: through the web access site.
        /// </summary>
        public unsafe void SetIsUseTim(bool bUseTim)
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SetUseTim(m_pTeamWorkApi, bUseTim);
            }
        }

        /// <summary>
        /// Sets the web access site; 0 on success, a negative error for an address that is not
        /// http(s).
        /// </summary>
        public unsafe int SetSite(string strSite)
        {
            int iResult = -1;
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    iResult = Module1.SetSite(m_pTeamWorkApi, context.marshal_as(strSite));
                }
            }
            return iResult;
        }

        public unsafe void SetWebAccessInfo(string strSite, string strAccount, string strPassword, string strNickname)
        {
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    Module1.SetWebAccessInfo(m_pTeamWorkApi, context.marshal_as(strSite), context.marshal_as(strAccount),
                        context.marshal_as(strPassword), context.marshal_as(strNickname));
                }
            }
        }

        public unsafe void SetTIMinUserInfo(string strUserId, string strUserSig, string strNickname)
        {
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    Module1.SetTIMUserInfo(m_pTeamWorkApi, context.marshal_as(strUserId), context.marshal_as(strUserSig),
                        context.marshal_as(strNickname));
                }
            }
        }

        /// <summary>
        /// Theme, password, host id and start time of the next conference created through TIM.
        /// </summary>
        public unsafe void SetTIMConfInfo(string strTheme, string strPassword, string strHostId, string strTime)
        {
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    Module1.SetTIMConfInfo(m_pTeamWorkApi, context.marshal_as(strTheme), context.marshal_as(strPassword),
                        context.marshal_as(strHostId), context.marshal_as(strTime));
                }
            }
        }

        /// <summary>
        /// Creates a conference with the current user as host. 0 when accepted (the join callbacks
        /// follow), otherwise a negative error.
        /// </summary>
        public unsafe int NewConference(string strConfName, string strConfPwd, string strHostName)
        {
            int iResult = -1;
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    iResult = Module1.NewConference(m_pTeamWorkApi, context.marshal_as(strConfName), context.marshal_as(strConfPwd),
                        context.marshal_as(strHostName));
                }
            }
            return iResult;
        }

        /// <summary>
        /// Joins the conference strConfID under strUserName. 0 when accepted (the join callbacks
        /// follow), otherwise a negative error: no such conference, wrong password, already in one.
        /// </summary>
        public unsafe int JoinInConference(string strConfID, string strConfPwd, string strUserName)
        {
            int iResult = -1;
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    iResult = Module1.JoinInConference(m_pTeamWorkApi, context.marshal_as(strConfID), context.marshal_as(strConfPwd),
                        context.marshal_as(strUserName));
                }
            }
            return iResult;
        }

        public unsafe void LeaveConference()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.LeaveConference(m_pTeamWorkApi);
            }
        }

        /// <summary>
        /// The host closes the conference it is in; every member leaves it.
        /// </summary>
        public unsafe void CloseConference()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.CloseConference(m_pTeamWorkApi);
            }
        }

        public unsafe void CloseSpecifiedConference(string strConfID)
        {
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    Module1.CloseSpecifiedConference(m_pTeamWorkApi, context.marshal_as(strConfID));
                }
            }
        }

        /// <summary>
        /// Asks for the open conferences; each one arrives at the CLIGetEachConferenceCB callbacks.
        /// </summary>
        public unsafe void GetConfList()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.GetConferenceList(m_pTeamWorkApi);
            }
        }

        public unsafe bool IsHost()
        {
            return m_pTeamWorkApi != null && Module1.IsConferenceHost(m_pTeamWorkApi);
        }

        /// <summary>
        /// The current user's id in the conference; 0 before any.
        /// </summary>
        public unsafe int GetOwerId()
        {
            int iResult = 0;
            if (m_pTeamWorkApi != null)
            {
                iResult = Module1.GetOwnerUserID(m_pTeamWorkApi);
            }
            return iResult;
        }

        /// <summary>
        /// The name of the member with this id; empty when no member has it.
        /// </summary>
        public unsafe string GetNameFormId(int iUserId)
        {
            string strName = "";
            if (m_pTeamWorkApi != null)
            {
                strName = CLIHelper.wstring2RefString(Module1.GetUserNameFromID(m_pTeamWorkApi, iUserId));
            }
            return strName;
        }

        /// <summary>
        /// The name the user logged in under.
        /// </summary>
        public unsafe string GetWebAccessUserName()
        {
            string strName = "";
            if (m_pTeamWorkApi != null)
            {
                strName = CLIHelper.wstring2RefString(Module1.GetWebAccessUserName(m_pTeamWorkApi));
            }
            return strName;
        }

        /// <summary>
        /// Moves the member from role uOldRole to uNewRole (0 attendee, 1 host, 2 presenter); the
        /// CLIModifyUserCB callbacks get the member.
        /// </summary>
        public unsafe void SetUserRole(uint uUserId, uint uOldRole, uint uNewRole)
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SetUserRole(m_pTeamWorkApi, uUserId, uOldRole, uNewRole);
            }
        }

        /// <summary>
        /// Sends a chat message: to everyone else with iUserId 0, else privately to that member.
        /// </summary>
        public unsafe void Chat(string strMsg, int iUserId)
        {
            if (m_pTeamWorkApi != null)
            {
                using (marshal_context context = new marshal_context())
                {
                    Module1.SendChatMessage(m_pTeamWorkApi, context.marshal_as(strMsg), iUserId);
                }
            }
        }

        /// <summary>
        /// Whether the current user has the meeting control; without it the recorded macros are not
        /// sent.
        /// </summary>
        public unsafe void SetMeetingCtrl(bool bCtrl)
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SetMeetingCtrl(m_pTeamWorkApi, bCtrl);
            }
        }

        public unsafe void SetIsForbidden(bool bForbidden)
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SetForbidden(m_pTeamWorkApi, bForbidden);
            }
        }

        public unsafe void OpenAudio()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.OpenAudio(m_pTeamWorkApi);
            }
        }

        public unsafe void CloseAudio()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.CloseAudio(m_pTeamWorkApi);
            }
        }

        public unsafe void OpenVideo()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.OpenVideo(m_pTeamWorkApi);
            }
        }

        public unsafe void CloseVideo()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.CloseVideo(m_pTeamWorkApi);
            }
        }

        /// <summary>
        /// The native view of the model the conference works on.
        /// </summary>
        public unsafe void SetView(IntPtr pView)
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SetTeamWorkApiView(m_pTeamWorkApi, pView.ToPointer());
            }
        }

        /// <summary>
        /// Asks the conference for its current model again: its file macros arrive in the macro
        /// manager's receive queue.
        /// </summary>
        public unsafe void SyncNotification()
        {
            if (m_pTeamWorkApi != null)
            {
                Module1.SyncNotification(m_pTeamWorkApi);
            }
        }

        /// <summary>
        /// Deletes the library's notify sink; the registered callbacks are no longer called and
        /// GetNotifyCB returns null until Init.
        /// </summary>
        public void DeleteWebAccessSink()
        {
            unsafe
            {
                if (m_pTeamWorkApi != null)
                {
                    Module1.DeleteWebAccessSink(m_pTeamWorkApi);
                }
            }
            if (m_pNotifyCB != null)
            {
                m_pNotifyCB.Dispose();
                m_pNotifyCB = null;
            }
        }

        public CCLIConferenceObject GetConferenceObject()
        {
            return m_pConferenceObject;
        }

        public CCLINotifyCB GetNotifyCB()
        {
            return m_pNotifyCB;
        }

        public CLICMacrosManager GetMacroManager()
        {
            return m_pMacrosManager;
        }
    }
}
