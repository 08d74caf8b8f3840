/*
 * Plain holder for one conference participant: name, numeric id and role, TeamWorkCLI audio state,
 * and a list of channel ids.
 */
using System.Collections.Generic;
using TeamWorkCLI;
namespace ElviLio.Frame.Conference
{
    public class UserData
    {
        public string strName { get; set; }
        public uint userID { get; set; }
        public uint userRole { get; set; }
        public CLIAudioState audioState { get; set; }
        public List<uint> vecChannelID { get; set; }
        public UserData()
        {
        }
    }
}
