using System;

namespace ElviLio.Frame.Conference
{
    /// <summary>
    /// Plain data carrier for one chat message; only name, id, text and public flag are filled by
    /// the chat window.
    /// </summary>
    public class ChatInfo
    {
        /**
         * /brief	User Name
         */
        public String strUserName { get; set; }

        /**
         * /brief	User ID
         */
        public int userId { get; set; }

        /**
         * /brief	Chat Information
         */
        public String strMsg { get; set; }

        /**
         * /brief	Whether the message is public
         */
        public bool bPublic { get; set; }

        /**
         *  Input whether a control do permission information
         */
        public uint iRole { get; set; }

        /**
        *  Enable/Disable the current user video stream
        */
        public bool bOperate { get; set; }

        /**
         *  open/close forbidden
         */
        public bool bForbidden { get; set; } 
    }
}
