using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    /// <summary>
    /// The frame's members the meeting windows call: the meeting tool bar it holds and the meeting
    /// service's address.
    /// </summary>
    public partial class SViewFrame
    {
        public void AddToolConference(ToolConferenceControl control)
        {
            toolConference = control;
        }

        public ToolConferenceControl GetConferenceControl()
        {
            return toolConference;
        }

        /// <summary>
        /// The meeting service's address, ending with "/" (the callers append "meeting/...").
        /// </summary>
        public string GetServiceUrl()
        {
            return UserUtility.GetServicePath();
        }
    }
}
