/*
 * Holds one clipboard item tagged with a format string chosen by the caller. GetData returns the
 * item only when it is asked for with that same format, and returns null otherwise. Storing an
 * item with the format "ModelsCut" also raises setDataEvent with the stored object.
 */
namespace ElviLio.SViewExtension
{
    public class Clipboard
    {
        private object curObject;

        public event ClipboardSetDataHandler setDataEvent;
        
        /// <summary>
        /// 获取数据格式 由调用程序来定义，如：UndoCLI CLIUnDoObjGroup
        /// </summary>
        private string strFormat = "";
        public Clipboard()
        {
            
        }
        public void Clear()
        {
            curObject = null;
            strFormat = "";
        }
        public void SetData(string strFormat, object curObject)
        {
            this.strFormat = strFormat;
            this.curObject = curObject;

            // Only a cut of models notifies listeners. Any other format is stored without raising
            // an event.
            if (strFormat == "ModelsCut")
            {
                if (setDataEvent != null)
                {
                    setDataEvent(curObject);
                }
            }
        }
        public object GetData(string strFormat)
        {
            if (this.strFormat == strFormat)
                return curObject;

            return null;
        }
    }
}
