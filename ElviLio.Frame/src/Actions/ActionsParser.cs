/*
 * Turns a JSON command document into a list of action objects that all share one SViewFrame.
 * ParseAction walks the top-level "Actions" array and hands each entry's "Action" object to
 * ActionFromJson. ActionFromJson matches the "Name" string against fixed groups of names and
 * passes the "Paras" object to that group's dispatcher, which picks a per-name builder that
 * creates the action with the shared frame and copies the optional parameters it knows. After the
 * builder returns, ActionFromJson writes the optional ViewID and Version onto the result. A
 * failure inside ActionFromJson or below it drops only that entry, while a failure in
 * ParseAction's own parsing or loop drops the whole list.
 */
using System;
using ElviLio.Frame.Actions;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// Each instance holds exactly one frame and one JSON string from its constructor, and neither
    /// can be changed afterwards. All work happens when ParseAction is called. Every builder method
    /// is private and is reached only through ParseAction and ActionFromJson, so the frame check at
    /// the top of ParseAction covers every action this class creates.
    /// </summary>
    public class ActionsParser
    {
        /// <summary>
        /// Passed to the constructor of every action built here. ParseAction returns null when it
        /// is missing, so no action ever receives a null frame from this class.
        /// </summary>
        SViewFrame sviewFrame = null;
        /// <summary>
        /// The raw text is stored unparsed. Each call to ParseAction parses it again and builds new
        /// action objects, so two calls return two independent lists whose actions do not share
        /// state with each other.
        /// </summary>
        string _jsonStr = null;
        /// <summary>
        /// Only stores its arguments and does no validation or parsing. A null or malformed string
        /// is therefore not reported here but later, when ParseAction returns null.
        /// </summary>
        public ActionsParser(SViewFrame sviewFrame, string jsonStr)
        {
            this.sviewFrame = sviewFrame;
            _jsonStr = jsonStr;
        }
        /// <summary>
        /// Returns null on failure and otherwise an ArrayList whose elements are ActionsJson
        /// instances, in the order of the input array. An empty list is a real result: the document
        /// parsed and "Actions" was an array, but no entry produced an action. For example,
        /// {"Actions":[{"Action":{"Name":"SetShowFPSState","Paras":{"value":true},"ViewID":2}}]}
        /// yields one ShowFPSAction with Value true and ViewID 2, while {"Actions":[]} yields an
        /// empty list rather than null.
        /// </summary>
        public ArrayList ParseAction()
        {
            // Checked before any parsing, so a parser built without a frame returns null even when
            // its JSON is valid.
            if (sviewFrame == null)
                return null;
            // This try covers the parse and the loop's own casts. A null or malformed string, a
            // root that is not a JSON object, an "Actions" value that is not an array, or an array
            // element that is not an object all throw here. Any of these makes the whole result
            // null, so one bad array element costs every action in the document.
            try
            {
                // The list is created before parsing but is returned only when the loop finishes.
                // Any exception discards whatever entries had already been added.
                ArrayList actionList = new ArrayList();
                JObject outerJobj = JObject.Parse(_jsonStr);
                if (outerJobj == null)
                    return null;
                // A missing key gives the same null as a failure, so callers cannot tell "no
                // Actions key" from "bad JSON". A key whose value is JSON null is not C# null
                // here. It passes this check, fails at the JArray cast on the next line, and ends
                // with the same null through the catch.
                if (outerJobj["Actions"] == null)
                {
                    return null;
                }
                JArray jObjArr = (JArray)outerJobj["Actions"];
                // The foreach casts every element to JObject. A number or string inside the array
                // throws InvalidCastException, which aborts the whole parse rather than skipping
                // that element.
                foreach (JObject obj in jObjArr)
                {
                    // When the "Action" key is missing, actionObj is null and ActionFromJson
                    // returns null at once, so the entry is skipped. When the key holds a value
                    // that is not an object, this cast throws and aborts the whole parse instead.
                    JObject actionObj = (JObject)obj["Action"];
                    ActionsJson action = ActionFromJson(actionObj);
                    // Entries that fail or carry an unknown name are dropped silently. The result
                    // can therefore be shorter than the input array, and a list index does not
                    // point back to a position in the JSON.
                    if (action != null)
                        actionList.Add(action);
                }
                return actionList;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds one action from an object shaped like {"Name":..., "Paras":{...}, "ViewID":...,
        /// "Version":...}. Choosing the builder takes two steps: the name selects a group, then
        /// that group's dispatcher compares the same name again to select the builder. Returns null
        /// for a null input, missing keys, an unknown name or any exception, and never throws to
        /// its caller.
        /// </summary>
        ActionsJson ActionFromJson(JObject actionJson)
        {
            if (actionJson == null)
                return null;

            ActionsJson action = null;
            try
            {
                // Both keys are required even for actions that read no parameters, so a
                // StopAnimation or Refresh entry still needs "Paras": {}. Because "Paras" is only
                // checked for presence here, its type is first tested by the JObject casts in the
                // branches below.
                if (actionJson["Name"] == null || actionJson["Paras"] == null)
                    return null;
                // The chain below compares with ==, which is ordinal and case-sensitive.
                // "playAnimation" matches no group, action stays null, and the entry is dropped
                // without any error.
                string strAction = (string)actionJson["Name"];

                //动画类 
                //PlayAnimation,PauseAnimation,StopAnimation,ContinueAnimation,ActiveAnimation,SetAnimationSpeed,
                //SetAnimationUseCamera,SetAnimationSinglePlay,SetAnimationLoop,SetAnimationTick
                //批注类
                //CreateAnnotation, RemoveAnnotation, EditAnnotation            
                //模型视点类            
                //CreateModelView, RemoveModelView, ShowModelView
                //测量类            
                //CreateMeasure
                //剖切类
                //Clip,MultiClip,CancelClip
                //爆炸类
                //Explode,CancelExplosion
                //漫游类
                //SetWalkThrough,SetWalkThroughSpeed,SetSurroundSpeed,SetFixedPointSpeed,SetUpDirection
                //SetCameraFov,SetViewPoint,CancelWalkThrough
                //保存类
                //Save
                //视图操作类
                //SetPerspectiveViewType,SetOribitMode,RestoreView,Refresh,FocusModel,AutoRotate
                //SetDrawMode,SetPickShapeType,SetMultiSelect,SetAutoSelectCenter
                //系统设置控制类
                //SetKeepRotateState,SetShowFPSState,SetMergeFaceState,SetHighPerformanceMode,SetLOD
                //SetCullerStyle,SetCullerSize,SetMeasureUnit,SetShowPMIState,SetGLESVersion,SetShowAxisState
                //SetShowAxisSymbolState,SetShowHotSpotState,SetUpward,SetDefaultOribitMode,SetSelectedType
                //模型设置控制类
                //GetModel,PickShape,SelectShape,SelectShapes,
                //SetModelName,SetModelParent,SetModelWorldPosition,SetModelVisible,SetModelColor,ResetModelColor
                //SetModelSelected,SetModelAlpha,ResetModelAlpha,RandomColor
                //背景控制类
                //GetBackgroundType,SetBackgroundColor,SetBackgroundImage,SetBackgroundWaterMarkText,SetBackgroundWaterMarkImage

                if ((strAction == "PlayAnimation" || strAction == "PauseAnimation" ||
                    strAction == "StopAnimation" || strAction == "ContinueAnimation" ||
                    strAction == "ActiveAnimation" || strAction == "SetAnimationSpeed" ||
                    strAction == "SetAnimationUseCamera" || strAction == "SetAnimationSinglePlay" ||
                    strAction == "SetAnimationLoop" || strAction == "SetAnimationTick"))
                {
                    // Each branch passes the full name on so the group dispatcher can choose among
                    // its own builders. The (JObject) cast throws when "Paras" is not an object,
                    // including an explicit JSON null, and the catch at the end of this method
                    // turns that into a dropped entry.
                    action = AnimationActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "CreateAnnotation" || strAction == "RemoveAnnotation" || strAction == "EditAnnotation"))
                {
                    action = AnnoationActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "CreateModelView" || strAction == "RemoveModelView" || strAction == "ShowModelView"))
                {
                    action = ModelViewActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if (strAction == "CreateMeasure")
                {
                    // CreateMeasure is the only name in its group, but it still goes through a
                    // dispatcher, which keeps every group on the same two-step path.
                    action = MeasureActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "Clip" || strAction == "MultiClip" || strAction == "CancelClip"))
                {
                    action = ClipActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "Explode" || strAction == "CancelExplosion"))
                {
                    action = ExplodeActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "SetWalkThrough" || strAction == "SetWalkThroughSpeed" ||
                    strAction == "SetSurroundSpeed" || strAction == "SetFixedPointSpeed" ||
                    strAction == "SetUpDirection" || strAction == "SetCameraFov" ||
                    strAction == "SetViewPoint" || strAction == "CancelWalkThrough"))
                {
                    action = WalkThroughActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "Save"))
                {
                    // Save, like CreateMeasure, is a group with a single name that is routed
                    // through its own dispatcher.
                    action = SaveActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "SetPerspectiveViewType" || strAction == "SetOribitMode" ||
                    strAction == "RestoreView" || strAction == "Refresh" ||
                    strAction == "FocusModel" || strAction == "AutoRotate" ||
                    strAction == "SetDrawMode" || strAction == "SetPickShapeType" ||
                    strAction == "SetMultiSelect" || strAction == "SetAutoSelectCenter"))
                {
                    action = ViewerActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "SetKeepRotateState" || strAction == "SetShowFPSState" ||
                    strAction == "SetMergeFaceState" || strAction == "SetHighPerformanceMode" ||
                    strAction == "SetLOD" || strAction == "SetCullerStyle" ||
                    strAction == "SetCullerSize" || strAction == "SetMeasureUnit" ||
                    strAction == "SetShowPMIState" || strAction == "SetGLESVersion" ||
                    strAction == "SetShowAxisState" || strAction == "SetShowAxisSymbolState" ||
                    strAction == "SetShowHotSpotState" || strAction == "SetUpward" ||
                    strAction == "SetDefaultOribitMode" || strAction == "SetSelectedType" ||
                    strAction == "SetSelectedColor"))
                {
                    // Besides the names in the comment list above, this group also accepts
                    // SetSelectedColor, whose builder reads a four-element array.
                    action = SysConfigureActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "PickShape" || strAction == "SelectShape" ||
                    strAction == "SelectShapes" || strAction == "GetModel" ||
                    strAction == "SetModelName" || strAction == "SetModelParent" ||
                    strAction == "SetModelWorldPosition" || strAction == "SetModelVisible" ||
                    strAction == "SetModelColor" || strAction == "ResetModelColor" ||
                    strAction == "SetModelSelected" || strAction == "SetModelAlpha" ||
                    strAction == "ResetModelAlpha" || strAction == "RandomColor"))
                {
                    // The JSON model names lead to builders named after shapes. For example,
                    // GetModel builds a GetShapeAction, and SetModelVisible builds a
                    // SetShapeVisibleAction.
                    action = ModelActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                else if ((strAction == "SetBackgroundType" || strAction == "GetBackgroundType" ||
                    strAction == "SetBackgroundColor" || strAction == "SetBackgroundImage" ||
                    strAction == "SetBackgroundSkyBox" || strAction == "SetBackgroundWaterMarkImage" ||
                    strAction == "SetBackgroundWaterMarkText"))
                {
                    // Besides the names in the comment list above, this group also accepts
                    // SetBackgroundType and SetBackgroundSkyBox.
                    action = BackGroundActionFromJson(strAction, (JObject)actionJson["Paras"]);
                }
                // Action is null here when no group matched or when a builder returned null.
                // Returning early keeps ViewID and Version from being written onto a null
                // reference.
                if (action == null)
                    return action;
                // ViewID and Version are set on the ActionsJson base type, so every action kind
                // receives them the same way and only when the key is present. Otherwise the
                // action keeps whatever value its class starts with. A conversion failure throws
                // into the catch below, so a bad ViewID also discards the action that was already
                // built.
                if (actionJson["ViewID"] != null)
                    action.ViewID = (int)actionJson["ViewID"];
                if (actionJson["Version"] != null)
                    action.Version = (string)actionJson["Version"];
            }
            catch (Exception)
            {
                // Every failure in the builder chain ends here, including a short array index, a
                // failed token conversion or a wrong cast. One malformed entry therefore costs
                // only that entry and never the rest of the list in ParseAction.
                return null;
            }
            return action;
        }
        //Model View
        ActionsJson ModelViewActionFromJson(string strActionName, JObject parObj)
        {
            // Group dispatcher for the model-view names. Like every group dispatcher in this
            // class, it returns null for null parameters, then picks a builder by exact name. A
            // name it does not list leaves null, which ActionFromJson treats as a dropped entry.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "CreateModelView")
            {
                action = CreateModelViewActionFromJson(parObj);
            }
            else if (strActionName == "RemoveModelView")
            {
                action = RemoveModelViewActionFromJson(parObj);
            }
            else if (strActionName == "ShowModelView")
            {
                action = ShowModelViewActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Builds a CreateModelViewAction that holds one ActionModelView. The "name" and "state"
        /// keys go onto the view object and "undo" goes onto the action itself. Any key that is
        /// absent leaves the starting value of the matching class.
        /// </summary>
        ActionsJson CreateModelViewActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActionModelView modelview = new ActionModelView();
            CreateModelViewAction action = new CreateModelViewAction(sviewFrame); ;
            if (parObj["name"] != null)
                modelview.Name = (string)parObj["name"];
            if (parObj["state"] != null)
                modelview.Status = (int)parObj["state"];
            if (parObj["undo"] != null)
                action.Undo = (bool)parObj["undo"];
            // The view is added only after all of its fields are set, and it is the only view this
            // builder adds to the action.
            action.AddModelView(modelview);

            return action;
        }
        /// <summary>
        /// Reads only "id" and "undo". Without "id", the action keeps the ID it starts with,
        /// because no value is required here.
        /// </summary>
        ActionsJson RemoveModelViewActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            RemoveModelViewAction action = new RemoveModelViewAction(sviewFrame);
            if (parObj["id"] != null)
                action.ID = (int)parObj["id"];
            if (parObj["undo"] != null)
                action.Undo = (bool)parObj["undo"];

            return action;
        }
        /// <summary>
        /// Reads nothing from its parameters. Any object in "Paras" works, even an empty one, but
        /// ActionFromJson still requires that the key exists.
        /// </summary>
        ActionsJson ShowModelViewActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ShowModelViewAction action = new ShowModelViewAction(sviewFrame); ;

            return action;
        }
        //CreateAnnotation, RemoveAnnotation, EditAnnotation
        ActionsJson AnnoationActionFromJson(string strActionName, JObject parObj)
        {
            // Group dispatcher for annotations. It maps each of the three names to its builder,
            // and any other name returns null.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "CreateAnnotation")
            {
                action = CreateAnnotationActionFromJson(parObj);
            }
            else if (strActionName == "RemoveAnnotation")
            {
                action = RemoveAnnotationActionFromJson(parObj);
            }
            else if (strActionName == "EditAnnotation")
            {
                action = EditAnnotationActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Fills one ActionAnnotation from optional keys and then attaches it to a new
        /// CreateAnnotationAction. "undo" is the only key stored on the action rather than on the
        /// annotation. Booleans such as "leaderLine" and "fixed" are read only when present.
        /// </summary>
        ActionsJson CreateAnnotationActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActionAnnotation annotation = new ActionAnnotation();
            CreateAnnotationAction action = new CreateAnnotationAction(sviewFrame);
            if (parObj["type"] != null)
                annotation.Type = (int)parObj["type"];
            if (parObj["text"] != null)
                annotation.Text = (string)parObj["text"];
            if (parObj["leaderLine"] != null)
                annotation.LeaderLine = (bool)parObj["leaderLine"];
            if (parObj["envelope"] != null)
                annotation.Envelope = (bool)parObj["envelope"];
            if (parObj["stub"] != null)
                annotation.Stub = (bool)parObj["stub"];
            if (parObj["fixed"] != null)
                annotation.Fixed = (bool)parObj["fixed"];
            if (parObj["frameColor"] != null)
            {
                // Copies exactly the first three elements, by index, into the existing FrameColor.
                // A shorter array throws, and ActionFromJson drops the entry. Extra elements are
                // ignored, so [1, 0, 0, 0.5] sets only 1, 0 and 0.
                JArray jarr = (JArray)parObj["frameColor"];
                annotation.FrameColor[0] = (float)jarr[0];
                annotation.FrameColor[1] = (float)jarr[1];
                annotation.FrameColor[2] = (float)jarr[2];
            }
            if (parObj["fillColor"] != null)
            {
                // Fill color follows the same three-element rule as the frame color: a shorter
                // array drops the whole entry, and a longer one is truncated.
                JArray jarr = (JArray)parObj["fillColor"];
                annotation.FillColor[0] = (float)jarr[0];
                annotation.FillColor[1] = (float)jarr[1];
                annotation.FillColor[2] = (float)jarr[2];
            }
            if (parObj["annotationPos"] != null)
            {
                // The annotation position takes three coordinates in order. An element that cannot
                // convert to float throws and drops the entry.
                JArray jarr = (JArray)parObj["annotationPos"];
                annotation.AnnotationPos[0] = (float)jarr[0];
                annotation.AnnotationPos[1] = (float)jarr[1];
                annotation.AnnotationPos[2] = (float)jarr[2];
            }
            if (parObj["centerPos"] != null)
            {
                // The center position also takes three coordinates by index, with the same failure
                // and truncation rules as the colors above.
                JArray jarr = (JArray)parObj["centerPos"];
                annotation.CenterPos[0] = (float)jarr[0];
                annotation.CenterPos[1] = (float)jarr[1];
                annotation.CenterPos[2] = (float)jarr[2];
            }
            if (parObj["broadPos"] != null)
            {
                // broadPos takes only two elements, unlike the three-element positions above. For
                // example, [120, 40] sets BroadPos[0] to 120 and BroadPos[1] to 40, and any third
                // value is ignored.
                JArray jarr = (JArray)parObj["broadPos"];
                annotation.BroadPos[0] = (float)jarr[0];
                annotation.BroadPos[1] = (float)jarr[1];
            }
            if (parObj["undo"] != null)
                action.Undo = (bool)parObj["undo"];

            // The annotation is added last, after every field, including its arrays, has been
            // written.
            action.AddAnnotation(annotation);
            return action;
        }
        ActionsJson RemoveAnnotationActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Only "id" and "undo" are read. Both are optional, so an empty "Paras" still produces
            // an action with its starting ID.
            RemoveAnnotationAction action = new RemoveAnnotationAction(sviewFrame);
            if (parObj["id"] != null)
                action.ID = (int)parObj["id"];
            if (parObj["undo"] != null)
                action.Undo = (bool)parObj["undo"];

            return action;
        }
        ActionsJson EditAnnotationActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Unlike CreateAnnotation, there is no ActionAnnotation helper here. The id, text,
            // colors and undo flag are written straight onto the EditAnnotationAction.
            EditAnnotationAction action = new EditAnnotationAction(sviewFrame);
            if (parObj["id"] != null)
                action.ID = (int)parObj["id"];
            if (parObj["text"] != null)
                action.Text = (string)parObj["text"];
            if (parObj["frameColor"] != null)
            {
                // Same three-element copy as the create path, but into the action's own
                // FrameColor. Fewer than three elements drops the entry.
                JArray jarr = (JArray)parObj["frameColor"];
                action.FrameColor[0] = (float)jarr[0];
                action.FrameColor[1] = (float)jarr[1];
                action.FrameColor[2] = (float)jarr[2];
            }
            if (parObj["fillColor"] != null)
            {
                JArray jarr = (JArray)parObj["fillColor"];
                action.FillColor[0] = (float)jarr[0];
                action.FillColor[1] = (float)jarr[1];
                action.FillColor[2] = (float)jarr[2];
            }
            if (parObj["undo"] != null)
                action.Undo = (bool)parObj["undo"];

            return action;
        }
        //PlayAnimation,PauseAnimation,StopAnimation,ContinueAnimation,ActiveAnimation,SetAnimationSpeed,
        //SetAnimationUseCamera,SetAnimationSinglePlay,SetAnimationLoop,SetAnimationTick
        ActionsJson AnimationActionFromJson(string strActionName, JObject parObj)
        {
            // Group dispatcher for the animation names. Each name has its own builder, and names
            // outside the ten listed return null.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "PlayAnimation")
            {
                action = PlayActionFromJson(parObj);
            }
            else if (strActionName == "PauseAnimation")
            {
                action = PauseActionFromJson(parObj);
            }
            else if (strActionName == "StopAnimation")
            {
                action = StopActionFromJson(parObj);
            }
            else if (strActionName == "ContinueAnimation")
            {
                action = ContinueActionFromJson(parObj);
            }
            else if (strActionName == "ActiveAnimation")
            {
                action = ActiveAnimationActionFromJson(parObj);
            }
            else if (strActionName == "SetAnimationSpeed")
            {
                action = SetAnimationSpeedActionFromJson(parObj);
            }
            else if (strActionName == "SetAnimationUseCamera")
            {
                action = SetAnimationUseCameraActionFromJson(parObj);
            }
            else if (strActionName == "SetAnimationSinglePlay")
            {
                action = SetAnimationSinglePlayActionFromJson(parObj);
            }
            else if (strActionName == "SetAnimationLoop")
            {
                action = SetAnimationLoopActionFromJson(parObj);
            }
            else if (strActionName == "SetAnimationTick")
            {
                action = SetAnimationTickActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Reads "stepID" and "processID" as integers. Each is optional and is set independently of
        /// the other.
        /// </summary>
        ActionsJson ActiveAnimationActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActiveAnimationAction action = new ActiveAnimationAction(sviewFrame);
            if (parObj["stepID"] != null)
                action.StepID = (int)parObj["stepID"];
            if (parObj["processID"] != null)
                action.ProcessID = (int)parObj["processID"];

            return action;
        }
        /// <summary>
        /// Reads "value" as an int, unlike SetAnimationTick, which reads its value as a float.
        /// </summary>
        ActionsJson SetAnimationSpeedActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAnimationSpeedAction action = new SetAnimationSpeedAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        /// <summary>
        /// Reads "value" as a boolean. The SinglePlay and Loop builders below follow the same
        /// pattern, each with its own action class.
        /// </summary>
        ActionsJson SetAnimationUseCameraActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAnimationUseCameraAction action = new SetAnimationUseCameraAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetAnimationSinglePlayActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAnimationSinglePlayAction action = new SetAnimationSinglePlayAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetAnimationLoopActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAnimationLoopAction action = new SetAnimationLoopAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetAnimationTickActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAnimationTickAction action = new SetAnimationTickAction(sviewFrame);
            // The tick is the only animation value read as float, so a value such as 2.5 keeps its
            // fraction here.
            if (parObj["value"] != null)
                action.Value = (float)parObj["value"];

            return action;
        }
        /// <summary>
        /// Continue, Stop and Pause read no parameters. Each only wraps the frame in a new action,
        /// as long as "Paras" was an object.
        /// </summary>
        ActionsJson ContinueActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ContinueAction action = new ContinueAction(sviewFrame);

            return action;
        }
        ActionsJson StopActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            StopAction action = new StopAction(sviewFrame);

            return action;
        }
        ActionsJson PauseActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            PauseAction action = new PauseAction(sviewFrame);

            return action;
        }
        ActionsJson PlayActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // "type" is the only parameter read for playing, and it is read as an int.
            PlayAction action = new PlayAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            return action;
        }
        //CreateMeasure
        ActionsJson MeasureActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the measure group. Its only name is CreateMeasure, and anything else
            // returns null.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "CreateMeasure")
            {
                action = CreateMeasureActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// "type" is stored on the MeasureAction, while the points are stored on the single
        /// ActionMeasure that is added at the end. The measure object is added even when none of
        /// its keys are present.
        /// </summary>
        ActionsJson CreateMeasureActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActionMeasure actionmeasure = new ActionMeasure();
            MeasureAction action = new MeasureAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            if (parObj["startPoint"] != null)
            {
                // Each point takes two components by index. For example, [5, 7] sets StartPoint[0]
                // to 5 and StartPoint[1] to 7. A one-element array throws and drops the entry.
                JArray jarr = (JArray)parObj["startPoint"];
                actionmeasure.StartPoint[0] = (float)jarr[0];
                actionmeasure.StartPoint[1] = (float)jarr[1];
            }
            if (parObj["endPoint"] != null)
            {
                JArray jarr = (JArray)parObj["endPoint"];
                actionmeasure.EndPoint[0] = (float)jarr[0];
                actionmeasure.EndPoint[1] = (float)jarr[1];
            }
            // The screen position follows the same two-component rule as the start and end points.
            if (parObj["screenPos"] != null)
            {
                JArray jarr = (JArray)parObj["screenPos"];
                actionmeasure.ScreenPos[0] = (float)jarr[0];
                actionmeasure.ScreenPos[1] = (float)jarr[1];
            }
            action.AddMeasure(actionmeasure);
            return action;
        }
        //Clip,MultiClip,CancelClip
        ActionsJson ClipActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the clip group. Clip and MultiClip lead to different action classes,
            // and CancelClip reads no parameters.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "Clip")
            {
                action = CreateClipActionFromJson(parObj);
            }
            else if (strActionName == "MultiClip")
            {
                action = CreateMultiClipActionFromJson(parObj);
            }
            else if (strActionName == "CancelClip")
            {
                action = CancelClipActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Builds a ClipAction with one ActionClip. "direction" is read as a string and "position"
        /// as a float, while the two show flags are optional booleans.
        /// </summary>
        ActionsJson CreateClipActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActionClip actionclip = new ActionClip();
            ClipAction action = new ClipAction(sviewFrame);
            if (parObj["direction"] != null)
                actionclip.Direction = (string)parObj["direction"];
            if (parObj["position"] != null)
                actionclip.Position = (float)parObj["position"];
            if (parObj["showClipPlane"] != null)
                actionclip.ShowClipPlane = (bool)parObj["showClipPlane"];
            if (parObj["showCutPlane"] != null)
                actionclip.ShowCutPlane = (bool)parObj["showCutPlane"];

            action.AddClip(actionclip);
            return action;
        }
        /// <summary>
        /// Multi-clip has no helper object, and each axis has its own flat fields. Directions are
        /// read here as floats, unlike the string direction of a single Clip. Every key is optional
        /// and set independently.
        /// </summary>
        ActionsJson CreateMultiClipActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            MultiClipAction action = new MultiClipAction(sviewFrame);
            if (parObj["directionX"] != null)
                action.DirectionX = (float)parObj["directionX"];
            if (parObj["positionX"] != null)
                action.PositionX = (float)parObj["positionX"];
            if (parObj["directionY"] != null)
                action.DirectionY = (float)parObj["directionY"];
            if (parObj["positionY"] != null)
                action.PositionY = (float)parObj["positionY"];
            if (parObj["directionZ"] != null)
                action.DirectionZ = (float)parObj["directionZ"];
            if (parObj["positionZ"] != null)
                action.PositionZ = (float)parObj["positionZ"];
            if (parObj["showClipPlane"] != null)
                action.ShowClipPlane = (bool)parObj["showClipPlane"];
            if (parObj["showCutPlane"] != null)
                action.ShowCutPlane = (bool)parObj["showCutPlane"];
            if (parObj["reverseClip"] != null)
                action.ReverseClip = (bool)parObj["reverseClip"];

            return action;
        }
        ActionsJson CancelClipActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Cancelling a clip needs no parameters. Only the object-typed "Paras" required
            // upstream must be present.
            CancelClipAction action = new CancelClipAction(sviewFrame);
            return action;
        }
        //Explode,CancelExplosion
        ActionsJson ExplodeActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the explode group. CancelExplosion leads to a builder that creates a
            // CancelExplodeAction.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "Explode")
            {
                action = CreateExplodeActionFromJson(parObj);
            }
            else if (strActionName == "CancelExplosion")
            {
                action = CancelExplosionActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Builds an ExplodeAction with one ActionExplode. "position" is read as an int here, while
        /// ClipAction reads its position as a float.
        /// </summary>
        ActionsJson CreateExplodeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ActionExplode actionexplode = new ActionExplode();
            ExplodeAction action = new ExplodeAction(sviewFrame);
            if (parObj["type"] != null)
                actionexplode.Type = (int)parObj["type"];
            if (parObj["position"] != null)
                actionexplode.Position = (int)parObj["position"];
            if (parObj["isUseAnimation"] != null)
                actionexplode.IsUseAnimation = (bool)parObj["isUseAnimation"];

            action.AddExplode(actionexplode);
            return action;
        }
        ActionsJson CancelExplosionActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;
            // No parameters are read. The action only carries the frame.
            CancelExplodeAction action = new CancelExplodeAction(sviewFrame);
            return action;
        }
        //SetWalkThrough,SetWalkThroughSpeed,SetSurroundSpeed,SetFixedPointSpeed,SetUpDirection
        //SetCameraFov,SetViewPoint,CancelWalkThrough
        ActionsJson WalkThroughActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the walk-through and camera names. Each name leads to its own
            // builder.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "SetWalkThrough")
            {
                action = SetWalkThroughActionFromJson(parObj);
            }
            else if (strActionName == "SetWalkThroughSpeed")
            {
                action = SetWalkThroughSpeedActionFromJson(parObj);
            }
            else if (strActionName == "SetSurroundSpeed")
            {
                action = SetSurroundSpeedActionFromJson(parObj);
            }
            else if (strActionName == "SetFixedPointSpeed")
            {
                action = SetFixedPointSpeedActionFromJson(parObj);
            }
            else if (strActionName == "SetUpDirection")
            {
                action = SetUpDirectionActionFromJson(parObj);
            }
            else if (strActionName == "SetCameraFov")
            {
                action = SetCameraFovActionFromJson(parObj);
            }
            else if (strActionName == "SetViewPoint")
            {
                action = SetViewPointActionFromJson(parObj);
            }
            else if (strActionName == "CancelWalkThrough")
            {
                action = CancelWalkThroughActionFromJson(parObj);
            }

            return action;
        }
        ActionsJson SetWalkThroughActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Reads "type" as an int. When it is absent, the action keeps its starting type.
            SetWalkThroughAction action = new SetWalkThroughAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];

            return action;
        }
        ActionsJson SetWalkThroughSpeedActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The speed is read from "value" as an int.
            SetWalkThroughSpeedAction action = new SetWalkThroughSpeedAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetSurroundSpeedActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetFixedPointSpeedAction action = new SetFixedPointSpeedAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetFixedPointSpeedActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetFixedPointSpeedAction action = new SetFixedPointSpeedAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetUpDirectionActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The up direction is read from "value" as an integer, not as a vector.
            SetUpDirectionAction action = new SetUpDirectionAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetCameraFovActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The field of view is read from "value" as an int, so a fractional JSON number is not
            // kept as a fraction here.
            SetCameraFovAction action = new SetCameraFovAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetViewPointActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Takes a two-element "point" array by index. Fewer than two elements throws and drops
            // the entry, and any extra elements are ignored.
            SetViewPointAction action = new SetViewPointAction(sviewFrame);
            if (parObj["point"] != null)
            {
                JArray jarr = (JArray)parObj["point"];
                action.Point[0] = (float)jarr[0];
                action.Point[1] = (float)jarr[1];
            }

            return action;
        }
        ActionsJson CancelWalkThroughActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // No parameters are read. The walk-through is cancelled using only the frame.
            CancelWalkThroughAction action = new CancelWalkThroughAction(sviewFrame);
            return action;
        }
        /// <summary>
        /// Dispatcher for the single-name Save group. It routes the name "Save" to the builder
        /// below.
        /// </summary>
        ActionsJson SaveActionFromJson(string strActionName, JObject parObj)
        {
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "Save")
            {
                action = SaveInformationActionFromJson(parObj);
            }

            return action;
        }
        /// <summary>
        /// Reads "type" as an int and "filePath" and "modelPath" as strings. All three are
        /// optional, and the paths are stored without any checking here.
        /// </summary>
        ActionsJson SaveInformationActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SaveAction action = new SaveAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            if (parObj["filePath"] != null)
                action.FilePath = (string)parObj["filePath"];
            if (parObj["modelPath"] != null)
                action.ModelPath = (string)parObj["modelPath"];

            return action;
        }
        //SetPerspectiveViewType,SetOribitMode,RestoreView,Refresh,FocusModel,AutoRotate
        //SetDrawMode,SetPickShapeType,SetMultiSelect,SetAutoSelectCenter
        ActionsJson ViewerActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for view operations. It maps ten names to their builders, and any other
            // name returns null.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "SetPerspectiveViewType")
            {
                action = SetPerspectiveViewTypeActionFromJson(parObj);
            }
            else if (strActionName == "SetOribitMode")
            {
                action = SetOribitModeActionFromJson(parObj);
            }
            else if (strActionName == "RestoreView")
            {
                action = RestoreViewActionFromJson(parObj);
            }
            else if (strActionName == "Refresh")
            {
                action = RefreshActionFromJson(parObj);
            }
            else if (strActionName == "FocusModel")
            {
                action = FocusModelActionFromJson(parObj);
            }
            else if (strActionName == "AutoRotate")
            {
                action = AutoRotateActionFromJson(parObj);
            }
            else if (strActionName == "SetDrawMode")
            {
                action = SetDrawModeActionFromJson(parObj);
            }
            else if (strActionName == "SetPickShapeType")
            {
                action = SetPickShapeTypeActionFromJson(parObj);
            }
            else if (strActionName == "SetMultiSelect")
            {
                action = SetMultiSelectActionFromJson(parObj);
            }
            else if (strActionName == "SetAutoSelectCenter")
            {
                action = SetAutoSelectCenterActionFromJson(parObj);
            }

            return action;
        }
        ActionsJson SetPerspectiveViewTypeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Most builders in this group read a single "value". The perspective and orbit
            // builders read it as an int.
            SetPerspectiveViewTypeAction action = new SetPerspectiveViewTypeAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (int)parObj["value"];
            }

            return action;
        }
        ActionsJson SetOribitModeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetOribitModeAction action = new SetOribitModeAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (int)parObj["value"];
            }

            return action;
        }
        ActionsJson RestoreViewActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // RestoreView and Refresh read no parameters.
            RestoreViewAction action = new RestoreViewAction(sviewFrame);
            return action;
        }
        ActionsJson RefreshActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            RefreshAction action = new RefreshAction(sviewFrame);
            return action;
        }
        ActionsJson FocusModelActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Reads only "plcPath" as a string. Without it, the action keeps its starting path.
            FocusModelAction action = new FocusModelAction(sviewFrame);
            if (parObj["plcPath"] != null)
            {
                action.PlcPath = (string)parObj["plcPath"];
            }

            return action;
        }
        ActionsJson AutoRotateActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // This builder reads its key as "speed", not "value". A JSON entry that sends "value"
            // leaves Speed unset, and no error is raised.
            AutoRotateAction action = new AutoRotateAction(sviewFrame);
            if (parObj["speed"] != null)
            {
                action.Speed = (int)parObj["speed"];
            }

            return action;
        }
        ActionsJson SetDrawModeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The draw mode and pick shape type are both read from "value" as ints.
            SetDrawModeAction action = new SetDrawModeAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (int)parObj["value"];
            }

            return action;
        }
        ActionsJson SetPickShapeTypeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetPickShapeTypeAction action = new SetPickShapeTypeAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (int)parObj["value"];
            }

            return action;
        }
        ActionsJson SetMultiSelectActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The multi-select and auto-select-center flags are read from "value" as booleans.
            SetMultiSelectAction action = new SetMultiSelectAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (bool)parObj["value"];
            }

            return action;
        }
        ActionsJson SetAutoSelectCenterActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetAutoSelectCenterAction action = new SetAutoSelectCenterAction(sviewFrame);
            if (parObj["value"] != null)
            {
                action.Value = (bool)parObj["value"];
            }

            return action;
        }
        //SetKeepRotateState,SetShowFPSState,SetMergeFaceState,SetHighPerformanceMode,SetLOD
        //SetCullerStyle,SetCullerSize,SetMeasureUnit,SetShowPMIState,SetGLESVersion,SetShowAxisState
        //SetShowAxisSymbolState,SetShowHotSpotState,SetUpward,SetDefaultOribitMode,SetSelectedType
        ActionsJson SysConfigureActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the system settings. It covers the sixteen names in the comment above
            // plus SetSelectedColor. Every builder in this group reads only the key "value".
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "SetKeepRotateState")
            {
                action = KeepRotateActionFromJson(parObj);
            }
            else if (strActionName == "SetShowFPSState")
            {
                action = ShowFPSActionFromJson(parObj);
            }
            else if (strActionName == "SetMergeFaceState")
            {
                action = MergeFaceActionFromJson(parObj);
            }
            else if (strActionName == "SetHighPerformanceMode")
            {
                action = HighPerformanceActionFromJson(parObj);
            }
            else if (strActionName == "SetLOD")
            {
                action = SetLODActionFromJson(parObj);
            }
            else if (strActionName == "SetCullerStyle")
            {
                action = SetCullerStyleActionFromJson(parObj);
            }
            else if (strActionName == "SetCullerSize")
            {
                action = SetCullerSizeActionFromJson(parObj);
            }
            else if (strActionName == "SetMeasureUnit")
            {
                action = SetMeasureUnitActionFromJson(parObj);
            }
            else if (strActionName == "SetShowPMIState")
            {
                action = ShowPMIActionFromJson(parObj);
            }
            else if (strActionName == "SetGLESVersion")
            {
                action = GLESActionFromJson(parObj);
            }
            else if (strActionName == "SetShowAxisState")
            {
                action = ShowAxisActionFromJson(parObj);
            }
            else if (strActionName == "SetShowAxisSymbolState")
            {
                action = ShowAxisSymbolActionFromJson(parObj);
            }
            else if (strActionName == "SetShowHotSpotState")
            {
                action = ShowHotSpotActionFromJson(parObj);
            }
            else if (strActionName == "SetUpward")
            {
                action = SetUpwardActionFromJson(parObj);
            }
            else if (strActionName == "SetDefaultOribitMode")
            {
                action = SetDefaultOribitModeActionFromJson(parObj);
            }
            else if (strActionName == "SetSelectedType")
            {
                action = SetSelectedTypeActionFromJson(parObj);
            }
            else if (strActionName == "SetSelectedColor")
            {
                action = SetSelectedColorActionFromJson(parObj);
            }

            return action;
        }
        ActionsJson KeepRotateActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // KeepRotate, ShowFPS, MergeFace and HighPerformance each read "value" as a boolean
            // onto their own action class.
            KeepRotateAction action = new KeepRotateAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson ShowFPSActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ShowFPSAction action = new ShowFPSAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson MergeFaceActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            MergeFaceAction action = new MergeFaceAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson HighPerformanceActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            HighPerformanceAction action = new HighPerformanceAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetLODActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The LOD setting is read as a boolean toggle, not as a level number.
            SetLODAction action = new SetLODAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetCullerStyleActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The culler style, culler size and measure unit are each read from "value" as ints.
            SetCullerStyleAction action = new SetCullerStyleAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetCullerSizeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetCullerSizeAction action = new SetCullerSizeAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetMeasureUnitActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetMeasureUnitAction action = new SetMeasureUnitAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson ShowPMIActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // ShowPMI, ShowAxis, ShowAxisSymbol and ShowHotSpot each read "value" as a boolean.
            ShowPMIAction action = new ShowPMIAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson GLESActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The GLES version is read as a float, so a value such as 3.0 or 2.5 keeps its
            // fraction.
            GLESAction action = new GLESAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (float)parObj["value"];

            return action;
        }
        ActionsJson ShowAxisActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ShowAxisAction action = new ShowAxisAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson ShowAxisSymbolActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ShowAxisSymbolAction action = new ShowAxisSymbolAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson ShowHotSpotActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            ShowHotSpotAction action = new ShowHotSpotAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (bool)parObj["value"];

            return action;
        }
        ActionsJson SetUpwardActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The upward direction, default orbit mode and selected type are each read from
            // "value" as ints.
            SetUpwardAction action = new SetUpwardAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetDefaultOribitModeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetDefaultOribitModeAction action = new SetDefaultOribitModeAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetSelectedTypeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetSelectedTypeAction action = new SetSelectedTypeAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];

            return action;
        }
        ActionsJson SetSelectedColorActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Reads four components from the "value" array by index. A three-element color throws
            // and drops the entry, so the caller must send all four values, for example [1, 0, 0,
            // 1].
            SetSelectedColorAction action = new SetSelectedColorAction(sviewFrame);
            if (parObj["value"] != null)
            {
                JArray jarr = (JArray)parObj["value"];
                action.Value[0] = (float)jarr[0];
                action.Value[1] = (float)jarr[1];
                action.Value[2] = (float)jarr[2];
                action.Value[3] = (float)jarr[3];
            }

            return action;
        }
        //PickShape,SelectShape,SelectShapes,GetModel,
        //SetModelName,SetModelParent,SetModelWorldPosition,SetModelVisible,SetModelColor,ResetModelColor
        //SetModelSelected,SetModelAlpha,ResetModelAlpha,RandomColor
        ActionsJson ModelActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the model and shape names. Most of its builders address their target
            // through a "plcPath" string.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "PickShape")
            {
                action = PickShapeActionFromJson(parObj);
            }
            else if (strActionName == "SelectShape")
            {
                action = SelectShapeActionFromJson(parObj);
            }
            else if (strActionName == "SelectShapes")
            {
                action = SelectShapesActionFromJson(parObj);
            }
            else if (strActionName == "GetModel")
            {
                action = GetShapeActionFromJson(parObj);
            }
            else if (strActionName == "SetModelName")
            {
                action = SetShapeNameActionFromJson(parObj);
            }
            else if (strActionName == "SetModelParent")
            {
                action = SetModelParentActionFromJson(parObj);
            }
            else if (strActionName == "SetModelWorldPosition")
            {
                action = SetModelWorldPositionActionFromJson(parObj);
            }
            else if (strActionName == "SetModelVisible")
            {
                action = SetShapeVisibleActionFromJson(parObj);
            }
            else if (strActionName == "SetModelColor")
            {
                action = SetShapeColorActionFromJson(parObj);
            }
            else if (strActionName == "ResetModelColor")
            {
                action = ResetShapeColorActionFromJson(parObj);
            }
            else if (strActionName == "SetModelSelected")
            {
                action = SetShapeSelectedActionFromJson(parObj);
            }
            else if (strActionName == "SetModelAlpha")
            {
                action = SetShapeAlphaActionFromJson(parObj);
            }
            else if (strActionName == "ResetModelAlpha")
            {
                action = ResetShapeAlphaActionFromJson(parObj);
            }
            else if (strActionName == "RandomColor")
            {
                action = RandomColorActionFromJson(parObj);
            }

            return action;
        }
        ActionsJson PickShapeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // "position" replaces Position with a new List<float> of whatever length the array
            // has. For example, [10, 20] gives two entries and [] gives an empty list. This
            // differs from the fixed-index copies elsewhere, which need a minimum length. An
            // element that cannot convert to float throws and drops the entry.
            PickShapeAction action = new PickShapeAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            if (parObj["position"] != null)
            {
                JArray jarr = (JArray)parObj["position"];
                action.Position = jarr.ToObject<List<float>>();
            }

            return action;
        }
        ActionsJson SelectShapeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Same reading as PickShape: an int "type" and a whole-list "position", but this
            // builder creates a SelectShapeAction.
            SelectShapeAction action = new SelectShapeAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            if (parObj["position"] != null)
            {
                JArray jarr = (JArray)parObj["position"];
                action.Position = jarr.ToObject<List<float>>();
            }

            return action;
        }
        ActionsJson SelectShapesActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Copies exactly the first two elements of "ids", read as floats, by index. Fewer than
            // two elements throws and drops the entry, and any further ids are ignored.
            SelectShapesAction action = new SelectShapesAction(sviewFrame);
            if (parObj["type"] != null)
                action.Type = (int)parObj["type"];
            if (parObj["ids"] != null)
            {
                JArray jarr = (JArray)parObj["ids"];
                action.IDs[0] = (float)jarr[0];
                action.IDs[1] = (float)jarr[1];
            }

            return action;
        }
        ActionsJson GetShapeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Both "id" and "plcPath" are optional and read independently, so an entry may set
            // one, both or neither.
            GetShapeAction action = new GetShapeAction(sviewFrame);
            if (parObj["id"] != null)
                action.ID = (int)parObj["id"];
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];

            return action;
        }
        ActionsJson SetShapeNameActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetShapeNameAction action = new SetShapeNameAction(sviewFrame);
            // "plcPath" and "name" are both read as strings and written onto the action unchanged.
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            if (parObj["name"] != null)
                action.Name = (string)parObj["name"];

            return action;
        }
        ActionsJson SetModelParentActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetModelParentAction action = new SetModelParentAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            // This key is spelled all in lower case as "parentid". JObject lookup is
            // case-sensitive, so "parentID" in the JSON is not read and ParentID keeps its
            // starting value.
            if (parObj["parentid"] != null)
                action.ParentID = (int)parObj["parentid"];

            return action;
        }
        ActionsJson SetModelWorldPositionActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetModelWorldPositionAction action = new SetModelWorldPositionAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            if (parObj["position"] != null)
            {
                JArray jarr = (JArray)parObj["position"];
                // The world position is replaced with a full List<float> from the array, as in
                // PickShape, and no length is enforced.
                action.Position = jarr.ToObject<List<float>>();
            }

            return action;
        }
        ActionsJson SetShapeVisibleActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetShapeVisibleAction action = new SetShapeVisibleAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            // "visible" is read as a boolean and stored as given.
            if (parObj["visible"] != null)
                action.Visible = (bool)parObj["visible"];

            return action;
        }
        ActionsJson SetShapeColorActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The color needs four components by index. For example, [0.2, 0.4, 0.6, 1] fills
            // Colors[0] to Colors[3], while a three-element array throws and drops the entry.
            SetShapeColorAction action = new SetShapeColorAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            if (parObj["color"] != null)
            {
                JArray jarr = (JArray)parObj["color"];
                action.Colors[0] = (float)jarr[0];
                action.Colors[1] = (float)jarr[1];
                action.Colors[2] = (float)jarr[2];
                action.Colors[3] = (float)jarr[3];
            }

            return action;
        }
        ActionsJson ResetShapeColorActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // Only the target "plcPath" is read. Resetting the color needs no color value.
            ResetShapeColorAction action = new ResetShapeColorAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];

            return action;
        }
        ActionsJson SetShapeSelectedActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // "selected" is read as a boolean and stored alongside the path.
            SetShapeSelectedAction action = new SetShapeSelectedAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            if (parObj["selected"] != null)
                action.Selected = (bool)parObj["selected"];

            return action;
        }
        ActionsJson SetShapeAlphaActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The alpha is read as a float, so fractional values such as 0.5 are kept.
            SetShapeAlphaAction action = new SetShapeAlphaAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];
            if (parObj["alpha"] != null)
                action.Alpha = (float)parObj["alpha"];

            return action;
        }
        ActionsJson ResetShapeAlphaActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // ResetModelAlpha, like ResetModelColor, reads only the target path.
            ResetShapeAlphaAction action = new ResetShapeAlphaAction(sviewFrame);
            if (parObj["plcPath"] != null)
                action.PlcPath = (string)parObj["plcPath"];

            return action;
        }
        ActionsJson RandomColorActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;
            // No parameters are read. Only an object-typed "Paras" is required upstream.
            RandomColorAction action = new RandomColorAction(sviewFrame);
            return action;
        }
        //GetBackgroundType,SetBackgroundColor,SetBackgroundImage,SetBackgroundWaterMarkText,SetBackgroundWaterMarkImage
        ActionsJson BackGroundActionFromJson(string strActionName, JObject parObj)
        {
            // Dispatcher for the background names, including SetBackgroundType and
            // SetBackgroundSkyBox, which are absent from the comment above.
            ActionsJson action = null;
            if (parObj == null)
                return action;
            if (strActionName == "SetBackgroundType")
            {
                action = SetBackgroundTypeActionFromJson(parObj);
            }
            else if (strActionName == "GetBackgroundType")
            {
                action = GetBackgroundTypeActionFromJson(parObj);
            }
            else if (strActionName == "SetBackgroundColor")
            {
                action = SetBackgroundColorActionFromJson(parObj);
            }
            else if (strActionName == "SetBackgroundImage")
            {
                action = SetBackgroundImageActionFromJson(parObj);
            }
            else if (strActionName == "SetBackgroundSkyBox")
            {
                action = SetBackgroundSkyBoxActionFromJson(parObj);
            }
            else if (strActionName == "SetBackgroundWaterMarkImage")
            {
                action = SetBackgroundWaterMarkImageActionFromJson(parObj);
            }
            else if (strActionName == "SetBackgroundWaterMarkText")
            {
                action = SetBackgroundWaterMarkTextActionFromJson(parObj);
            }

            return action;
        }
        ActionsJson SetBackgroundTypeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The background type is read from "value" as an int.
            SetBackgroundTypeAction action = new SetBackgroundTypeAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (int)parObj["value"];
            return action;
        }
        ActionsJson GetBackgroundTypeActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // No parameters are read. The Get action carries only the frame.
            GetBackgroundTypeAction action = new GetBackgroundTypeAction(sviewFrame);
            return action;
        }
        ActionsJson SetBackgroundColorActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // "start" and "end" each need four components by index. Either array, if shorter,
            // throws and drops the entry, and either key may be absent on its own.
            SetBackgroundColorAction action = new SetBackgroundColorAction(sviewFrame);
            if (parObj["start"] != null)
            {
                JArray jarr = (JArray)parObj["start"];
                action.Start[0] = (float)jarr[0];
                action.Start[1] = (float)jarr[1];
                action.Start[2] = (float)jarr[2];
                action.Start[3] = (float)jarr[3];
            }
            if (parObj["end"] != null)
            {
                JArray jarr = (JArray)parObj["end"];
                action.End[0] = (float)jarr[0];
                action.End[1] = (float)jarr[1];
                action.End[2] = (float)jarr[2];
                action.End[3] = (float)jarr[3];
            }

            return action;
        }
        ActionsJson SetBackgroundImageActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The image, sky box and watermark image builders each read one "path" string without
            // checking it.
            SetBackgroundImageAction action = new SetBackgroundImageAction(sviewFrame);
            if (parObj["path"] != null)
                action.Path = (string)parObj["path"];

            return action;
        }
        ActionsJson SetBackgroundSkyBoxActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetBackgroundSkyBoxAction action = new SetBackgroundSkyBoxAction(sviewFrame);
            if (parObj["path"] != null)
                action.Path = (string)parObj["path"];

            return action;
        }
        ActionsJson SetBackgroundWaterMarkImageActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            SetBackgroundWaterMarkImageAction action = new SetBackgroundWaterMarkImageAction(sviewFrame);
            if (parObj["path"] != null)
                action.Path = (string)parObj["path"];

            return action;
        }
        ActionsJson SetBackgroundWaterMarkTextActionFromJson(JObject parObj)
        {
            if (parObj == null)
                return null;

            // The watermark text is read from "value" as a string, unlike the other background
            // builders, which read "path".
            SetBackgroundWaterMarkTextAction action = new SetBackgroundWaterMarkTextAction(sviewFrame);
            if (parObj["value"] != null)
                action.Value = (string)parObj["value"];

            return action;
        }
        public ArrayList parseCommand()
        {
            return null;
        }
    }
}
