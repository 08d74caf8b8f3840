/*
 * Maps one host script command, held as a name and a JObject of parameters, to one call on a
 * viewer frame. DoCommand turns the name into a CommandType member, stores it in commandType and
 * switches on it. SetName must come first, since the name is read without a null check. Several
 * branches also index into paras, so SetParas must come first as well. Action-backed branches go
 * through DoAction, which hands the same paras to a fresh Action, so one parameter object has to
 * suit that action.
 */
using System;
using ElviLio.PluginBase;
using Newtonsoft.Json.Linq;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// One command of a host script (name plus JSON parameters) for a viewer frame, carried out
    /// through DoCommand. Commands whose work an action already does run that action with the same
    /// parameters; the others call the frame's tools.
    /// </summary>
    public class Command
    {
        public SViewFrame sviewFrame = null;

        public string name { get; set; }
        public JObject paras { get; set; }
        public CommandName.CommandType commandType { get; set; }

        public Command(SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        public string GetName()
        {
            return name;
        }

        public void SetParas(JObject paras)
        {
            this.paras = paras;
        }

        public JObject GetParas()
        {
            return paras;
        }

        /// <summary>
        /// The name is upper-cased and prefixed with "COMMADN_" (the enum's spelling; "Command"
        /// gives COMMAND_COMMAND). An unknown name throws, as an unknown action does.
        /// </summary>
        public void DoCommand()
        {
            // For example, "Clip" becomes "COMMADN_CLIP", and "command" in any letter case becomes
            // "COMMAND_COMMAND". ToUpper uses the current culture.
            string typeName = name.ToUpper() == "COMMAND" ? "COMMAND_COMMAND" : "COMMADN_" + name.ToUpper();
            commandType = (CommandName.CommandType)Enum.Parse(typeof(CommandName.CommandType), typeName);
            switch (commandType)
            {
                case CommandName.CommandType.COMMADN_RESTOREVIEW:
                    // RestoreView gets the script's parameters here, whereas RestoreViewAction
                    // sends it an empty object.
                    DoAction("RestoreView");
                    break;
                case CommandName.CommandType.COMMADN_VIEWCONFIGURE:
                    // The whole parameter object goes to the view settings as JSON text, with 0 as
                    // the first argument. A null paras throws here.
                    OcxHelper.SetViewParameters(sviewFrame, 0, paras.ToString());
                    break;
                case CommandName.CommandType.COMMADN_OPERATEMODEL:
                    // Both keys must be present: when a key is missing, the int cast throws.
                    OcxHelper.OpenMoveModelOperate(sviewFrame, (int)paras["OperateType"], (int)paras["Axis"]);
                    break;
                case CommandName.CommandType.COMMADN_SHOWMODELPROPERTY:
                    // Opens the property panel without reading paras, so this branch also works
                    // with a null parameter object.
                    OcxHelper.ShowPanel(sviewFrame, "PropertyPanel", true);
                    break;
                case CommandName.CommandType.COMMADN_CREATEANNOTATION:
                    DoAction("CreateAnnotation");
                    break;
                case CommandName.CommandType.COMMADN_EDITANNOTATION:
                    DoAction("EditAnnotationText");
                    break;
                case CommandName.CommandType.COMMADN_DELETEANNOTATION:
                    DoAction("RemoveAnnotation");
                    break;
                case CommandName.CommandType.COMMADN_EXITANNOTATION:
                    OcxHelper.CloseNoteCommand(sviewFrame);
                    break;
                case CommandName.CommandType.COMMADN_CREATEMODELVIEW:
                    // A new ModelViewCommand is made per command, so nothing carries over between
                    // the create, rename and delete branches.
                    new ModelViewCommand(sviewFrame).AddModelView();
                    break;
                case CommandName.CommandType.COMMADN_RENAMEMODELVIEW:
                    new ModelViewCommand(sviewFrame).RenameClick();
                    break;
                case CommandName.CommandType.COMMADN_DELETEMODELVIEW:
                    new ModelViewCommand(sviewFrame).DeleteModelViewClick();
                    break;
                case CommandName.CommandType.COMMADN_CLIP:
                    DoAction("Clip");
                    break;
                case CommandName.CommandType.COMMADN_EXPLODE:
                    DoAction("Explode");
                    break;
                case CommandName.CommandType.COMMADN_CREATEMEASURE:
                    DoAction("CreateMeasure");
                    break;
                case CommandName.CommandType.COMMADN_DELETEMEASURE:
                    // MeasureID is read as a string. When the key is absent, the cast gives null,
                    // and null goes on to RemoveMeasure.
                    OcxHelper.RemoveMeasure(0, (string)paras["MeasureID"], sviewFrame);
                    break;
                case CommandName.CommandType.COMMADN_EXITMEASURE:
                    OcxHelper.CloseMeasureCommand(sviewFrame);
                    break;
                case CommandName.CommandType.COMMADN_ANIMATION:
                    DoAction("PlayAnimation");
                    break;
                case CommandName.CommandType.COMMADN_WALKTHROUGH:
                    // The script's parameters then need "type", the key SetWalkThroughAction uses
                    // for this same action.
                    DoAction("SetWalkThrough");
                    break;
                case CommandName.CommandType.COMMADN_STARTROTATEVIEW:
                    DoAction("AutoRotate");
                    break;
                case CommandName.CommandType.COMMADN_SETTRAINMODEL:
                    DoAction("SetPerspectiveViewType");
                    break;
                case CommandName.CommandType.COMMADN_RANDOMCOLOR:
                    DoAction("RandomColor");
                    break;
                case CommandName.CommandType.COMMADN_SAVE:
                    DoAction("Save");
                    break;
                case CommandName.CommandType.COMMAND_COMMAND:
                    // A plug-in command registered in Command.xml, by its name.
                    PluginManager.GetInstance().ExecuteCmd((string)paras["Name"]);
                    break;
                // Enum members without a case of their own end here and do nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a new Action on each call and passes paras unchanged, so the action reads exactly
        /// the keys the script sent.
        /// </summary>
        private void DoAction(string actionName)
        {
            ElviLio.Frame.Actions.Action action = new ElviLio.Frame.Actions.Action(sviewFrame);
            action.SetName(actionName);
            action.SetParas(paras);
            action.Do();
        }
    }
}
