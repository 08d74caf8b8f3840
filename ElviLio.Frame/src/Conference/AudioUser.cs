/*
 * Forwards requests to open or close the local audio and video to the shared TeamWorkCLI API
 * object, which the constructor obtains once through GetInstance. Each open or close call goes
 * through only when GetNotifyCB returns a non-null object. Otherwise the call does nothing and
 * reports nothing, so callers get no sign that the request was skipped.
 */
using NAudio.Wave;
using System;

namespace ElviLio.Frame.Conference
{
    public class AudioUser
    {
        #region leader

        /**
        * \brief	Call the TeamWorkSDK host receives the video and audio data
        *               (Statement Host and access to all processing logic code IS_HOST (receiveRequestFromAccess)
        */
        TeamWorkCLI.CTeamWorkCLIApi TeamWorkCLIApi = null;

        /**
        * \brief	Audio transceiver's construct
        */
        public AudioUser()
        {
            TeamWorkCLIApi = TeamWorkCLI.CTeamWorkCLIApi.GetInstance();
        }
        #endregion

        public void OpenAudio()
        {
            // A null notify object turns the request into a silent no-op. The same guard repeats
            // in all four open and close methods.
            if (TeamWorkCLIApi.GetNotifyCB() != null)
            {
                TeamWorkCLIApi.OpenAudio();
            }
        }

        public void OpenVideo()
        {
            if (TeamWorkCLIApi.GetNotifyCB() != null)
            {
                TeamWorkCLIApi.OpenVideo();
            }
        }

        public void CloseVideo()
        {
            if (TeamWorkCLIApi.GetNotifyCB() != null)
            {
                TeamWorkCLIApi.CloseVideo();
            }
        }

        public void CloseAudio()
        {
            if (TeamWorkCLIApi.GetNotifyCB() != null)
            {
                TeamWorkCLIApi.CloseAudio();
            }
        }

        public void CreateAudioCB(Int32 iUserID, Int32 iChannelID)
        {
        }

        public void DestroyAudioCB(Int32 iUserID, Int32 iChannelID)
        {
        }
    }
}
