using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace ElviLio.Frame
{
    /// <summary>
    /// The meeting's video column beside the view: the WPF host of the WinForms video tile
    /// (Conference/VideoControl) of the current user, whose panel handle the conferencing library
    /// draws the video into. The audio and video icons follow the user's switches.
    /// </summary>
    public class VideoUserControl : UserControl
    {
        private readonly Conference.VideoControl videoControl;

        public VideoUserControl(SViewFrame sViewFrame) : this(null, sViewFrame)
        {
        }

        public VideoUserControl(ToolConferenceControl toolConference, SViewFrame sViewFrame)
        {
            TeamWorkCLI.CTeamWorkCLIApi api = sViewFrame.GetMeetingUserManager().GetCTeamWorkCLIApi();
            int userID = api.GetOwerId();
            videoControl = new Conference.VideoControl(userID, 0, sViewFrame);
            videoControl.UserName = api.GetNameFormId(userID);
            WindowsFormsHost host = new WindowsFormsHost();
            host.Width = videoControl.Width;
            host.Height = videoControl.Height;
            host.Child = videoControl;
            Content = host;
        }

        public void RefreshAudioImg(bool bOpen)
        {
            videoControl.IsOpenedAudio = bOpen;
            videoControl.toolStripButton_Audio.Image = videoControl.imageList2.Images[bOpen ? 1 : 0];
        }

        public void RefreshVideoImg(bool bOpen)
        {
            videoControl.IsOpened = bOpen;
            videoControl.toolStripButton_Cam.Image = videoControl.imageList1.Images[bOpen ? 1 : 0];
        }
    }
}
