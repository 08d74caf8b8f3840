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
    }
}
