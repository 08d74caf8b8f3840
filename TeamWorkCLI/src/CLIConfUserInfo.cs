using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace TeamWorkCLI
{
    /// <summary>
    /// Plain data holder for one meeting participant; vecChannelID starts empty and the list
    /// reference never changes.
    /// </summary>
    public class CLIConfUserInfo
    {
        public string userName;
        public UInt32 userID;
        public UInt32 userRole;
        public CLIAudioState audioState;
        public readonly List<UInt32> vecChannelID = new List<UInt32>();

        /// <summary>
        /// Copies the native member record at pStru into the fields; vecChannelID is refilled.
        /// </summary>
        public unsafe void UnmanagedPtr2ManagedStru(IntPtr pStru)
        {
            TeamWork.ConfUserInfo* pInfo = (TeamWork.ConfUserInfo*)pStru.ToPointer();
            if (pInfo != null)
            {
                userName = CLIHelper.wstring2RefString(&pInfo->userName);
                userID = pInfo->userID;
                userRole = pInfo->userRole;
                audioState = (CLIAudioState)pInfo->audioState;
                vecChannelID.Clear();
                for (int i = 0; i < pInfo->nChannelCount; i++)
                {
                    vecChannelID.Add(pInfo->pChannelIDs[i]);
                }
            }
        }
    }

    /// <summary>
    /// Audio state of a meeting participant, as the library reports it.
    /// </summary>
    public enum CLIAudioState
    {
        AUDIO_CLOSED = TeamWork.AudioState.AUDIO_CLOSED,
        AUDIO_OPENED = TeamWork.AudioState.AUDIO_OPENED,
    }
}
