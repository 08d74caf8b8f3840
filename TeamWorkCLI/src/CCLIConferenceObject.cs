/*
 * Wraps one native conference object for managed callers. The constructor, or Init, asks Module1
 * for the TeamWork API and, when that is non-null, creates the conference object from it and
 * stores the pointer in m_pConferenceObject. Every other method reads that one pointer, checks it
 * for null and forwards to a Module1 call. Native wide strings are converted to managed strings on
 * the way out, and managed strings are marshalled on the way in. When the pointer is null, getters
 * return 0 or an empty string and setters do nothing, which is also the state after Dispose.
 */
using System;
using System.Collections.Generic;

namespace TeamWorkCLI
{
    public class CCLIConferenceObject: IDisposable
    {
        /// <summary>
        /// Native conference object that every method reads and tests before use; it is null when
        /// API creation returned null or after Dispose.
        /// </summary>
        private unsafe TeamWork.CConferenceObject* m_pConferenceObject;

        public unsafe CCLIConferenceObject()
        {
            // If CreateTeamWorkApi returns null the pointer stays null, so the wrapper is still
            // usable but every call falls to its default.
            TeamWork.CTeamWorkApi* pApi = Module1.CreateTeamWorkApi();
            if (pApi != null)
            {
                m_pConferenceObject = Module1.CreateConferenceObject(pApi);
            }
        }

        public unsafe void Init()
        {
            // Runs the same steps as the constructor and overwrites m_pConferenceObject with the
            // newly created object; when the API comes back null, the pointer already held is left
            // as it was.
            TeamWork.CTeamWorkApi* pApi = Module1.CreateTeamWorkApi();
            if (pApi != null)
            {
                m_pConferenceObject = Module1.CreateConferenceObject(pApi);
            }
        }

        public unsafe uint GetCurUserID()
        {
            // Stays 0 when no native object is held, so 0 is also what a disposed wrapper reports.
            int iResult = 0;
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                iResult = (int)Module1.GetConferenceUserID(pConference);
            }
            return (uint)iResult;
        }

        public unsafe void SetCurUserID(uint userID)
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                Module1.SetConferenceUserID(pConference, userID);
            }
        }

        public unsafe void ClearMemberList()
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                Module1.ClearConferenceMembers(pConference);
            }
        }
        
        public unsafe string GetConferenceID()
        {
            // An empty string, not null, is returned when no native object is held; the other
            // string getters below follow the same rule.
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferenceID(pConference));
            }
            return strResult;
        }

        public unsafe string GetConferenceName()
        {
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferenceName(pConference));
            }
            return strResult;
        }

        public unsafe string GetConferencePassword()
        {
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferencePassword(pConference));
            }
            return strResult;
        }

        /// <summary>
        /// The host's name.
        /// </summary>
        public unsafe string GetHost()
        {
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferenceHost(pConference));
            }
            return strResult;
        }

        public unsafe void SetHost(string strHost)
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                // marshal_context owns the native string produced by marshal_as and frees it when
                // the using block ends, so the converted host name is valid only during the
                // SetConferenceHost call.
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    Module1.SetConferenceHost(pConference, context.marshal_as(strHost));
                }
            }
        }

        /// <summary>
        /// The host's user id as decimal text; "0" when no member is host.
        /// </summary>
        public unsafe string GetHostID()
        {
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferenceHostID(pConference));
            }
            return strResult;
        }

        public unsafe string GetConfStartTime()
        {
            string strResult = "";
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                strResult = CLIHelper.wstring2RefString(Module1.GetConferenceStartTime(pConference));
            }
            return strResult;
        }

        public unsafe void SetConfStartTime(string strStartTime)
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                // Same marshalling scope as SetHost: the converted start time lives only for the
                // duration of this call.
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    Module1.SetConferenceStartTime(pConference, context.marshal_as(strStartTime));
                }
            }
        }

        /// <summary>
        /// Appends one entry per member to memberList; the list is not cleared first.
        /// </summary>
        public unsafe void GetMemberList(List<CLIConfUserInfo> memberList)
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                // A count of zero or less leaves the loop unrun and memberList unchanged.
                int iCount = Module1.GetConferenceMemberCount(pConference);
                for (int i = 0; i < iCount; i++)
                {
                    TeamWork.ConfUserInfo* pInfo = Module1.GetConferenceMember(pConference, i);
                    // Null member entries are skipped, so memberList can grow by fewer than iCount
                    // items.
                    if (pInfo != null)
                    {
                        CLIConfUserInfo userInfo = new CLIConfUserInfo();
                        // Each entry gets a fresh CLIConfUserInfo filled from the native struct
                        // through UnmanagedPtr2ManagedStru.
                        userInfo.UnmanagedPtr2ManagedStru((IntPtr)pInfo);
                        memberList.Add(userInfo);
                    }
                }
            }
        }

        protected virtual unsafe void Dispose(bool bDisposing)
        {
            // Only the stored pointer is cleared and nothing is released through Module1.
            // Afterwards every method takes its null path, while Dispose(false) changes nothing.
            if (bDisposing)
            {
                m_pConferenceObject = null;
            }
        }

        public void Dispose()
        {
            // Runs the disposing path first, then tells the GC to skip finalization for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
