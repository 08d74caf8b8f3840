using System;

namespace TeamWorkCLI
{
    /// <summary>
    /// Owns a pointer to a native conference object obtained through the team-work API; every
    /// member does nothing or returns 0 when none was obtained.
    /// </summary>
    public class CCLIConferenceObject: IDisposable
    {
        private unsafe TeamWork.CConferenceObject* m_pConferenceObject;

        public unsafe CCLIConferenceObject()
        {
            TeamWork.CTeamWorkApi* pApi = Module1.CreateTeamWorkApi();
            if (pApi != null)
            {
                m_pConferenceObject = Module1.CreateConferenceObject(pApi);
            }
        }

        public unsafe void Init()
        {
            TeamWork.CTeamWorkApi* pApi = Module1.CreateTeamWorkApi();
            if (pApi != null)
            {
                // Init overwrites whatever pointer the constructor stored.
                m_pConferenceObject = Module1.CreateConferenceObject(pApi);
            }
        }

        public unsafe uint GetCurUserID()
        {
            int iResult = 0;
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                iResult = (int)Module1.GetConferenceCapacity(pConference);
            }
            // The int-to-uint cast keeps the bit pattern, so -1 becomes 4294967295. With no object
            // the result is 0.
            return (uint)iResult;
        }

        public unsafe void SetCurUserID(uint userID)
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                Module1.SetConferenceCapacity(pConference, userID);
            }
        }

        public unsafe void ClearMemberList()
        {
            TeamWork.CConferenceObject* pConference = m_pConferenceObject;
            if (pConference != null)
            {
                Module1.DestroyConferenceObject(pConference);
            }
        }
        
        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // Only the field is cleared, and afterwards every member acts as if no object
                // exists.
                m_pConferenceObject = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
