/*
 * Two namespace-level callback types: one passes an int result with two flags, the other a single
 * flag.
 */
using System;
using ElviLio.SViewUser.Utils;

namespace ElviLio.SViewUser
{
    public delegate void PassResultHandler(object sender, int result, bool isRememberStatePass, bool isAutomaticLogin);
    public delegate void PassResultHandlerUser(object sender, Boolean isChangeUser);
}
