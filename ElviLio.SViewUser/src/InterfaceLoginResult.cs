/*
 * Shapes of parsed server replies: both carry a response flag and failure text; the login reply
 * adds two ids and a UserEnt, the other a UserAppInfo.
 */
using System;

namespace ElviLio.SViewUser
{
    public interface InterfaceLoginResult
    {
        String ResponseFlag { get; set; }

        String FailureMsg { get; set; }

        String onlineid { get; set; }

        String userid { get; set; }

        UserEnt UserInfo { get; set; }
    }


    public interface InterfaceUserInfoResult
    {
        String ResponseFlag { get; set; }

        String FailureMsg { get; set; }

        UserAppInfo UserInfo { get; set; }
    }
}
