using System;

namespace TeamWorkCLI
{
    /// <summary>
    /// Called with the result of creating or joining a conference; 0 is success.
    /// </summary>
    public delegate void CLIJoinConferenceCB(int nResult, IntPtr userData);
    /// <summary>
    /// Called when the current user has left the conference.
    /// </summary>
    public delegate void CLILeaveConferenceCB(int nResult, IntPtr userData);
    /// <summary>
    /// Called when the conference the user is in has been closed.
    /// </summary>
    public delegate void CLICloseConferenceCB(int nResult, IntPtr userData);
    /// <summary>
    /// Called once per open conference after CTeamWorkCLIApi.GetConfList; the strings are wide
    /// strings valid only during the call.
    /// </summary>
    public delegate void CLIGetEachConferenceCB(IntPtr confID, IntPtr confName, IntPtr confPwd, IntPtr host, int confType, IntPtr startTime);
    /// <summary>
    /// Called with the id (a wide string) of a conference that was closed.
    /// </summary>
    public delegate void CLIRemoveClosedConfCB(IntPtr confID);
    /// <summary>
    /// Called with each received macro when the macro manager executes them; pMacro is valid only
    /// during the call, so CLICMacroFactory.CreateByCMacro copies it.
    /// </summary>
    public delegate void CLIReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData);
    /// <summary>
    /// Called with the description ("user:description", a wide string) of an executed macro.
    /// </summary>
    public delegate void CLIShowOperationDescCB(IntPtr des, IntPtr userData);
    /// <summary>
    /// Called with the member (read with CLIConfUserInfo.UnmanagedPtr2ManagedStru) who joined.
    /// </summary>
    public delegate void CLIAddUserCB(IntPtr confUserInfo, IntPtr userData);
    /// <summary>
    /// Called with the member who left.
    /// </summary>
    public delegate void CLIRemoveUserCB(IntPtr confUserInfo, IntPtr userData);
    /// <summary>
    /// Called with a member whose role changed.
    /// </summary>
    public delegate void CLIModifyUserCB(IntPtr confUserInfo, IntPtr userData);
    /// <summary>
    /// Called with a chat message: chatMsgInfo points at the address of the message record, read
    /// with CLIReceiveChatMsgInfo.UnmanagedPtr2ManagedStru.
    /// </summary>
    public delegate void CLIReceiveChatMsgCB(IntPtr chatMsgInfo, IntPtr userData);
    /// <summary>
    /// Asked for the MD5 of the file at filePath (a wide string); returns a wide string allocated
    /// with Marshal.StringToHGlobalUni, which the library frees.
    /// </summary>
    public delegate IntPtr CLIGetFileMD5CB(IntPtr filePath);
}
