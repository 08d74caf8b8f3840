/*
 * Clears one kind of view content, chosen by ClearType before execution: 1 clears clip planes, 2
 * clears annotations and 3 clears measurements on the enclosing SViewFrame's view control. The
 * frame is found by walking up from the manager's view control, and the command closes itself
 * afterwards in every case.
 */
using ElviLio.PluginBase;
using ElviLio.Base;
using ElviLio.Frame;
using ElviLio.Frame.UI;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Microsoft.Win32;



namespace ElviLio.Frame.Command
{
    class ClearCommand : SAsyncCommand
    {
        #region Fields
        private SViewControl _sviewControl = null;
        /// <summary>
        /// Defaults to -1, which matches no branch, so executing without setting ClearType only
        /// closes the command.
        /// </summary>
        private int _clearObjectType = -1;
        public PropertyInfo propertyInfo = null;
        private SViewFrame sviewFrame = null;
        #endregion

        public int ClearType
        {
            get { return _clearObjectType; }
            set { _clearObjectType = value;}
        }

        protected override void OnAsyncExecute(string[] arg0)
        {

        }


        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();

            FrameworkElement obj = _sviewControl.Parent as FrameworkElement;
            for (; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            if (sviewFrame != null)
            {
                // Example: ClearType 2 fails the first test and calls ClearAnnotation; any value
                // outside 1 to 3 clears nothing.
                if(_clearObjectType == 1)
                {
                    sviewFrame.viewControl.ClearClipPlane();
                }
                else if (_clearObjectType == 2)
                {
                    sviewFrame.viewControl.AnnotationManager.ClearAnnotation();
                }
                else if (_clearObjectType == 3)
                {
                    sviewFrame.viewControl.GetMeasureManager().ClearMeasure();
                }
               
            }

            this.Close();
        }

       
    }
}
