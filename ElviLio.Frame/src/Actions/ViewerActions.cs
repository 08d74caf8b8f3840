/*
 * Typed wrappers that each turn one property into the JSON parameter object of a named action and
 * hand it to RunAction from ActionsJson. ExecuteAction builds a new JObject on every call, so a
 * property changed between runs takes effect on the next run. The result is whatever RunAction
 * returns. When the parser sets nothing, properties keep their defaults: zero, false, null or
 * zero-filled arrays. Several classes run an action under a name other than their own, so the
 * string decides the work, not the class name.
 */
using Newtonsoft.Json.Linq;

namespace ElviLio.Frame.Actions
{
    // The viewer and walk-through actions of the typed parser (ActionsParser). Their work is that
    // of the action of the same kind in Action.cs: each runs it with its value as the parameter
    // that action reads.

    public class AutoRotateAction : ActionsJson
    {
        public int Speed { set; get; }

        public AutoRotateAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Sent under the key "speed" rather than "value". The command COMMADN_STARTROTATEVIEW
            // runs the same AutoRotate action, passing the script's parameters instead.
            return RunAction("AutoRotate", new JObject { { "speed", Speed } });
        }
    }

    public class CancelWalkThroughAction : ActionsJson
    {
        public CancelWalkThroughAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Passes an empty JObject rather than null, so a key lookup on it finds nothing
            // instead of failing.
            return RunAction("CancelWalkThrough", new JObject());
        }
    }

    public class FocusModelAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public FocusModelAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // A null PlcPath still adds the "plcPath" key, holding a JSON null.
            return RunAction("FocusModel", new JObject { { "plcPath", PlcPath } });
        }
    }

    public class GLESAction : ActionsJson
    {
        public float Value { set; get; }

        public GLESAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs the action named SetGLESVersion, with the float as a JSON number.
            return RunAction("SetGLESVersion", new JObject { { "value", Value } });
        }
    }

    public class RefreshAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public RefreshAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs RefreshWindow, with the placement path under the same key FocusModel uses.
            return RunAction("RefreshWindow", new JObject { { "plcPath", PlcPath } });
        }
    }

    public class RestoreViewAction : ActionsJson
    {
        public RestoreViewAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Sends empty parameters. The command COMMADN_RESTOREVIEW reaches the same action with
            // the script's parameters instead.
            return RunAction("RestoreView", new JObject());
        }
    }

    public class SetAutoSelectCenterAction : ActionsJson
    {
        public bool Value { set; get; }

        public SetAutoSelectCenterAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // The bool becomes JSON true or false under "value".
            return RunAction("SetAutoSelectCenter", new JObject { { "value", Value } });
        }
    }

    public class SetCameraFovAction : ActionsJson
    {
        public int Value { set; get; }

        public SetCameraFovAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // The field of view is an int here, so no fractional angle can pass through this
            // class.
            return RunAction("SetCameraFov", new JObject { { "value", Value } });
        }
    }

    public class SetDefaultOribitModeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetDefaultOribitModeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // The action it runs is spelled SetDefaultOrbitMode, unlike the class name.
            return RunAction("SetDefaultOrbitMode", new JObject { { "value", Value } });
        }
    }

    public class SetDrawModeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetDrawModeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetDrawMode with the mode code as an int.
            return RunAction("SetDrawMode", new JObject { { "value", Value } });
        }
    }

    public class SetFixedPointSpeedAction : ActionsJson
    {
        public int Value { set; get; }

        public SetFixedPointSpeedAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // The speed can only be a whole number in this class.
            return RunAction("SetFixedPointSpeed", new JObject { { "value", Value } });
        }
    }

    public class SetMultiSelectAction : ActionsJson
    {
        public bool Value { set; get; }

        public SetMultiSelectAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetMultiSelect with a JSON bool.
            return RunAction("SetMultiSelect", new JObject { { "value", Value } });
        }
    }

    public class SetOribitModeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetOribitModeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetOrbitMode, which is an action apart from the SetDefaultOrbitMode run by
            // SetDefaultOribitModeAction.
            return RunAction("SetOrbitMode", new JObject { { "value", Value } });
        }
    }

    public class SetPerspectiveViewTypeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetPerspectiveViewTypeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // The command COMMADN_SETTRAINMODEL runs the same action, passing the script's
            // parameters instead of this property.
            return RunAction("SetPerspectiveViewType", new JObject { { "value", Value } });
        }
    }

    public class SetPickShapeTypeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetPickShapeTypeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetPickShapeType with the filter code as an int.
            return RunAction("SetPickShapeType", new JObject { { "value", Value } });
        }
    }

    public class SetSelectedColorAction : ActionsJson
    {
        /// <summary>
        /// Holds four zeros unless replaced. An array of any other length set here is sent as it
        /// is.
        /// </summary>
        public float[] Value { set; get; } = new float[4];

        public SetSelectedColorAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs the action named SetSelectionColor, with the floats as a JSON array under
            // "value".
            return RunAction("SetSelectionColor", new JObject { { "value", new JArray(Value) } });
        }
    }

    public class SetSelectedTypeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetSelectedTypeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs the action named SetSelectionStyle, not one named after this class.
            return RunAction("SetSelectionStyle", new JObject { { "value", Value } });
        }
    }

    public class SetUpDirectionAction : ActionsJson
    {
        public int Value { set; get; }

        public SetUpDirectionAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetUpDirection with the direction code as an int.
            return RunAction("SetUpDirection", new JObject { { "value", Value } });
        }
    }

    public class SetUpwardAction : ActionsJson
    {
        public int Value { set; get; }

        public SetUpwardAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetUpward, which is an action apart from SetUpDirection.
            return RunAction("SetUpward", new JObject { { "value", Value } });
        }
    }

    public class SetViewPointAction : ActionsJson
    {
        /// <summary>
        /// Holds two zeros unless replaced.
        /// </summary>
        public float[] Point { set; get; } = new float[2];

        public SetViewPointAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Sent as a JSON array under "point" rather than "value".
            return RunAction("SetViewPoint", new JObject { { "point", new JArray(Point) } });
        }
    }

    public class SetWalkThroughAction : ActionsJson
    {
        public int Type { set; get; }

        public SetWalkThroughAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Sent under "type". The command COMMADN_WALKTHROUGH runs the same action with the
            // script's parameters.
            return RunAction("SetWalkThrough", new JObject { { "type", Type } });
        }
    }

    public class SetWalkThroughSpeedAction : ActionsJson
    {
        public int Value { set; get; }

        public SetWalkThroughSpeedAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetWalkThroughSpeed with a whole-number speed.
            return RunAction("SetWalkThroughSpeed", new JObject { { "value", Value } });
        }
    }

    public class ShowAxisAction : ActionsJson
    {
        public bool Value { set; get; }

        public ShowAxisAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetShowAxisState with a JSON bool.
            return RunAction("SetShowAxisState", new JObject { { "value", Value } });
        }
    }

    public class ShowAxisSymbolAction : ActionsJson
    {
        public bool Value { set; get; }

        public ShowAxisSymbolAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetShowAxisSymbolState, which is separate from the axis state above.
            return RunAction("SetShowAxisSymbolState", new JObject { { "value", Value } });
        }
    }

    public class ShowHotSpotAction : ActionsJson
    {
        public bool Value { set; get; }

        public ShowHotSpotAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
        }

        public override bool ExecuteAction()
        {
            // Runs SetShowHotSpotState with a JSON bool.
            return RunAction("SetShowHotSpotState", new JObject { { "value", Value } });
        }
    }
}
