/*
 * Turns WPF control actions into plugin commands. GetControlCommander wraps ExcuteCmd(ControlData)
 * in a DelegateCommand. Button, slider, text box and menu handlers all end in CmdExcuting or
 * CmdSliderExcuting, which pass the command name to the PluginManager singleton. Before each
 * dispatch the plugin manager is given the command manager of the frame's view control, so the
 * frame's viewControl must be set by the time a command runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ElviLio.Base;
namespace ElviLio
{
    using ControlDataLibrary;
    using ElviLio.PluginBase;
    using ElviLio.Frame.Utils;
    using System.Collections.Generic;

    internal class SViewCommandManager
    {
        /// <summary>
        /// Frame whose layout and view control every dispatch uses; it is set once in the
        /// constructor.
        /// </summary>
        private ElviLio.Frame.SViewFrame _frame;
        public SViewCommandManager(ElviLio.Frame.SViewFrame sviewFrame)
        {
            _frame = sviewFrame;
        }

        public ICommand GetControlCommander(string sCommand)
        {
            ICommand ret = null; ;

            // An empty name yields null, so nothing is bound. A null name fails this test and
            // still gets a command. The name is not stored: the command name is read from the
            // ControlData passed at execution time.
            if (sCommand == "") return ret;
            ret = new DelegateCommand<ControlData>(ExcuteCmd);
            return ret;
        }

        #region Button,Slider,View Command
        public void ExcuteCmd(ControlData data)
        {
            if (data == null) return;
            // "ShowOrHidePane" first toggles the pane through the frame and is then still sent to
            // the plugins like any other command.
            if (data.CommandName.Equals("ShowOrHidePane"))
            {
                _frame.SetLayoutPaneVisiblity(data);
            }
            CmdExcuting(data.CommandName);
        }
        public void ExecuteSliderCmd(ControlData data, double percent)
        {
            if (data == null) return;
            // The slider position is passed through as given, under the "Percent" key.
            CmdSliderExcuting(data.CommandName,percent);
        }
        #endregion

        #region Color
        public ICommand ExecuteColorCmd(ControlData data)
        {
            ICommand combackgoundCommand = new DelegateCommand<Brush>(ExcuteCmd);
            return combackgoundCommand;
        }
        public void ExcuteCmd(Brush data)
        {
            if (data.Equals(""))
            {
            }
        }
        #endregion

        #region TextBox, Numberic Command
        public void ChangeValueCmd(ControlData data)
        {
            if (data == null) return;
            CmdExcuting(data.CommandName);
        }
        #endregion
        #region ExcuteCmd Of Commond 
        /// <summary>
        /// for some menu
        /// </summary>
        private ICommand SetMenuCommand()
        {
            ICommand combackgoundCommand = new DelegateCommand<string>(ExcuteCmd);
            return combackgoundCommand;
        }
        public void ExcuteCmd(string data)
        {
            // An empty menu command string is ignored.
            if (data.Equals("")) return;
            CmdExcuting(data);
        }
        #endregion

        #region Command Servicers Of App

        void CmdExcuting(string cmdName)
        {
            PluginManager pm = PluginManager.GetInstance();
            // The command manager is reassigned on every call, so the plugin manager always acts
            // on the frame's current view control.
            pm.sCommandManager = _frame.viewControl.GetCommandManager();
            pm.ExecuteCmd(cmdName);
        }
        public void CmdSliderExcuting(string cmdName,double fPercent)
        {
            PluginManager pm = PluginManager.GetInstance();
            pm.sCommandManager = _frame.viewControl.GetCommandManager();
            // The dictionary has a single entry. For example, a slider call with 0.5 sends
            // {"Percent": 0.5} along with the command name.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Percent",fPercent);
            pm.ExecuteCmd(cmdName,param);
        }
        #endregion
    }


}
