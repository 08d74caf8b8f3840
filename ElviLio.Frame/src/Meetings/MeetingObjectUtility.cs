using ElviLio.Frame.Conference;

namespace ElviLio.Frame.Meetings.MeetingObjectUtility
{
    /// <summary>
    /// One meeting of the meeting list: the history row's fields (ConfRecordData) and, for a TIM
    /// group, the id of the user who owns it.
    /// </summary>
    public class MeetingData : ConfRecordData
    {
        public string strUserId
        {
            get; set;
        }
    }

    /// <summary>
    /// One member of the current meeting, as the conference layer reports it (Conference/UserData).
    /// </summary>
    public class MeetingUserData : UserData
    {
    }
}
