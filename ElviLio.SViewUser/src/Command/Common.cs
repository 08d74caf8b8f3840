using ElviLio.Base;
using Newtonsoft.Json;
using System.Windows;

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
