using ElviLio.SViewUser.UserWindow.CommonWindow;
using ElviLio.Base;
using ElviLio.Base.Command;
using ElviLio.Style;
using ElviLio.SViewUser.WCF;
using Newtonsoft.Json;
using System.Windows;
using HttpUtils = ElviLio.SViewUser.Utils.HttpUtils;

namespace ElviLio.SViewUser.Command
{
    public class Common
    {

        /// <summary>
        /// Same signature as the namespace-level PassResultHandler in ElviLio.SViewUser, but
        /// a separate nested type.
        /// </summary>
        public delegate void PassResultHandler(object sender, int result, bool isRememberStatePass, bool isAutomaticLogin);
        
  
    }
}
