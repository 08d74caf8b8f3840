using System;
using System.Runtime.CompilerServices;

namespace TeamWorkCLI
{
    /// <summary>
    /// Plain data holder for meeting details; every field is unset until the caller fills it.
    /// </summary>
    public class CLIConfInfo
    {
        public string strConfId;
        public string strConfName;
        public string strConfPassword;
        public string strHostName;
        public string strCreatorName;
        public string strConfURL;
        public string strStartTime;
        public UInt32 dwRealStartTime;
        public CLIConfStatus eConfStatus;
        public UInt32 dwServiceType;
        public UInt32 dwConfType;
        public UInt32 dwDuration;
    }

    /// <summary>
    /// Status of a meeting in CLIConfInfo; no file reads or sets a value of it.
    /// </summary>
    public enum CLIConfStatus
    {
    }
}
