using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Text;
using System.Windows.Media;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using M3DCLI;
using netoaster;
using ElviLio.Base;
using ElviLio.Frame.Utils;
using ElviLio.SViewExtension.UserDefinedAttribute;
using System.Runtime.Serialization.Json;

using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using System.Runtime.Serialization;
using System.Globalization;
using ElviLio.Frame.Loader;
using ElviLio.Base.Loader;
using ElviLio.SViewExtension.HotSpot;
using System.Drawing;
using ElviLio.Frame.Actions;
using Log4N;
using ElviLio.Frame.Command;
using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    /// <summary>
    /// SView封装调用类，含全部静态方法
    /// 本类中的所有方法对应外部调用接口的实现
    /// </summary>
    public class OcxHelper
    {

        public class WalkthroughState
        {
            [DataMember]
            public string WalkSpeed { set; get; }
            [DataMember]
            public string CameraFov { set; get; }
            [DataMember]
            public string UpDirection { set; get; }
        }

        public class CameraState
        {
            [DataMember]
            public string position { set; get; }
            [DataMember]
            public string rotate { set; get; }
            [DataMember]
            public string zoom { set; get; }
        }

        public class Materix
        {
            [DataMember]
            public string Translation { set; get; }
            [DataMember]
            public string Rotation { set; get; }
             [DataMember]
            public string Scale { set; get; }
        }
        public class SceneInfo
        {
            [DataMember]
            public int sceneNodeCount { set; get; }
            [DataMember]
            public int triangleFaceCount { set; get; }
        }
        public class ModelMaterixs
        {
            [DataMember(Name = "materixs")]
            public List<SingleModelMatrix> Materixs {
                get { 
                return _materixs;
                }
                set {
                    _materixs = value;
                }
            }
            private List<SingleModelMatrix> _materixs = new List<SingleModelMatrix>();
        }
        public class SingleModelMatrix
        {
            [DataMember]
            public string svlPath { set; get; }
            [DataMember]
            public Materix materix { set; get; }
        }

        //命令对象构造时，缺省Version值为1.0.0
        public const string COMMAND_VERSION100 = "1.0.0";
        //命令对象构造时，如果Version非1.0.0，则构造如下1.0.1版本对象
        public const string COMMAND_VERSION101 = "1.0.1";
        //命令对象构造时，如果Version非1.0.0，则构造如下2.0.1版本对象
        public const string COMMAND_VERSION201 = "2.0.1";

        /// <summary>
        /// Holds the up direction saved before walkthrough starts. The value -1 means nothing has
        /// been saved yet.
        /// </summary>
        private static int defaultModelDirection = -1;

        /// <summary>
        /// 打开多个
        /// </summary>
        /// <param name="filePaths"></param>
        public static bool OpenFilesByPath(string filePaths, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && filePaths != null)
            {
                // The regex ";;" has no special characters, so this acts as a plain split, and
                // IgnoreCase has no effect. For example, "a.svl;;b.svl" gives two paths. A
                // trailing ";;" adds an empty entry, which counts toward Length.
                string[] dArray = System.Text.RegularExpressions.Regex.Split(filePaths, ";;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // An empty string still yields one element, so it goes down the single-file
                // branch.
                if (dArray.Length > 1)
                {
                    sViewFrame.OpenFiles(dArray);
                    return true;
                }
                else if(dArray.Length == 1)
                {
                    sViewFrame.OpenFile(dArray);
                    return true;
                }
            }
            return false;
        }

        public static string GetSelectedModels(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.GetSelectedModelsId();
            }
            return null;
        }

        public static void Restore(int viewID, string shapeIDs, int type, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                // A null shapeIDs throws here, because Equals is called on the string itself. An
                // empty string restores the whole view instead of individual models.
                if (shapeIDs.Equals(""))
                {
                    sViewFrame.viewControl.RestoreView();
                }
                else
                {
                    if (shapeIDs.Length > 0)
                    {
                        string[] dArrayID = System.Text.RegularExpressions.Regex.Split(shapeIDs, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        foreach (string id in dArrayID)
                        {
                            M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                            // An unknown ID gives no model and is skipped, as in SetAlpha.
                            if (model != null)
                            {
                                model.Restore();
                            }
                        }
                    }
                }
                sViewFrame.viewControl.Refresh();
            }
        }

        public static void SetBackgroundColor(int viewID, string topColor, string bottomColor, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                SViewParameters param = sViewFrame.viewControl.GetParameters();
                // FromHtml accepts forms such as "#RRGGBB" or named colours and throws on bad
                // input. The channels are scaled to 0..1, so for example 128 becomes 128/255 ≈
                // 0.502.
                System.Drawing.Color topColors = System.Drawing.ColorTranslator.FromHtml(topColor);
                System.Drawing.Color bottomColors = System.Drawing.ColorTranslator.FromHtml(bottomColor);
                // Alpha is not copied for background colours; only RGB is used.
                var color = new SyriNex.Color() { m_r = topColors.R / 255f, m_g = topColors.G / 255f, m_b = topColors.B / 255f };
                var color1 = new SyriNex.Color() { m_r = bottomColors.R / 255f, m_g = bottomColors.G / 255f, m_b = bottomColors.B / 255f };
                sViewFrame.viewControl.SetBackgroundColor(color, color1);
            }
        }

        public static void SetAlpha(int viewID, string shapeID, float alpha, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(shapeID))
            {
                string[] dArrayID = System.Text.RegularExpressions.Regex.Split(shapeID, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                foreach (string id in dArrayID)
                {
                    if(string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                    if (model != null)
                    {
                        sViewFrame.SetSingleModelTransparent(model, alpha);
                    }
                }
                sViewFrame.viewControl.Refresh();
            }
        }

        public static void Highlight(int viewID, string shapeID, bool highlight, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(shapeID))
            {
                string[] dArrayID = System.Text.RegularExpressions.Regex.Split(shapeID, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                foreach (string id in dArrayID)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                    if (model != null)
                    {
                        model.SetInitHighlight(highlight, true);
                    }
                }
                sViewFrame.viewControl.Refresh();
            }
        }

        public static void SetPerspective(int viewID, int viewType, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.GetViewControl().SetPerspective(viewType);
            }
        }


        public static string PriGetVersin(string jsonString)
        {
            if(string.IsNullOrEmpty(jsonString))
            {
                return COMMAND_VERSION100;
            }
            else
            {
                // A JSON string without a "Version" token makes SelectToken return null, and
                // ToString then throws. Only null or empty input falls back to "1.0.0".
                string sVersion = JObject.Parse(jsonString).SelectToken("Version").ToString();
                return sVersion;
            }
        }

        public static void OpenRemote(string remoteJosn, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && remoteJosn != null)
            {
                RALVOBEXHelper.DoActions(sViewFrame, remoteJosn);
            }
        }

        public static bool DoActions(int viewID, string actionJson, SViewFrame sViewFrame)
        {
            if (sViewFrame == null)
                return false;

            ActionsParse actionParse = new ActionsParse(sViewFrame);
            actionParse.DoActions(actionJson);
            return true;
        }

        public static bool SetServerAddress(string address)
        {
            Commucator.ServerAddres = address;
            return true;
        }
        public static bool SetWalkThroughParameters(int viewID, string json, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(json))
            {
                // The current up direction is saved here so that CancelWalkThrough can restore it.
                // Calling this twice before cancelling overwrites the saved value with whatever
                // the first call set.
                defaultModelDirection = sViewFrame.viewControl.GetParameters().DefaultModelDirection;

                WalkthroughState obj = JSONHelper.ParseFromJson<WalkthroughState>(json);
                // float.Parse and int.Parse use the current culture and throw on missing or
                // malformed fields. There is no catch here, so the exception reaches the caller.
                float walkSpeed = float.Parse(obj.WalkSpeed);
                float cameraFov = float.Parse(obj.CameraFov);
                int upDirection = int.Parse(obj.UpDirection);
                SViewUtility.SetEnTypewriting();
                var walkManager = sViewFrame.viewControl.GetWalkThroughManager();
                sViewFrame.viewControl.SetWalkThrough(0);
                walkManager.SetWalkThroughSpeed(walkSpeed);
                // The same speed value is used for both walking and bird's-eye movement.
                walkManager.SetBrideyeSpeed(walkSpeed);
                sViewFrame.viewControl.SetCameraFov(cameraFov);
                // A negative UpDirection, such as "-1", leaves the model direction unchanged; zero
                // and above are passed to the viewer.
                if(upDirection >= 0)
                {
                    sViewFrame.viewControl.SetDefaultModelDirection(upDirection);
                }
            }
            return true;
        }

        public static string GetWalkThroughParameters(SViewFrame sViewFrame, int viewID)
        {
            if (sViewFrame != null)
            {
                WalkthroughState result = new WalkthroughState();

                // Walkthrough is switched on (mode 0) before the values are read, so calling this
                // getter changes the viewer's mode as a side effect.
                sViewFrame.viewControl.SetWalkThrough(0);
                result.WalkSpeed = string.Format("{0}", sViewFrame.GetViewControl().GetWalkThroughManager().GetWalkThroughSpeed());
                result.CameraFov = string.Format("{0}", sViewFrame.GetViewControl().GetCameraFov());
                result.UpDirection = string.Format("{0}", sViewFrame.GetViewControl().GetWalkThroughDirection());

                string resultJson = JSONHelper.GetJson<WalkthroughState>(result);
                return resultJson;
            }
            return null;
        }

		/**
        	退出行走功能
         */
        public static void CancelWalkThrough(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                SViewControl vcontrol = sViewFrame.GetViewControl();
                // This restores the direction saved by SetWalkThroughParameters. If that method
                // never ran, the stored value is still its initial -1.
                vcontrol.GetParameters().DefaultModelDirection = defaultModelDirection;
                vcontrol.SetWalkThrough(SViewControlModelTypes.ViewMode);
                vcontrol.SetCameraProjectionType(0);
            }
        }

        #region 移动模型
        public static void OpenMoveModelOperate(SViewFrame sViewFrame, int operateType, int axis)
        {
            if (sViewFrame != null)
            {
                //调整模式为行走，是为了点击鼠标右键的时候，可以退出对操作手柄的选择
                sViewFrame.viewControl.SetWalkThrough(SViewControlModelTypes.Walkthrough);
                sViewFrame.viewControl.SetOperaType((int)SViewToolStates.ViewController);
                sViewFrame.viewControl.SetDraggerTransAxis(3);
                if (DelegateDragModelType == null)
                {
                    // The delegate is created once and captures the first frame passed in. Later
                    // calls reuse it, so with several frames the callback keeps reporting through
                    // the first one.
                    DelegateDragModelType = new EventDelegateDragModelType( (a) => DragModelType(a, sViewFrame) );
                }
                // The delegate is kept in a static field so the native callback target stays
                // reachable for as long as the viewer may call it; GC.KeepAlive alone only covers
                // this method's own scope.
                GC.KeepAlive(DelegateDragModelType);
                SDraggerHandler.SetDragModelTypeCB(sViewFrame.viewControl.GetNViewer(), DelegateDragModelType);
            }
        }
        private static EventDelegateDragModelType DelegateDragModelType = null;
        /// <summary>
        /// This is the native drag callback. It reports matrix JSON for an empty model ID with type
        /// "1" to ModelMoveEndDelegate and always returns true; iType is not read.
        /// </summary>
        private static bool DragModelType(int iType, SViewFrame sviewFrame)
        {
            string materixInfo = GetMatrixJson(sviewFrame, 0, "");
            ModelMoveEndEvent("1", materixInfo);
            return true;
        }

        public static string GetMatrixJson(SViewFrame sviewFrame, int viewID, string modelID)
        {
            string jsonResult = "";
            if (sviewFrame != null)
            {
                // Lookup order: first a direct SVL path lookup, then the top model itself, then
                // only its direct children. Grandchildren are not searched by the fallback.
                M3DCLI.SModel model = sviewFrame.viewControl.GetModelBySVLPath(modelID);
                if (model == null)
                {
                    M3DCLI.SModel topModel = sviewFrame.viewControl.GetTopModel();
                    // GetTopModel is assumed to be non-null here; with no model open this line
                    // throws.
                    if (topModel.GetSVLPath().Equals(modelID))
                    {
                        model = topModel;
                    }
                    else
                    {
                        if (topModel.GetChildren().Count > 0)
                        {
                            foreach (M3DCLI.SModel child in topModel.GetChildren())
                            {
                                if (child.GetSVLPath().Equals(modelID))
                                {
                                    model = child;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (model != null)
                {
                    SyriNex.Matrix3x4 matrix3x4 = model.GetPlcMatrix();
                    SyriNex.Vector3 translation = matrix3x4.Translation();
                    SyriNex.Vector3 scale = matrix3x4.Scale();
                    SyriNex.Quaternion quaternion = matrix3x4.Rotation();
                    Materix materix = new Materix();
                    // The fields are joined with ";;" and formatted with the current culture. For
                    // example, a translation of (1.5, 0, 2) gives "1.5;;0;;2". SetModelMatrix
                    // splits on the same separator.
                    materix.Translation = string.Format("{0};;{1};;{2}", translation.m_x,translation.m_y, translation.m_z);
                    // The order is x, y, z, w for the quaternion, and SetModelMatrix reads it back
                    // in the same order.
                    materix.Rotation = string.Format("{0};;{1};;{2};;{3}", quaternion.m_x, quaternion.m_y, quaternion.m_z,quaternion.m_w);
                    materix.Scale = string.Format("{0};;{1};;{2}", scale.m_x, scale.m_y, scale.m_z);
                    jsonResult = JSONHelper.GetJson<Materix>(materix);
                }
            }
            return jsonResult;
        }
        public static void SetModelMatrix(SViewFrame sviewFrame, string matrix,string modelID)
        {
            try
            {
                if (sviewFrame != null && !string.IsNullOrEmpty(matrix))
                {
                    M3DCLI.SModel model = sviewFrame.viewControl.GetModelBySVLPath(modelID);
                    if (model == null)
                    {
                        M3DCLI.SModel topModel = sviewFrame.viewControl.GetTopModel();
                        if (topModel.GetSVLPath().Equals(modelID))
                        {
                            model = topModel;
                        }
                        else
                        {
                            if (topModel.GetChildren().Count > 0)
                            {
                                foreach (M3DCLI.SModel child in topModel.GetChildren())
                                {
                                    if (child.GetSVLPath().Equals(modelID))
                                    {
                                        model = child;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (model != null)
                    {
                        Materix obj = JSONHelper.ParseFromJson<Materix>(matrix);
                        SyriNex.Vector3 translation = new SyriNex.Vector3();
                        SyriNex.Vector3 scale = new SyriNex.Vector3();
                        SyriNex.Quaternion quaternion = new SyriNex.Quaternion();
                        // Each field must hold at least 3 parts (4 for Rotation) separated by
                        // ";;". Fewer parts throw an index exception, which the catch below shows
                        // in a message box.
                        string[] dArrayTranslation = System.Text.RegularExpressions.Regex.Split(obj.Translation, ";;");
                        translation.m_x = (float)Convert.ToDouble(dArrayTranslation[0]);
                        translation.m_y = (float)Convert.ToDouble(dArrayTranslation[1]);
                        translation.m_z = (float)Convert.ToDouble(dArrayTranslation[2]);

                        string[] dArraScale = System.Text.RegularExpressions.Regex.Split(obj.Scale, ";;");
                        scale.m_x = (float)Convert.ToDouble(dArraScale[0]);
                        scale.m_y = (float)Convert.ToDouble(dArraScale[1]);
                        scale.m_z = (float)Convert.ToDouble(dArraScale[2]);

                        string[] dArrayRotation = System.Text.RegularExpressions.Regex.Split(obj.Rotation, ";;");
                        quaternion.m_x = (float)Convert.ToDouble(dArrayRotation[0]);
                        quaternion.m_y = (float)Convert.ToDouble(dArrayRotation[1]);
                        quaternion.m_z = (float)Convert.ToDouble(dArrayRotation[2]);
                        quaternion.m_w = (float)Convert.ToDouble(dArrayRotation[3]);

                        // The placement matrix is rebuilt from translation, rotation and scale.
                        // For example, "0;;0;;0;;1" is the identity quaternion.
                        SyriNex.Matrix3x4 plcMatrix = new SyriNex.Matrix3x4(translation, quaternion, scale);
                        model?.SetPlcMatrix(plcMatrix);
                        sviewFrame.viewControl.Refresh();             
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any parse or lookup failure is shown to the user as a message box rather than
                // returned to the host.
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
        }
        public static void CloseMoveModelOperate(SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                //还原模式
                sViewFrame.viewControl.SetWalkThrough(SViewControlModelTypes.ViewMode);
                sViewFrame.viewControl.SetOperaType((int)SViewToolStates.ViewController);
                // Passing null unregisters the drag callback. The static delegate field keeps its
                // value, so the next OpenMoveModelOperate registers the same instance again.
                SDraggerHandler.SetDragModelTypeCB(sViewFrame.viewControl.GetNViewer(), null);
            }
        }

        public static void ResetMoveModel(SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.viewControl.RestoreSelectedModle();
            }
        }
        #endregion
public static string ModelGetParent(int viewID, string shapeId, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && sViewFrame.GetViewControl() != null)
            {
                SShape topModel = sViewFrame.GetViewControl().GetModelBySVLPath(shapeId);
                if (topModel != null)
                {
                    SModel artModel = topModel as SModel;
                    if (artModel != null)
                    {
                        // GetParent is assumed to be non-null. Calling this on the root model
                        // depends on what GetParent returns there.
                        return artModel.GetParent().GetSVLPath().ToString();
                    }
                }
            }
            return "";
        }
        public static string ModelGetSubModels(int viewID, string shapeId, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && sViewFrame.GetViewControl() != null)
            {
                SShape topModel = sViewFrame.GetViewControl().GetModelBySVLPath(shapeId);
                if (topModel != null)
                {
                    SModel artModel = topModel as SModel;
                    if (artModel != null)
                    {
                        StringBuilder strSvlPath = new StringBuilder();
                        ArrayList children = artModel.GetChildren();
                        int count = children.Count;
                        foreach (SModel modelTmp in children)
                        {
                            // The count is decremented before the null check, so a null child at
                            // the end can leave a trailing ";;". For example, children [a, null]
                            // give "a;;".
                            count--;
                            if (modelTmp != null)
                            {
                                strSvlPath.Append(modelTmp.GetSVLPath().ToString());
                                if (count > 0)
                                {
                                    strSvlPath.Append(";;");
                                }
                            }
                        }
                        if (strSvlPath.Length > 0)
                        {
                            return strSvlPath.ToString();
                        }
                    }
                }
            }
            return "";
        }

        public static void FocusScene(SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.GetViewControl().FocusScene();
            }
        }

        public static string GetCameraStates(SViewFrame sViewFrame, int viewID, int cameraID)
        {
            if (sViewFrame != null)
            {
                SyriNex.Vector3 position = new SyriNex.Vector3();
                SyriNex.Vector3 zoom = new SyriNex.Vector3();
                SyriNex.Quaternion rotate = new SyriNex.Quaternion();
                sViewFrame.GetViewControl().GetCameraStates(position, rotate, zoom);

                CameraState camState = new CameraState();
                // The camera fields use ";;" separators, e.g. "1;;2;;3". The rotate field holds x,
                // y, z, w.
                camState.position = String.Format("{0};;{1};;{2}", position.m_x, position.m_y, position.m_z);
                camState.rotate = String.Format("{0};;{1};;{2};;{3}", rotate.m_x, rotate.m_y, rotate.m_z, rotate.m_w);
                camState.zoom = String.Format("{0};;{1};;{2}", zoom.m_x,zoom.m_y,zoom.m_z);
                string json = JSONHelper.GetJson<CameraState>(camState);
                return json;
            }
            return null;
        }

        public static bool SetCameraStates(SViewFrame sViewFrame, int viewID, int cameraID, string states)
        {
            try
            {
                if (sViewFrame != null && !string.IsNullOrEmpty(states))
                {
                    //解析json数据
                    CameraState obj = JSONHelper.ParseFromJson<CameraState>(states);
                    string cameraPosition = obj.position;
                    string cameraRotate = obj.rotate;
                    string cameraZoom = obj.zoom;
                    SyriNex.Vector3 M3Dposition = new SyriNex.Vector3();
                    SyriNex.Vector3 M3Dzoom = new SyriNex.Vector3();
                    SyriNex.Quaternion M3DRotate = new SyriNex.Quaternion();
                    // The incoming camera fields are split on ";;", as GetCameraStates writes them,
                    // so each value must look like "1;;2;;3" ("x;;y;;z;;w" for rotate). With fewer
                    // parts, the index exception is caught and shown in a message box.
                    string[] dArrayPosition = System.Text.RegularExpressions.Regex.Split(cameraPosition, ";;");
                    M3Dposition.m_x = (float)Convert.ToDouble(dArrayPosition[0]);
                    M3Dposition.m_y = (float)Convert.ToDouble(dArrayPosition[1]);
                    M3Dposition.m_z = (float)Convert.ToDouble(dArrayPosition[2]);
                    string[] dArrayZoom = System.Text.RegularExpressions.Regex.Split(cameraZoom, ";;");
                    M3Dzoom.m_x = (float)Convert.ToDouble(dArrayZoom[0]);
                    M3Dzoom.m_y = (float)Convert.ToDouble(dArrayZoom[1]);
                    M3Dzoom.m_z = (float)Convert.ToDouble(dArrayZoom[2]);
                    string[] dArrayRotate = System.Text.RegularExpressions.Regex.Split(cameraRotate, ";;");
                    M3DRotate.m_x = (float)Convert.ToDouble(dArrayRotate[0]);
                    M3DRotate.m_y = (float)Convert.ToDouble(dArrayRotate[1]);
                    M3DRotate.m_z = (float)Convert.ToDouble(dArrayRotate[2]);
                    M3DRotate.m_w = (float)Convert.ToDouble(dArrayRotate[3]);
                    // The final false is passed through as the viewer's fourth camera argument.
                    sViewFrame.viewControl.SetCameraState(M3Dposition, M3DRotate, M3Dzoom ,false);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
            // This returns true whether or not parsing succeeded.
            return true;
        }
        public static void SetHighlightModel(string svlPaths, bool isHighLight, bool resub, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(svlPaths))
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(svlPaths, ";;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                    if (model != null)
                    {
                        // resub is passed straight through; Highlight always passes true.
                        model.SetInitHighlight(isHighLight, resub);
                    }
                }
                sViewFrame.viewControl.Refresh();
            }
        }

        public static bool IsHighlight(int viewID, string svlPath, SViewFrame sViewFrame)
        {
            bool bHighlight = false;
            if (sViewFrame != null && !string.IsNullOrEmpty(svlPath))
            {
                SModel model = sViewFrame.viewControl.GetModelBySVLPath(svlPath);
                if (model != null)
                {
                    bHighlight = model.IsHightlight();
                }
            }
            return bHighlight;
        }
        private static void ShowSViewGrid(SViewFrame sViewFrame)
        {
            // The grid is only made visible when it is Hidden. A Collapsed grid stays as it is.
            if (sViewFrame.gridControl.Visibility == Visibility.Hidden)
            {
                sViewFrame.gridControl.Visibility = Visibility.Visible;
            }
        }

        public static bool DoCommand(int viewID, string commandJson, SViewFrame sViewFrame)
        {
            if (sViewFrame == null)
                return false;

            CommandParse actionParse = new CommandParse(sViewFrame);
            actionParse.DoCommands(commandJson);
            return true;
        }

        public static void CloseMeasureCommand(SViewFrame sViewFrame)
        {
            // There is no check on sViewFrame, so a null frame throws here. The ?. only guards a
            // measure control that has not been created yet.
            sViewFrame.toolbarBottom.measureControl?.CloseMeasureCommand();
        }

        public static void OpenNoteCommand(int noteCommandType, SViewFrame sViewFrame)
        {
            if (CheckModelIsOpened(sViewFrame) == true)
            {
                ShowSViewGrid(sViewFrame);
                sViewFrame.toolbarBottom.isOCXOpen = true;
                sViewFrame.toolbarBottom.OpenNoteControl();
            }
        }

        public static void CloseNoteCommand(SViewFrame sViewFrame)
        {
            sViewFrame.toolbarBottom.noteControl?.CloseNoteCommand();
        }

        public static void OpenClipPlane(int clipPlaneType, SViewFrame sViewFrame)
        {
            if (CheckModelIsOpened(sViewFrame) == true)
            {
                ShowSViewGrid(sViewFrame);
                sViewFrame.toolbarBottom.isOCXOpen = true;
                sViewFrame.toolbarBottom.OpenClipPlaneControl();
            }
        }

        public static void CancelClip(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.viewControl.ClearClipPlane();
            }
        }

        public static bool CheckModelIsOpened(SViewFrame sviewFrame)
        {
            if (!sviewFrame.IsOpendModel())
            {
                // This shows a user-facing message and returns false when no model is loaded.
                // Callers then skip opening the tool.
                sviewFrame.ShowDescMessage("请先打开模型");
                return false;
            }
            return true;
        }

        public static void OpenExplosiveView(int explosiveType, SViewFrame sViewFrame)
        {
            if (CheckModelIsOpened(sViewFrame))
            {
                ShowSViewGrid(sViewFrame);
                sViewFrame.toolbarBottom.isOCXOpen = true;
                sViewFrame.toolbarBottom.BtnExplosiveAction();
            }
        }

        public static void CancelExplosive(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.viewControl.CloseExplisiveView();
            }
        }

        public static void SetModelVisible(int viewID, string svlPaths, bool visible, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(svlPaths))
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(svlPaths, ";;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                    if (model != null)
                    {
                        model.SetOrigVisible(visible);
                    }
                }
                sViewFrame.viewControl.Refresh();
            }
        }

        public static void ShowPanel(SViewFrame sViewFrame, string panelName, bool showPorperty)
        {

            LayoutManager layoutManager = sViewFrame.GetLayoutManager();
            if (panelName == "PropertyPanel")
            {
                if (showPorperty)
                {
                    sViewFrame.GetAssemblyViewControl().OpenShowPorperty();
                }
                else
                {
                    sViewFrame.GetAssemblyViewControl().CloseShowPorperty();
                }
            }
            else if (panelName == "AssemblyPanel")
            {
                layoutManager.ShowAssemblyTree(showPorperty);
            }
            else if (panelName == "ViewPanel")
            {
                layoutManager.ShowModelView(showPorperty);
            }
            else if (panelName == "TroublePanel")
            {
            }
            else if (panelName == "MaintainPanel")
            {
            }
            else if (panelName == "HotspotPanel")//热点
            {
            }
            else if (panelName == "AnimationToolsPanel")//动画
            {
            }
            
        }
      
        public static void RestoreColor(int viewID, string svlPath, int type, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(svlPath))
            {
                string[] svlPathArray = svlPath.Split(',');
                foreach (string path in svlPathArray)
                {
                    M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(path);
                    if (model != null)
                    {
                        model.RestoreColor();
                    }
                    sViewFrame.viewControl.Refresh();
                }
            }
        }

        public static void ClearMode(SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.CloseAll();
            }
        }

        public static String GetLoadedRemoteList(SViewFrame sViewFrame)
        {
            string listRemote = "";
            if (sViewFrame != null)
            {
                 listRemote = RALVOBEXHelper.GetLoadedRemoteList(sViewFrame);
            }
            return listRemote;
        }

        public static string GetSceneInfo(SViewFrame sViewFrame)
        {
            // The models of the scene tree; the engine's wrappers give no triangle count.
            SceneInfo info = new SceneInfo();
            Queue<SModel> models = new Queue<SModel>();
            if (sViewFrame != null && sViewFrame.viewControl.GetTopModel() != null)
                models.Enqueue(sViewFrame.viewControl.GetTopModel());
            while (models.Count > 0)
            {
                info.sceneNodeCount++;
                ArrayList children = models.Dequeue().GetChildren();
                if (children != null)
                    foreach (SModel child in children)
                        models.Enqueue(child);
            }
            string result = JSONHelper.GetJson<SceneInfo>(info);
            return result;
        }

        #region React Event
        /// <summary>
        /// 模型移动完毕的事件回调函数
        /// </summary>
        /// <param name="type">操作类型</param>
        /// <param name="materixInfo">模型矩阵信息(json)</param>
        public static void ModelMoveEndEvent(string type,string materixInfo)
        {
            if(ModelMoveEndDelegate != null)
            {
                ModelMoveEndDelegate(type, materixInfo);
            }
        }

        public delegate void ModelMoveEndHandler(string type, string materixInfo);

        public static event ModelMoveEndHandler ModelMoveEndDelegate;

        public static void OperationChangedEndEvent(string iD, string type, string action, bool isSuccess)
        {
            if (OperationChangedEndDelegate != null)
            {
                OperationChangedEndDelegate(iD, type, action, isSuccess);
            }
        }

        public delegate void OperationChangedEndHandler(string iD, string type, string action, bool isSuccess);

        public static event OperationChangedEndHandler OperationChangedEndDelegate;


        /// <summary>
        /// 模型选择完毕的事件回调函数
        /// </summary>
        /// <param name="rootName">本次操作模型的根路径</param>
        /// <param name="svlPath">几何模型路径(M3D|MAIN|PATH|0|PATH|1081)</param>
        /// <param name="isSelected">选择结果。true 表示选择操作，false表示取消选择操作</param>
        public static void OnModelSelectedEndEvent(string rootName, string svlPath, bool isSelected)
        {
            if (OnModelSelectedEndDelegate != null)
            {
                OnModelSelectedEndDelegate(rootName, svlPath, isSelected);
            }
        }

        public delegate void OnModelSelectedEndHandler(string rootName, string svlPath, bool isSelected);

        public static event OnModelSelectedEndHandler OnModelSelectedEndDelegate;

        public static void OnOpenFinishedEndEvent(int viewID, string fileUrl, string modelID)
        {
            if (OnOpenFinishedEndDelegate != null)
            {
                OnOpenFinishedEndDelegate(viewID, fileUrl, modelID);
            }
        }

        public delegate void OnOpenFinishedEndHandler(int viewID, string fileUrl, string modelID);

        public static event OnOpenFinishedEndHandler OnOpenFinishedEndDelegate;

        public static void OnActionBeforeEvent(string ret)
        {
            if (OnActionBeforeDelegate != null)
            {
                OnActionBeforeDelegate(ret);
            }
        }

        public delegate void OnActionBeforeHandler(string ret);

        public static event OnActionBeforeHandler OnActionBeforeDelegate;

        public static void OnActionAfterEvent(string ret)
        {
            if (OnActionAfterDelegate != null)
            {
                OnActionAfterDelegate(ret);
            }
        }

        public delegate void OnActionAfterHandler(string ret);

        public static event OnActionAfterHandler OnActionAfterDelegate;


        public static void OnCommandBeforeEvent(string ret)
        {
            if (OnCommandBeforeDelegate != null)
            {
                OnCommandBeforeDelegate(ret);
            }
        }

        public delegate void OnCommandBeforeHandler(string ret);

        public static event OnCommandBeforeHandler OnCommandBeforeDelegate;

        public static void OnCommandAfterEvent(string ret)
        {
            if (OnCommandAfterDelegate != null)
            {
                OnCommandAfterDelegate(ret);
            }
        }

        public delegate void OnCommandAfterHandler(string ret);

        public static event OnCommandAfterHandler OnCommandAfterDelegate;
        #endregion

        #region SView API
        /// <summary>
        /// 给选择的模型添加文字
        /// </summary>
        /// <param name="svlPaths">模型路径（NvView表达模型选择路径）</param>
        /// <param name="value">文字</param>
        public static bool AddTextNode(string svlPaths, string value, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(svlPaths))
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(svlPaths, ";;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // The first valid box is taken as it is, and later boxes are merged in by their
                // corner points, so the result encloses all the found models. If no model is
                // found, false is returned.
                SyriNex.BoundingBox box = null;
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                    if (model != null)
                    {
                        SyriNex.BoundingBox bbox = model.GetWorldBoudingBox();
                        if(bbox != null)
                        {
                            if(box == null)
                            {
                                box = bbox;
                            }
                            else
                            {
                                SyriNex.Vector3 vmax = bbox.m_max;
                                SyriNex.Vector3 vmin = bbox.m_min;
                                box.Merge(vmax);
                                box.Merge(vmin);
                            }
                        }
                    }
                }
                if(box == null)
                {
                    return false;
                }
                try
                {
                    SyriNex.Vector3 c = box.Center();
                    SyriNex.Vector3 vmax = box.m_max;
                    SyriNex.Vector3 vmin = box.m_min;
                    string Value = value ;
                    // The leader end point is raised along Y by 0.6 times the box height in Z. For
                    // example, a centre y of 10 and a Z extent of 5 give an end y of 13.
                    float zlen = vmax.m_z - vmin.m_z;

                    SyriNex.Vector3 endPoint = new SyriNex.Vector3(c.m_x, c.m_y + zlen * 0.6f, c.m_z);

                    string px = c.m_x.ToString();
                    string py = c.m_y.ToString();
                    string pz = c.m_z.ToString();
                    // The quadruple backslashes in this template are removed again at line 1024,
                    // so each \\\\\" becomes a plain quote.
                    string strStartPointPar = "\\\\\"PNTX\\\\\" Y =\\\\\"PNTY\\\\\" Z =\\\\\" PNTZ\\\\\"";
                    strStartPointPar = System.Text.RegularExpressions.Regex.Replace(strStartPointPar, "PNTX", px, System.Text.RegularExpressions.RegexOptions.None);
                    strStartPointPar = System.Text.RegularExpressions.Regex.Replace(strStartPointPar, "PNTY", py, System.Text.RegularExpressions.RegexOptions.None);
                    strStartPointPar = System.Text.RegularExpressions.Regex.Replace(strStartPointPar, "PNTZ", pz, System.Text.RegularExpressions.RegexOptions.None);
                    px = endPoint.m_x.ToString();
                    py = endPoint.m_y.ToString();
                    pz = endPoint.m_z.ToString();
                    string strEndPointPar = "\\\\\"PNTX\\\\\" Y =\\\\\"PNTY\\\\\" Z =\\\\\" PNTZ\\\\\"";
                    strEndPointPar = System.Text.RegularExpressions.Regex.Replace(strEndPointPar, "PNTX", px, System.Text.RegularExpressions.RegexOptions.None);
                    strEndPointPar = System.Text.RegularExpressions.Regex.Replace(strEndPointPar, "PNTY", py, System.Text.RegularExpressions.RegexOptions.None);
                    strEndPointPar = System.Text.RegularExpressions.Regex.Replace(strEndPointPar, "PNTZ", pz, System.Text.RegularExpressions.RegexOptions.None);
                    // The text location uses the end point values, because px/py/pz were
                    // overwritten at line 980.
                    string strLoc = "PNTX PNTY PNTZ";
                    strLoc = System.Text.RegularExpressions.Regex.Replace(strLoc, "PNTX", px, System.Text.RegularExpressions.RegexOptions.None);
                    strLoc = System.Text.RegularExpressions.Regex.Replace(strLoc, "PNTY", py, System.Text.RegularExpressions.RegexOptions.None);
                    strLoc = System.Text.RegularExpressions.Regex.Replace(strLoc, "PNTZ", pz, System.Text.RegularExpressions.RegexOptions.None);
                    string createModel = "<SequenceNote ID=\\\\\"45077\\\\\"> \r\n" +
                        "  <Leaders> \r\n" +
                        "    <Leader Type=\\\\\"1\\\\\"> \r\n" +
                        "      <Polyline ID=\\\\\"0\\\\\" Type=\\\\\"1\\\\\" Min=\\\\\"0\\\\\" Max=\\\\\"0\\\\\"> \r\n" +
                        "        <Point X=STARTPNT/> " +
                        " \r\n" +
                        "        <Point X=ENDPNT/> \r\n" +
                        "      </Polyline> \r\n" +
                        "    </Leader> \r\n" +
                        "  </Leaders> " +
                        " \r\n" +
                        "  <CompositeTexts> \r\n" +
                        "    <CompositeText> \r\n" +
                        "      <Texts> \r\n" +
                        "        <Text Value=\\\\\"TEXTVALUE\\\\\"> \r\n" +
                        "          <Location>ENDLOCATION</Location> \r\n" +
                        "        </Text> \r\n" +
                        "      </Texts> \r\n" +
                        "    </CompositeText> \r\n" +
                        "  </CompositeTexts> " +
                        " \r\n" +
                        "  <Attributes> \r\n" +
                        "    <Attribute Key=\\\\\"CreateTime\\\\\" Value=\\\\\"31-10-2017 02:48:58\\\\\"/> " +
                        " \r\n" +
                        "    <Attribute Key=\\\\\"Guid\\\\\" Value=\\\\\"B2149929-84FA-431c-A0B8-26F19E2AF2DB\\\\\"/> " +
                        " \r\n" +
                        "    <Attribute Key=\\\\\"UserName\\\\\" Value=\\\\\"DEMO-PC\\\\\"/> \r\n" +
                        "  </Attributes> \r\n" +
                        "</SequenceNote>";
                    createModel = System.Text.RegularExpressions.Regex.Replace(createModel, "ENDPNT", strEndPointPar, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    createModel = System.Text.RegularExpressions.Regex.Replace(createModel, "STARTPNT", strStartPointPar, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    createModel = System.Text.RegularExpressions.Regex.Replace(createModel, "ENDLOCATION", strLoc, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // The text is inserted as a regex replacement string, so a "$" in the value is
                    // read as a substitution token. It is also not XML-escaped.
                    createModel = System.Text.RegularExpressions.Regex.Replace(createModel, "TEXTVALUE", Value, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // This strips every backslash from the assembled XML, including any
                    // backslashes in the user's text.
                    createModel = System.Text.RegularExpressions.Regex.Replace(createModel, "\\\\", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    sViewFrame.MarcoProcessor.CreateNotesFromXmlString(createModel, 2);
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            // This also returns true when the frame, value or path is null or empty, because only
            // the no-box case and exceptions return false.
            return true;
        }

        public static void OpenUrlFile(string remoteUrl, string parameters, bool bGet, bool bCloseCurFile, SViewFrame sViewFrame)
        {
            if (remoteUrl == null || remoteUrl == "")
                return;

            var view = sViewFrame.GetViewControl();
            if (view == null)
                return;

            // The current file is closed before the remote load starts, so a failed request leaves
            // the view empty.
            if(bCloseCurFile)
                sViewFrame.CloseFile(0);

            var commucations = new List<PlatformInfo>();
            PlatformInfo platFormInfo = new PlatformInfo();
            platFormInfo.assebmlyName = "*";
            platFormInfo.fileName = "assembly";
            platFormInfo.urlPath = remoteUrl;
            platFormInfo.parameters = parameters;
            platFormInfo.bGet = bGet;
            commucations.Add(platFormInfo);
            view.CommucatorManager.ExecuteCommucators(commucations);
        }

        /// <summary>
        /// 打开文本注释操作
        /// </summary>
        /// <param name="sViewFrame"></param>
        public static void OpenTextNoteCommand(SViewFrame sViewFrame)
        {
            sViewFrame.GetToolbarBottom().GetNoteControl().OpenTextNoteCommand();
        }

        /// <summary>
        /// 关闭文本注释操作
        /// </summary>
        /// <param name="sViewFrame"></param>
        public static void CloseTextNoteCommand(SViewFrame sViewFrame)
        {
            sViewFrame.GetToolbarBottom().GetNoteControl().CloseTextNoteCommand();
        }

        public static string FromNoteJson(SViewFrame sViewFrame, string jsonStr)
        {
            return sViewFrame.LoadNoteFromString(jsonStr);
        }

        public static string ToNoteJson(SViewFrame sViewFrame, string jsonStr)
        {
            return sViewFrame.GetNoteJsonString(jsonStr);
        }

        public static void SetViewParameter(SViewFrame sViewFrame, int viewID, string name, string value)
        {
            if (sViewFrame != null)
            {
                sViewFrame.SetParameter(name, value);
            }
        }

        public static void MultiClip(SViewFrame sViewFrame, int viewID, string paramJson)
        {
            if (sViewFrame != null)
            {
                try
                {
                    JObject jParams = JObject.Parse(paramJson);
                    string directionX = jParams.SelectToken("directionX").ToString();
                    string positionX = jParams.SelectToken("positionX").ToString();
                    string directionY = jParams.SelectToken("directionY").ToString();
                    string positionY = jParams.SelectToken("positionY").ToString();
                    string directionZ = jParams.SelectToken("directionZ").ToString();
                    string positionZ = jParams.SelectToken("positionZ").ToString();
                    // bool.Parse accepts only "True"/"False" in any case. Newtonsoft writes JSON
                    // booleans as "True"/"False", so both raw booleans and those strings work.
                    bool showClipPlane = bool.Parse(jParams.SelectToken("showClipPlane").ToString());
                    bool showCutPlane = bool.Parse(jParams.SelectToken("showCutPlane").ToString());
                    bool reverseClip = bool.Parse(jParams.SelectToken("reverseClip").ToString());
                    // Direction values go through Convert.ToInt32 and positions through
                    // Convert.ToSingle with the current culture. Any bad value is logged and
                    // nothing is clipped.
                    sViewFrame.viewControl.SetMultiClipPlane(Convert.ToInt32(directionX), Convert.ToInt32(directionY), Convert.ToInt32(directionZ), Convert.ToSingle(positionX), Convert.ToSingle(positionY), Convert.ToSingle(positionZ), showCutPlane, showClipPlane, reverseClip);
                    sViewFrame.viewControl.Refresh();
                }
                catch (System.Exception ex)
                {
                    Log4N.LogHelper.WriteErrorLog("SView.OCXHelper.MultiClip..." + "Error" + ex);
                }
            }
        }
        public static void Clip(SViewFrame sViewFrame, int viewID, string paramJson)
        {
            if (sViewFrame != null)
            {
                try
                {
                    JObject jParams = JObject.Parse(paramJson);
                    string direction = jParams.SelectToken("direction").ToString();
                    string position = jParams.SelectToken("position").ToString();
                    bool showClipPlane = bool.Parse(jParams.SelectToken("showClipPlane").ToString());
                    bool showCutPlane = bool.Parse(jParams.SelectToken("showCutPlane").ToString());
                    bool reverseClip = bool.Parse(jParams.SelectToken("reverseClip").ToString());
                    sViewFrame.viewControl.SetClipPlane(Convert.ToInt32(direction), Convert.ToSingle(position), showCutPlane, showClipPlane, reverseClip);
                    sViewFrame.viewControl.Refresh();
                }
                catch (System.Exception ex)
                {
                    Log4N.LogHelper.WriteErrorLog("SView.OCXHelper.Clip..." + "Error" + ex);
                }
            }
        }

        public static void SetViewParameters(SViewFrame sViewFrame, int viewID, string paramJson)
        {
            if (sViewFrame != null)
            {
                try
                {
                    JObject jParams = JObject.Parse(paramJson);
                    // SelectToken returns null for a missing key, and that setting is left as it
                    // was.
                    string showBox = jParams.SelectToken("ShowBox")?.ToString();
                    if (showBox != null)
                    {
                        // When the key is present, ShowBox switches the draw mode to the white
                        // model, whatever its value. A present DrawMode key then overrides this.
                        sViewFrame.viewControl.SetDrawMode((int)SViewToolStates.whiteModel);
                    }
                    string multiSelect = jParams.SelectToken("MultiSelect")?.ToString();
                    if (multiSelect != null)
                    {
                        sViewFrame.viewControl.IsMultiSelect = Convert.ToBoolean(multiSelect);
                    }
                    string upDirection = jParams.SelectToken("UpDirection")?.ToString();
                    if (upDirection != null)
                    {
                        sViewFrame.viewControl.SetDefaultModelDirection(Convert.ToInt32(upDirection));
                    }
                    string autoSelectRotateCenter = jParams.SelectToken("AutoSelectRotateCenter")?.ToString();
                    if (autoSelectRotateCenter != null)
                    {
                        sViewFrame.viewControl.IsDesignatedRotation = Convert.ToBoolean(autoSelectRotateCenter);
                    }
                    string drawMode = jParams.SelectToken("DrawMode")?.ToString();
                    if (drawMode != null)
                    {
                        sViewFrame.viewControl.SetDrawMode(Convert.ToInt32(drawMode));
                    }
                    string modelSelectedColor = jParams.SelectToken("modelSelectedColor")?.ToString();
                    sViewFrame.viewControl.Refresh();
                }
                catch (System.Exception)
                {

                }
            }
        }

        public static void Explosive(SViewFrame sViewFrame, int viewID, string paramJson)
        {
            if (sViewFrame != null)
            {
                try
                {
                    // The explosion is reset to 0, 0 before the new type and position are applied.
                    // Any failure after this point leaves the view reset, and the exception is
                    // swallowed.
                    sViewFrame.viewControl.SetExplosiveView(0, 0, false);
                    paramJson = paramJson.ToLower();
                    // The whole JSON is lower-cased first, so keys must be written in lower case
                    // to match. For example, "ExplosiveParameter" becomes "explosiveparameter".
                    // String values are lower-cased too.
                    JObject jParams = (JObject)JObject.Parse(paramJson)["explosiveparameter"];
                    string explosiveType = jParams.SelectToken("type").ToString();
                    string explosivePosition = jParams.SelectToken("position").ToString();
                    sViewFrame.viewControl.SetExplosiveViewOriVersion(Convert.ToInt32(explosiveType), Convert.ToInt32(explosivePosition), false);
                    sViewFrame.viewControl.Refresh();
                }
                catch (System.Exception)
                {
                }
            }
        }
        #endregion
        public static void SetModelProperties(int viewID, string modelPath, string jsonStr, SViewFrame sViewFrame)
        {
            Dictionary<string, string> properties = PropertiesFromJson(jsonStr);
            if (properties != null)
                SetProperties(modelPath, properties, sViewFrame);
        }

        public static Dictionary<string, string> PropertiesFromJson(string jsonStr)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            // A null jsonStr throws here. An empty string gives an empty dictionary.
            if (jsonStr.Equals(""))
                return properties;

            JObject preData = JObject.Parse(jsonStr);
            JProperty item = (JProperty)preData.First;
            while (item != null)
            {
                string key = item.Name;
                try
                {
                    // Casting a non-scalar value (an object or array) to string throws, and that
                    // property is skipped. JSON null values are skipped as well. Duplicate keys
                    // would throw, but JObject.Parse does not produce them.
                    string value = (string)item.Value;
                    if (value == null)
                    {
                        item = (JProperty)item.Next;
                        continue;
                    }
                    properties.Add(key, value);
                }
                catch (System.Exception)
                {
                    item = (JProperty) item.Next;
                        continue;
                }
                item = (JProperty) item.Next;
            }
            return properties;
        }

        public static void SetProperties(string modelPath, Dictionary<string, string> properties, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                // Property methods take a path relative to "M3D|MAIN|". For example, "PATH|0" is
                // looked up as "M3D|MAIN|PATH|0".
                string fullPath = "M3D|MAIN|" + modelPath;
                SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
                if (m != null)
                {
                    SUserDefinedAttributeManager attriManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                    if (attriManager != null)
                    {
                        foreach (KeyValuePair<string, string> pair in properties)
                        {
                            attriManager.AddInstanceAttribute(m.GetInstanceId(), pair.Key, pair.Value);
                        }
                    }
                }
            }
        }

        public static string GetModelProperty(int viewID, string modelID, string name, SViewFrame sViewFrame)
        {
            string jsonValue = "";
            if (sViewFrame.viewControl == null)
                return jsonValue;
            string fullPath = "M3D|MAIN|" + modelID;
            SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
            if (m == null)
                return jsonValue;
            SUserDefinedAttributeManager attriManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (attriManager == null)
                return jsonValue;
            jsonValue = attriManager.GetInstanceAttribute(m.GetInstanceId(), name);
            return jsonValue;
        }

        public static int CreateModelView(int viewID, int type, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                // The name is built from the time down to hundredths of a second. Two views
                // created within the same hundredth get the same name.
                string name = System.DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-ff");
                // The view type is passed as the raw value 2 of SModelViewType.
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.Create((M3DCLI.SModelViewType)2, name);
                sViewFrame.viewControl.ModelViewManager.Add(view);
                return view.GetID();
            }
            return 0;
        }
        public static string ToModelViewJson(int viewID, string modelViewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(modelViewID))
            {
                return sViewFrame.GetModleViewJsonString(modelViewID);
            }
            return "";
        }
        public static string FromModelViewJson(int viewID, string jsonStr, SViewFrame sViewFrame)
        {
            if (sViewFrame != null && !string.IsNullOrEmpty(jsonStr))
            {
                return sViewFrame.CreateModelViewFromJson(jsonStr);
            }
            return "";
        }

        public static bool ShowToolbar(string toolbarName, bool visible, SViewFrame sViewFrame)
        {
            bool bRet = false;
            if (sViewFrame != null && !string.IsNullOrEmpty(toolbarName))
            {
                switch(toolbarName)
                {
                    case "AnnotationBar":
                        if(visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.toolbarBottom?.OpenNoteControl();
                        }
                        else
                        {
                            sViewFrame.toolbarBottom?.CloseNoteControl();
                        }
                        break;
                    case "TopBar":
                        ShowSViewGrid(sViewFrame);
                        sViewFrame.GetLayoutManager().ShowMainMenu(visible);
                        break;
                    case "RightBar":
                        ShowSViewGrid(sViewFrame);
                        sViewFrame.GetLayoutManager().ShowToolbar(visible);
                        break;
                    case "BottomBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            // The bottom bar's visibility is tied to the explosion button's
                            // checked state.
                            sViewFrame.buttonExplosion.IsChecked = visible;
                            sViewFrame.toolbarBottom.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.buttonExplosion.IsChecked = visible;
                            sViewFrame.toolbarBottom.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "ClipBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.toolbarBottom?.OpenClipPlaneControl();
                        }
                        else
                        {
                            sViewFrame.toolbarBottom?.CloseClipPlaneControl();
                        }
                        break;
                    case "ExplodBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.toolbarBottom?.BtnExplosiveAction();
                        }
                        else
                        {
                            sViewFrame.toolbarBottom?.BtnCloseExplosiveAction();
                        }
                        break;

                    case "MeasureBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.toolbarBottom?.OpenMeasureMenu();
                        }
                        else
                        {
                            sViewFrame.toolbarBottom?.CloseMeasureMenu();
                        }
                        break;
                    case "AnimateBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                            sViewFrame.toolbarBottom?.OpenAimateBar();
                        }
                        else
                        {
                            sViewFrame.toolbarBottom?.CloseAimateBar();
                        }
                        break;
                    case "WalkThroughBar":
                        if (visible)
                        {
                            ShowSViewGrid(sViewFrame);
                        }
                        else
                        {
                        }
                        break;
                    case "VRBar":
                        break;
                }
                bRet = true;
            }
            return bRet;
        }

        #region 动画控制
        public static void AnimationPlayALl(SViewFrame sViewFrame)
        {

            if (sViewFrame != null)
            {
                if (!sViewFrame.viewControl.GetAnimationPlayerManager().OpenFile())
                {
                    string message = (string)Application.Current.FindResource("NoAnimationFile");
                    UIHelper.ShowInfo(sViewFrame, (string)Application.Current.FindResource("MsgInfo"), message, (ToasterPosition)4, (ToasterAnimation)1, 10);
                }
                else
                {
                    var ac = new AnimationControl(sViewFrame);
                    ac.Play();
                }
            }
        }
        #endregion
        public static void ShowModelView(int viewID, int modelViewID, bool bAnimationPlay, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.ShowModelView(modelViewID, bAnimationPlay);
            }
        }

        public static string BomToJson(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.GetBoomJsonString();
            }
            return "";
        }

        public static string CreateHotSpot(int viewID, string locationX, string locationY, string name, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.CreateHostSpot(Convert.ToSingle(locationX), Convert.ToSingle(locationY), name);
            }
            return "";
        }

        public static void SetHotSpotImage(int viewID, string hotSpotId, string imagePath, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                sViewFrame.SetHotSpotImage(Convert.ToInt32(hotSpotId), imagePath);
            }
        }

        public static string ToHotSpotJson(int viewID, string hotSpotId, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.GetHotSpotJsonString(hotSpotId);
            }
            return null;
        }

        public static string FromHotSpotJson(int viewID, string hotSpotJson, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.LoadHotSpotFromJson(hotSpotJson);
            }
            return null;
        }

        public static bool RemoveHotSpot(int viewID, string hotSpotId, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.DeleteHostSpot(Convert.ToInt32(hotSpotId));
            }
            return false;
        }

        public static bool RemoveMeasure(int viewID, string measureShapeID, SViewFrame sViewFrame)
        {
            bool bRet = false;
            char[] delimiterChars = { ',' };
            // Measure IDs here are separated by ",", unlike the ";" used in the select methods.
            // ulong.Parse throws on an empty or non-numeric entry.
            String[] measureArray = measureShapeID.Split(delimiterChars);
            List<String> list = new List<String>(measureArray);
            ElviLio.Base.Native.MeasureManager manager = sViewFrame.viewControl.GetMeasureManager();
            foreach (String id in list)
            {
                ulong mid = ulong.Parse(id, CultureInfo.CurrentCulture);
                M3DCLI.SShape shape = manager.GetMeasureById(mid);
                M3DCLI.SMeasure m = (M3DCLI.SMeasure)shape;
                bRet = manager.Remove(m);
            }
            // Only the result of the last removal is returned.
            return bRet;
        }

        #region 模型操作
        public static void ModelSetColor(int viewID, string shapeID, string colorStr, SViewFrame sViewFrame)
        {
            System.Drawing.Color tmpColor = System.Drawing.ColorTranslator.FromHtml(colorStr);
            // Unlike the background colour, alpha is kept. "#80FF0000" gives m_a ≈ 0.502. The view
            // is not refreshed here.
            SyriNex.Color color = new SyriNex.Color() { m_r = tmpColor.R / 255f, m_g = tmpColor.G / 255f, m_b = tmpColor.B / 255f ,m_a = tmpColor.A/255f};

            string[] arr = shapeID.Split(',');
            foreach (string id in arr)
            {
                M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(id);
                if (model == null)
                {
                    continue;
                }
                //显示指定几何信息的颜色
                model.SetColor(color);
            }
        }
        #endregion

        public static bool RemoveModelView(int viewID, int modelViewID, SViewFrame sViewFrame)
        {
            bool bRet = false;
            if (sViewFrame != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                sViewFrame.viewControl.ModelViewManager.RemoveView(view);
                return true;
            }
            return bRet;
        }

        public static string ThreeGestureNoteToJson(SViewFrame sViewFrame, string jsonStr)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.GetThreeDGestureNoteJsonString(jsonStr);
            }
            return null;
        }

        public static string ThreeGestureNoteFromJson(SViewFrame sViewFrame, string jsonStr)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.CreateThreeDGestureNoteFromJson(jsonStr);
            }
            return null;
        }

        #region 动画
        public static void AnimationSpeed(SViewFrame sViewFrame, string speed)
        {
            if (sViewFrame != null)
            {
                sViewFrame.GetViewControl().GetAnimationPlayerManager().SetSpeed((float)Convert.ToDouble(speed));
            }
        }
        #endregion

        public static void SetOrbitMode(SViewFrame sViewFrame, int viewID, int modelType)
        {
            if (sViewFrame != null)
            {
                sViewFrame.GetViewControl().GetParameters().SetDefaultOrbitMode(modelType);
            }
        }

        public static void RestoreView(SViewFrame sViewFrame, int viewID)
        {
            if (sViewFrame != null)
            {
                sViewFrame.GetViewControl().RestoreView();
            }
        }

        #region 全局
        public static void SelectShapes(int viewID, string shapeIds, int type, SViewFrame sViewFrame)
        {
            switch (type)
            {
                case 1://OCXType.UserNote:
                    SelectUserNotes(shapeIds, false, sViewFrame);
                    break;
                case 2:// OCXType.Measure:
                    SelectMeasure(shapeIds, false, sViewFrame);
                    break;
                case 3:// OCXType.PMI:
                    SelectPMI(shapeIds, false, sViewFrame);
                    break;
                case 4:// OCXType.Hotspot:
                    SelectHotspot(shapeIds, false, sViewFrame);
                    break;
                case 5://OCXType.GeoData:
                    break;
            }
        }
        public static void DeselectShapes(int viewID, string shapeIds, int type, SViewFrame sViewFrame)
        {
            if (sViewFrame == null)
                return;
            switch (type)
            {
                case 1://OCXType.UserNote:
                    DeselectUserNotes(shapeIds, sViewFrame);
                    break;
                case 2:// OCXType.Measure:
                    DeselectMeasure(shapeIds, sViewFrame);
                    break;
                case 3:// OCXType.PMI:
                    DeselectPMI(shapeIds, sViewFrame);
                    break;
                case 4:// OCXType.Hotspot:
                    DeselectHotspot(shapeIds, sViewFrame);
                    break;
                case 5://OCXType.GeoData:
                    break;
            }
        }
        #endregion
        #region 用户批注
        public static void SelectUserNotes(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                if (bDeselectAll)
                {
                    // When bDeselectAll is true the selection is cleared first; SelectShapes
                    // always passes false.
                    sViewFrame.viewControl.Selector.Clear();
                }
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    // ulong.Parse throws on a non-numeric entry, which stops the remaining IDs.
                    // Shapes already selected are not added twice.
                    SAnnotation shape = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                    if (shape != null && !sViewFrame.viewControl.Selector.ShapeContain(shape))
                        sViewFrame.viewControl.Selector.AddShape(shape);
                }
            }
        }

        public static void DeselectUserNotes(string ids, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                SAnnotation shape = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                if (shape != null && sViewFrame.viewControl.Selector.ShapeContain(shape))
                    sViewFrame.viewControl.Selector.RemoveShape(shape);
            }
        }
        #endregion 用户批注
        #region 测量
        public static void SelectMeasure(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                SMeasure m = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(id));
                if (m != null && !sViewFrame.viewControl.Selector.ShapeContain(m))
                    sViewFrame.viewControl.Selector.AddShape(m);
            }
        }

        public static void DeselectMeasure(string ids, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                SMeasure m = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(id));
                if (m != null && sViewFrame.viewControl.Selector.ShapeContain(m))
                    sViewFrame.viewControl.Selector.RemoveShape(m);
            }
        }
        #endregion  测量
        #region PMI
        public static void SelectPMI(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                // The PMI list is fetched again for every ID. A null list ends the whole call
                // rather than skipping one ID.
                List<SPMIData> PMIs = sViewFrame.viewControl.GetPMIsData();
                if (PMIs == null)
                    return;
                foreach (SPMIData pmi in PMIs)
                {
                    if (pmi.GetID().ToString() == id)
                    {
                        sViewFrame.viewControl.Selector.AddShape(pmi);
                        break;
                    }
                }
            }
        }
        public static void DeselectPMI(string ids, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(ids, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                List<SPMIData> PMIs = sViewFrame.viewControl.GetPMIsData();
                if (PMIs == null)
                    return;
                foreach (SPMIData pmi in PMIs)
                {
                    if (pmi.GetID().ToString() == id)
                    {
                        sViewFrame.viewControl.Selector.RemoveShape(pmi);
                        break;
                    }
                }
            }
        }
        #endregion
        #region 热点
        public static void SelectHotspot(string hotspotIDs, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(hotspotIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                if (hotspots == null || hotspots.Count == 0)
                    return;
                foreach (SHotSpot hs in hotspots)
                {
                    // Hotspots are matched by the ID of their image shape, and that image is what
                    // goes into the selector.
                    if (hs.hotspotImage.GetID().ToString() == id && !sViewFrame.viewControl.Selector.ShapeContain(hs.hotspotImage))
                    {
                        sViewFrame.viewControl.Selector.AddShape(hs.hotspotImage as SShape);
                        break;
                    }
                }
            }
        }
        public static void DeselectHotspot(string hotspotIDs, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;
            //分割多个模型路径
            string[] dArray = System.Text.RegularExpressions.Regex.Split(hotspotIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            //逐个执行
            foreach (string id in dArray)
            {
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                if (hotspots == null || hotspots.Count == 0)
                    return;
                foreach (SHotSpot hs in hotspots)
                {
                    if (hs.hotspotImage.GetID().ToString() == id && sViewFrame.viewControl.Selector.ShapeContain(hs.hotspotImage))
                    {
                        sViewFrame.viewControl.Selector.RemoveShape(hs.hotspotImage as SShape);
                        break;
                    }
                }
            }
        }
        #endregion  热点 
        public static string GetSelectedShapes(int viewID, int type, SViewFrame sViewFrame)
        {
            string listResult = "";
            switch (type)
            {
                case 1:
                    listResult = GetSelectedUserNotes(sViewFrame);
                    break;
                case 2:
                    listResult = GetSelectedMeasure(sViewFrame);
                    break;
                case 3:
                    listResult = GetSelectedPMI(sViewFrame);
                    break;
                case 4:
                    listResult = GetSelectedHotspot(sViewFrame);
                    break;
                case 5:
                    break;
            }
            return listResult;
        }
        public static string GetSelectedUserNotes(SViewFrame sViewFrame)
        {
            string strIds = "";
            if (sViewFrame.viewControl == null)
                return strIds;
            List<SAnnotation> notes = sViewFrame.viewControl.AnnotationManager.Annotations;
            foreach (SAnnotation pNote in notes.ToArray())
            {
                if (pNote != null && sViewFrame.viewControl.Selector.ShapeContain(pNote))
                {
                    // Note and measure IDs are reported with GetCreateID, while selection and
                    // lookup use GetAnnotation/GetMeasureById on the parsed value.
                    strIds += pNote.GetCreateID().ToString();
                    strIds += ";";
                }
            }
            // This trims the single trailing ";". For example, "3;7;" becomes "3;7".
            if (strIds != "" && strIds.LastIndexOf(';') == strIds.Length - 1)
                strIds = strIds.Substring(0, strIds.Length - 1);
            return strIds;
        }
        public static string GetSelectedMeasure(SViewFrame sViewFrame)
        {
            string strIds = "";
            if (sViewFrame.viewControl == null)
                return strIds;
            List<SMeasure> measures = sViewFrame.viewControl.GetMeasureManager().GetMeasures();
            foreach (SMeasure pMeasure in measures.ToArray())
            {
                if (pMeasure != null && sViewFrame.viewControl.Selector.ShapeContain(pMeasure))
                {
                    strIds += pMeasure.GetCreateID().ToString();
                    strIds += ";";
                }
            }
            if (strIds != "" && strIds.LastIndexOf(';') == strIds.Length - 1)
                strIds = strIds.Substring(0, strIds.Length - 1);
            return strIds;
        }
        public static string GetSelectedPMI(SViewFrame sViewFrame)
        {
            string strIds = "";
            if (sViewFrame.viewControl == null)
                return strIds;
            SModel top = sViewFrame.viewControl.GetTopModel();
            ArrayList PMIs = top.GetPMIList();
            foreach (SPMIData pPMI in PMIs.ToArray())
            {
                if (pPMI != null)
                {
                    if (SelectorIsContainShape(pPMI, sViewFrame))
                    {
                        strIds += pPMI.GetID().ToString();
                        strIds += ";";
                    }
                }
            }
            if (strIds != "" && strIds.LastIndexOf(';') == strIds.Length - 1)
                strIds = strIds.Substring(0, strIds.Length - 1);
            return strIds;
        }
        public static string GetSelectedHotspot(SViewFrame sViewFrame)
        {
            string strIds = "";
            if (sViewFrame.viewControl == null)
                return strIds;
            List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
            if (hotspots == null)
                return strIds;
            foreach (SHotSpot pHS in hotspots.ToArray())
            {
                if (pHS != null && sViewFrame.viewControl.Selector.ShapeContain(pHS.hotspotImage))
                {
                    strIds += pHS.hotspotImage.GetID().ToString();
                    strIds += ";";
                }
            }
            if (strIds != "" && strIds.LastIndexOf(';') == strIds.Length - 1)
                strIds = strIds.Substring(0, strIds.Length - 1);
            return strIds;
        }

        public static bool SelectorIsContainShape(SShape shape, SViewFrame sViewFrame)
        {
            if (shape == null)
                return false;
            bool ret = false;
            List<SShape> allShapes = sViewFrame.viewControl.Selector.GetShapes();
            foreach (SShape s in allShapes.ToArray())
            {
                // Containment is decided by comparing IDs, not by reference.
                if (s.GetID() == shape.GetID())
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        public static bool ModelIsAssembly(int viewID, string modelID, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return false;
            SModel m = sViewFrame.viewControl.GetModelBySVLPath(modelID);
            if (m == null)
                return false;
            return m.IsAssembly();
        }

        public static string GetModelProperties(int viewID, string modelID, SViewFrame sViewFrame)
        {
            string jsonValue = "";
            if (sViewFrame.viewControl == null)
                return "";
            string fullPath = "M3D|MAIN|" + modelID;
            SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
            if (m == null)
                return "";
            SUserDefinedAttributeManager attriManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (attriManager == null)
                return "";
            Dictionary<string, SUserDefinedAttribute> dic = attriManager.GetInstanceAttributes(m.GetInstanceId());
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var kv in dic)
                result.Add(kv.Value.attributeTitle, kv.Value.attributeValue);
            jsonValue = PropertiesToJson(result);
            return jsonValue;
        }

        public static string PropertiesToJson(Dictionary<string, string> properties)
        {
            string jsonStr = "";

            if (properties == null)
                return jsonStr;

            JObject preData = new JObject();
            foreach (KeyValuePair<string, string> pair in properties)
                preData.Add(pair.Key, pair.Value);
            return preData.ToString();
        }

        public static void RefreshWindow(int viewID, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                sViewFrame.viewControl.Refresh();
            }
        }

        public static void ModelSetName(int viewID, string modelPath, string name, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModel m = sViewFrame.viewControl.GetModelBySVLPath(modelPath);
                sViewFrame.viewControl.ModelManager.ReName(m, name);
            }
        }



        public static void ModelRestore(int viewID, string modelPaths, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                string[] dArray = System.Text.RegularExpressions.Regex.Split(modelPaths, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                Queue<string> arrPaths = new Queue<string>();
                // An entry that is the root path itself ("PATH|0") restores the whole top model and
                // ignores the other entries.
                if (Array.Exists(dArray, p => p == "PATH|0" || p == "M3D|MAIN|PATH|0"))
                {
                    SModel topModel = sViewFrame.viewControl.GetTopModel();
                    if (topModel != null)
                    {
                        topModel.Restore(true);
                    }
                }
                else
                {
                    foreach (string id in dArray)
                    {
                        string path = id;
                        if (string.IsNullOrEmpty(id))
                        {
                            continue;
                        }
                        // IDs without the "M3D|MAIN|" prefix get it added. For example,
                        // "PATH|0|PATH|5" becomes "M3D|MAIN|PATH|0|PATH|5".
                        if (id.Length <= 9 || id.Substring(0, 9) != "M3D|MAIN|")
                        {
                            path = "M3D|MAIN|" + id;
                        }
                        SModel m = sViewFrame.viewControl.GetModelBySVLPath(path);
                        if (m != null)
                        {
                            m.Restore(true);
                        }
                    }

                }
                sViewFrame.viewControl.updateScreenBox();
                sViewFrame.viewControl.Refresh();
                // The selection is cleared after the restore and refresh.
                sViewFrame.viewControl.Selector.Clear();
            }
        }

        public static void SetModelProperty(int viewID, string modelPath, string name, string value, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                string fullPath = "M3D|MAIN|" + modelPath;
                SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
                if (m != null)
                {
                    SUserDefinedAttributeManager attriManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                    if (attriManager != null)
                    {
                        attriManager.AddInstanceAttribute(m.GetInstanceId(), name, value);
                    }
                }
            }
        }

        public static bool ModelRemoveProperty(int viewID, string modelPath, string propertyName, SViewFrame sViewFrame)
        {
            bool bRet = false;
            if (sViewFrame.viewControl == null)
                return bRet;
            string fullPath = "M3D|MAIN|" + modelPath;
            SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
            if (m != null)
            {
                SUserDefinedAttributeManager attriManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                if (attriManager != null)
                {
                    attriManager.DeleteInstanceAttribute(m.GetInstanceId(), propertyName);
                    bRet = true;
                    return bRet;
                }
            }
            return bRet;
        }

        public static string GetModelViews(SViewFrame sViewFrame, int viewID)
        {
            string strReturn = "";
            if (sViewFrame.viewControl != null)
            {
                List<M3DCLI.SModelView> viewList = sViewFrame.viewControl.ModelViewManager.GetViews();
                for (int i = 0; i < viewList.Count; ++i)
                {
                    M3DCLI.SModelView view = viewList[i];
                    if (view != null)
                    {
                        // The output format is "id,name" pairs separated by ";". For example,
                        // "1,Front;2,Top".
                        if (strReturn != "")
                        {
                            strReturn += ";";
                        }
                        strReturn += view.GetID().ToString();
                        strReturn += ",";
                        strReturn += view.GetName();
                    }
                }
            }
            return strReturn;
        }

        public static int GetCurrentModelView(SViewFrame sViewFrame, int viewID)
        {
            // 0 is returned when there is no view control or no current view.
            int modlViewID = 0;
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.GetCurrentModelView();
                if (view != null)
                {
                    modlViewID = view.GetID();
                }
            }
            return modlViewID;
        }

        public static int GetDefaultModelView(SViewFrame sViewFrame, int viewID)
        {
            int modlViewID = 0;
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetInitModelView();
                if (view != null)
                {
                    modlViewID = view.GetID();
                }
                else
                {
                    modlViewID = 0;
                }
            }
            return modlViewID;
        }

        public static void SetDefaultModelView(SViewFrame sViewFrame, int viewID, int modelViewID)
        {
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                if (view != null)
                {
                    sViewFrame.viewControl.ModelViewManager.SetInitModelView(view);
                }
            }
        }


        public static string ModelViewGetPMIs(SViewFrame sViewFrame, int viewID, int modelViewID)
        {
            string strPMIs = "";
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                if (view != null)
                {
                    //有可能PMIList为空的情况
                    ArrayList PMIList = view.GetPMIList();
                    // The elements of the ArrayList are unboxed as int, so a non-int entry throws
                    // an invalid cast.
                    foreach (int PMI in PMIList)
                    {
                        strPMIs += PMI.ToString();
                        strPMIs += ";";
                    }
                    //去掉多余的分隔符
                    if (strPMIs != "" && strPMIs.LastIndexOf(';') == strPMIs.Length - 1)
                    {
                        strPMIs = strPMIs.Substring(0, strPMIs.Length - 1);
                    }
                }
            }
            return strPMIs;
        }

        public static string ModelViewGetNotes(SViewFrame sViewFrame, int viewID, int modelViewID)
        {
            string strNotes = "";
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                if (view != null)
                {
                    ArrayList noteList = view.GetNoteList();
                    //序列化转换string
                    foreach (int noteId in noteList)
                    {
                        strNotes += noteId.ToString();
                        strNotes += ";";
                    }
                    //去掉多余的分隔符
                    if (strNotes != "" && strNotes.LastIndexOf(';') == strNotes.Length - 1)
                    {
                        strNotes = strNotes.Substring(0, strNotes.Length - 1);
                    }
                }
            }
            return strNotes;
        }

        public static string ModelViewGetModels(SViewFrame sViewFrame, int viewID, int modelViewID)
        {
            string strModels = "";
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                if (view != null)
                {
                    Dictionary<int, SInstanceAttribute> dict = view.GetInstanceAttributeDictionary();
                    if (dict != null)
                    {
                        foreach (KeyValuePair<int, SInstanceAttribute> pair in dict)
                        {
                            strModels += pair.Value.GetPlcPath();
                            strModels += ";";
                        }
                    }
                    //去掉多余的分隔符
                    if (strModels != "" && strModels.LastIndexOf(';') == strModels.Length - 1)
                    {
                        strModels = strModels.Substring(0, strModels.Length - 1);
                    }
                }
            }
            return strModels;
        }

        public static string ModelViewGetClips(SViewFrame sViewFrame, int viewID, int modelViewID)
        {
            string strSections = "";
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SModelView view = sViewFrame.viewControl.ModelViewManager.GetView(modelViewID);
                if (view != null)
                {
                    ArrayList dict = view.GetSectionList();
                    foreach (int sectionId in dict)
                    {
                        strSections += sectionId.ToString();
                        strSections += ";";
                    }

                    //去掉多余的分隔符
                    if (strSections != "" && strSections.LastIndexOf(';') == strSections.Length - 1)
                    {
                        strSections = strSections.Substring(0, strSections.Length - 1);
                    }
                }
            }
            return strSections;
        }

        public static string ModelGetAllPMIs(SViewFrame sViewFrame, int viewID, string modelPath)
        {
            string strPMIs = "";
            if (sViewFrame.viewControl != null)
            {
                if (modelPath != "")
                {
                    string fullPath = "M3D|MAIN|" + modelPath;
                    M3DCLI.SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
                    if (m != null)
                    {
                        ArrayList pmiPathes = m.GetPMIList();
                        foreach (SPMIData pmi in pmiPathes)
                        {
                            strPMIs += pmi.GetID().ToString();
                            strPMIs += ";";
                        }
                    }
                }
                else
                {
                    // An empty modelPath walks the whole tree from the top model recursively. A
                    // non-empty one lists only that model's own PMIs.
                    GetModelPmis(sViewFrame.viewControl.GetTopModel(), ref strPMIs);
                }
                //去掉多余的分隔符
                if (strPMIs != "" && strPMIs.LastIndexOf(';') == strPMIs.Length - 1)
                {
                    strPMIs = strPMIs.Substring(0, strPMIs.Length - 1);
                }
            }
            return strPMIs;
        }

        public static void GetModelPmis(M3DCLI.SModel model, ref string strPMIs)
        {
            if (model != null)
            {
                ArrayList list = model.GetPMIList();
                foreach (SPMIData pmi in list)
                {
                    strPMIs += pmi.GetID().ToString();
                    strPMIs += ";";
                }
                if (model.GetChildren() != null)
                {
                    foreach (M3DCLI.SModel child in model.GetChildren())
                    {
                        GetModelPmis(child, ref strPMIs);
                    }
                }
            }
        }

        public static string ModelGetAllNotes(SViewFrame sViewFrame, int viewID, string modelPath)
        {
            string strNotes = "";
            if (sViewFrame.viewControl != null)
            {
                if (modelPath != "")
                {
                    string fullPath = "M3D|MAIN|" + modelPath;
                    M3DCLI.SModel m = sViewFrame.viewControl.GetModelByPath(fullPath);
                    if (m == null)
                    {
                        return strNotes;
                    }
                }
                else
                {

                }
            }


            // This always returns an empty string; the lookup only decides whether to return
            // early.
            return strNotes;
        }
        public static void RemoveNote(SViewFrame sViewFrame, int viewID, string noteIDs)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(noteIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    sViewFrame.viewControl.AnnotationManager.DeleteAnnotation(ulong.Parse(id));
                }
            }
        }
        public static void RewindAnimation(SViewFrame sViewFrame, int viewID)
        {
            if (sViewFrame.viewControl != null && sViewFrame.viewControl.SAManager != null)
            {
                // Rewind calls Resume on the player.
                sViewFrame.viewControl.GetAnimationPlayerManager().Resume();
            }
        }
        public static bool AnimationIsPlaying(SViewFrame sViewFrame, int viewID)
        {
            if (!sViewFrame.viewControl.GetAnimationPlayerManager().IsPlaying())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool ExistAnimation(SViewFrame sViewFrame, int viewID)
        {

            // This calls OpenFile to test whether animation exists, so checking has the side
            // effect of opening the animation file.
            if (!sViewFrame.viewControl.GetAnimationPlayerManager().OpenFile())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool GetVisible(SViewFrame sViewFrame, int viewID, string shapeID, int shapeType)
        {
            bool bValue = false;
            if (sViewFrame.viewControl != null)
            {
                switch (shapeType)
                {
                    case 1: // OCXType.UserNote:
                        bValue = GetUserNoteVisible(shapeID, sViewFrame);
                        break;
                    case 2: //OCXType.Measure:
                        bValue = GetMeasureVisible(shapeID, sViewFrame);
                        break;
                    case 3: //OCXType.PMI:
                        bValue = GetPMIVisible(shapeID, sViewFrame);
                        break;
                    case 4: //OCXType.Hotspot:
                        bValue = GetHotspotVisible(shapeID, sViewFrame);
                        break;
                    case 5: //OCXType.GeoData:
                        bValue = GetGeoGeometryDataVisible(shapeID, sViewFrame);
                        break;
                }
            }
            return bValue;
        }
        public static bool GetUserNoteVisible(string shapeID, SViewFrame sViewFrame)
        {
            bool bValue = false;
            // Unlike the other visibility getters, there is no check on viewControl here, and a
            // non-numeric ID throws.
            M3DCLI.SAnnotation note = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(shapeID));
            if (note != null)
            {
                bValue = note.Visible();
            }
            return bValue;
        }
        public static bool GetMeasureVisible(string shapeID, SViewFrame sViewFrame)
        {
            bool bValue = false;
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SMeasure measure = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(shapeID));
                if (measure != null)
                {
                    bValue = measure.Visible();
                }
            }
            return bValue;
        }
        public static bool GetPMIVisible(string shapeID, SViewFrame sViewFrame)
        {
            bool bValue = false;
            if (sViewFrame.viewControl != null)
            {
                List<SPMIData> PMIs = sViewFrame.viewControl.GetPMIsData();
                if (PMIs != null)
                {
                    foreach (SPMIData pmi in PMIs)
                    {
                        if (pmi.GetID().ToString() == shapeID)
                        {
                            bValue = pmi.Visible();
                            break;
                        }
                    }
                }
            }
            return bValue;
        }
        public static bool GetHotspotVisible(string shapeID, SViewFrame sViewFrame)
        {
            bool bValue = false;
            if (sViewFrame.viewControl != null)
            {
                List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                if (hotspots == null || hotspots.Count == 0)
                    return bValue;
                foreach (SHotSpot hs in hotspots)
                {
                    if (hs.hotspotImage.GetID().ToString() == shapeID)
                    {
                        bValue = hs.IsVisible();
                        break;
                    }
                }
            }
            return bValue;
        }
        public static bool GetGeoGeometryDataVisible(string shapeID, SViewFrame sViewFrame)
        {
            bool bValue = false;
            if (sViewFrame.viewControl != null)
            {
                M3DCLI.SShape shape = (M3DCLI.SShape)sViewFrame.viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(shapeID));
                if (shape != null)
                {
                    bValue = shape.Visible();
                }
            }
            return bValue;
        }

        public static void SetVisible(SViewFrame sViewFrame, int viewID, string shapeID, int shapeType, bool visible)
        {
            if (sViewFrame.viewControl != null)
            {
                switch (shapeType)
                {
                    case 1: //OCXType.UserNote:
                        SetUserNoteVisible(shapeID, visible, sViewFrame);
                        break;
                    case 2: //OCXType.Measure:
                        SetMeasureVisible(shapeID, visible, sViewFrame);
                        break;
                    case 3: //OCXType.PMI:
                        SetPMIVisible(shapeID, visible, sViewFrame);
                        break;
                    case 4: //OCXType.Hotspot:
                        SetHotspotVisible(shapeID, visible, sViewFrame);
                        break;
                    case 5: //OCXType.GeoData:
                        SetGeoGeometryDataVisible(shapeID, visible, sViewFrame);
                        break;
                }
            }
        }

        public static void SetUserNoteVisible(string shapeIDs, bool bVisible, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    SAnnotation note = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                    if (note != null)
                    {
                        note.SetVisible(bVisible);
                    }
                }
            }
        }
        public static void SetMeasureVisible(string shapeIDs, bool bVisible, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SMeasure measure = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(id));
                    if (measure != null)
                    {
                        measure.SetVisible(bVisible);
                    }
                }
            }
        }
        public static void SetPMIVisible(string shapeIDs, bool bVisible, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    List<SPMIData> PMIs = sViewFrame.viewControl.GetPMIsData();
                    if (PMIs != null)
                    {
                        foreach (SPMIData pmi in PMIs)
                        {
                            if (pmi.GetID().ToString() == id)
                            {
                                pmi.SetVisible(bVisible);
                                break;
                            }
                        }
                    }
                }
            }
        }
        public static void SetHotspotVisible(string shapeIDs, bool bVisible, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                    // An empty hotspot list stops the loop here (break), while the select methods
                    // return at the same point.
                    if (hotspots == null || hotspots.Count == 0)
                        break;
                    foreach (SHotSpot hs in hotspots)
                    {
                        if (hs.hotspotImage.GetID().ToString() == id)
                        {
                            hs.SetVisible(bVisible);
                            break;
                        }
                    }
                }
            }
        }
        public static void SetGeoGeometryDataVisible(string shapeIDs, bool bVisible, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SShape shape = (M3DCLI.SShape)sViewFrame.viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(id));
                    if (shape != null)
                    {
                        shape.SetVisible(bVisible);
                    }
                }
            }
        }
        public static string GetColor(SViewFrame sViewFrame, int viewID, string shapeIDs, int shapeType )
        {
            string strBRG = "";
            if (sViewFrame.viewControl != null)
            {
                switch (shapeType)
                {
                    case 1://OCXType.UserNote:
                        break;
                    case 2://OCXType.Measure:
                        break;
                    case 3://OCXType.PMI:
                        break;
                    case 4://OCXType.Hotspot:
                        break;
                    case 5://OCXType.GeoData:
                        strBRG = GetGeometryDataColor(shapeIDs, sViewFrame);
                        break;
                }
            }
            return strBRG;
        }


        public static string GetGeometryDataColor(string shapeIDs, SViewFrame sViewFrame)
        {
            string strBRG = "";
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SShape shape = (M3DCLI.SShape)sViewFrame.viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(id));
                    if (shape != null)
                    {
                        SyriNex.Color color = shape.GetColor();
                        if (color != null)
                        {
                            // The BGR value is built from 0..1 channels. For example, r=1, g=0,
                            // b=0.5 gives 255*65536 + 127 = 0xFF007F (float, truncated). A channel
                            // of -1 is left out.
                            float floatColorBGR = 0;
                            if (color.m_r != -1)
                                floatColorBGR += color.m_r * 256 * 256 * 255;
                            if (color.m_g != -1)
                                floatColorBGR += color.m_g * 256 * 255;
                            if (color.m_b != -1)
                                floatColorBGR += color.m_b * 255;
                            strBRG += "0x" + String.Format("{0:X6}", (int)floatColorBGR);
                        }
                        
                    }
                    // Every ID adds a ";", even when its shape is not found, so positions in the
                    // output line up with the input list.
                    strBRG += ";";
                }
                //去掉多余的分隔符
                if (strBRG != "" && strBRG.LastIndexOf(';') == strBRG.Length - 1)
                {
                    strBRG = strBRG.Substring(0, strBRG.Length - 1);
                }
            }
            return strBRG;
        }
        public static void SetColor(SViewFrame sViewFrame, int viewID, string shapeIDs, int shapeType, string colorStr )
        {
            if (sViewFrame.viewControl != null)
            {
                System.Drawing.Color tmpColor = System.Drawing.ColorTranslator.FromHtml(colorStr);
                // Only note (1) and geometry (5) colours are applied; the other types are accepted
                // and ignored.
                SyriNex.Color color = new SyriNex.Color() { m_r = tmpColor.R / 255f, m_g = tmpColor.G / 255f, m_b = tmpColor.B / 255f, m_a = tmpColor.A / 255f };
                switch (shapeType)
                {
                    case 1://OCXType.UserNote:
                        SetUserNoteColor(shapeIDs, color, sViewFrame);
                        break;
                    case 2://OCXType.Measure:
                        break;
                    case 3://OCXType.PMI:
                        break;
                    case 4://OCXType.Hotspot:
                        break;
                    case 5://OCXType.GeoData:
                        SetGeometryData(shapeIDs, color, sViewFrame);
                        break;
                }
            }
        }
        public static void SetUserNoteColor(string shapeIDs, SyriNex.Color color, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SAnnotation note = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(id));
                    if (note != null)
                    {
                        note.SetColor(color);
                    }
                }
            }
        }
        public static void SetGeometryData(string shapeIDs, SyriNex.Color color, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl != null)
            {
                //分割多个模型路径
                string[] dArray = System.Text.RegularExpressions.Regex.Split(shapeIDs, ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                //逐个执行
                foreach (string id in dArray)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }
                    M3DCLI.SShape shape = (M3DCLI.SShape)sViewFrame.viewControl.GetGeometryModelManager().GetGeoDataByID(ulong.Parse(id));
                    if (shape != null)
                    {
                        shape.SetColor(color);
                    }
                }
            }
        }

        public static float GetAlpha(SViewFrame sViewFrame, int viewID, string shapeID)
        {
            float fValue = (float)0;
            if (sViewFrame != null && !string.IsNullOrEmpty(shapeID))
            {
                M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(shapeID);
                if (model != null)
                {
                    fValue = model.GetAlpha();
                }
            }
            return fValue;
        }
        #region BOM

        public static string InsertBomTo(SViewFrame sViewFrame, int viewID, string parentPath, int pos, string filePath)
        {
            if (sViewFrame != null && filePath != null && parentPath != null)
            {
            }
            return "";
        }

        public static void RemoveBom(SViewFrame sViewFrame, int viewID, string shapeIDs)
        {
        }
        #endregion

        public static string GetParameters(SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return "";
            SViewParameters pParams = sViewFrame.viewControl.GetParameters();
            if (pParams == null)
                return "";

            JObject preData = new JObject();
            preData.Add("language", pParams.InternationalLanguage);
            preData.Add("GLES", SViewParameters.OpenGlesVersion);
            preData.Add("defaultlayout", SViewDesignerParameters.Defaultlayout);
            preData.Add("clipPlaneColor", pParams.ClipPlaneColor.ToString());
            preData.Add("removeMode", pParams.RemoveMode);
            preData.Add("removeSize", pParams.RemoveSize);
            preData.Add("isMultiSelect", pParams.IsMulSelect);
            preData.Add("loadExternInfo", pParams.LoadExternInfo);
            preData.Add("IsShowPmi", pParams.IsShowPmi);
            preData.Add("IsModelView", pParams.IsModelView);
            preData.Add("useCullFace", pParams.UseCullFace);
            preData.Add("designerMode", (int)SViewDesignerParameters.DesignerMode);
            preData.Add("backgroundTopColor", pParams.BackgroundTopColor.ToString());
            // BackgroundBottomColor uses a Tostring member of its own type, not object.ToString.
            preData.Add("BackgroundBottomColor", pParams.BackgroundBottomColor.Tostring());
            preData.Add("backgroundTransparent", pParams.BackTransparent);
            preData.Add("AllowShowFPS", pParams.IsShowFps);
            string jsonStr = preData.ToString();
            return jsonStr;
        }

        public static void ModelSetWorldPosition(SViewFrame sViewFrame, int viewID, string modelID, string pos)
        {
            if (sViewFrame != null && modelID != "" && pos != "")
            {
                M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(modelID);
                if (model == null)
                {
                    M3DCLI.SModel topModel = sViewFrame.viewControl.GetTopModel();
                    if (topModel.GetSVLPath().Equals(modelID))
                    {
                        model = topModel;
                    }
                    else
                    {
                        if (topModel.GetChildren().Count > 0)
                        {
                            foreach (M3DCLI.SModel child in topModel.GetChildren())
                            {
                                if (child.GetSVLPath().Equals(modelID))
                                {
                                    model = child;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (model != null)
                {
                    try
                    {
                        JObject jParams = JObject.Parse(pos);
                        // Each coordinate key must be present and numeric; otherwise the exception
                        // is swallowed and the model stays where it was.
                        float positionX = (float)jParams["positionX"];
                        float positionY = (float)jParams["positionY"];
                        float positionZ = (float)jParams["positionZ"];
                        model.SetWorldPosition(positionX, positionY, positionZ);
                        sViewFrame.viewControl.Refresh();
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }


        public static string ModelGetWorldPosition(SViewFrame sViewFrame, int viewID, string modelID)
        {
            string responseResult = "";
            if (sViewFrame != null && modelID != "")
            {
                M3DCLI.SModel model = sViewFrame.viewControl.GetModelBySVLPath(modelID);
                if (model == null)
                {
                    M3DCLI.SModel topModel = sViewFrame.viewControl.GetTopModel();
                    if (topModel.GetSVLPath().Equals(modelID))
                    {
                        model = topModel;
                    }
                    else
                    {
                        if (topModel.GetChildren().Count > 0)
                        {
                            foreach (M3DCLI.SModel child in topModel.GetChildren())
                            {
                                if (child.GetSVLPath().Equals(modelID))
                                {
                                    model = child;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (model != null)
                {
                    SyriNex.Vector3 position = model.GetWorldPosition();
                    JObject preData = new JObject();
                    preData.Add("positionX", position.m_x);
                    preData.Add("positionY", position.m_y);
                    preData.Add("positionZ", position.m_z);
                    responseResult = preData.ToString();
                }
            }
            return responseResult;
        }

        public static void SetWheelDirection(SViewFrame sViewFrame, int viewID, int direction)
        {
            if (sViewFrame != null)
            {
                sViewFrame.viewControl.SetWheelDirection(direction);
            }
        }

        public static void FocusModel(SViewFrame sViewFrame, int viewID, string svlPath)
        {
            if (sViewFrame != null)
            {
                sViewFrame.FoucsModelBySvlPath(viewID, svlPath);
            }
        }

        public static string GetVersion(SViewFrame sViewFrame)
        {
            return "6.1";
        }
        public static string ToMeasureJson(SViewFrame sViewFrame, int viewID, string measureIDs)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.MeasureToJson(measureIDs);
            }
            return "";
        }

        public static string FromMeasureJson(SViewFrame sViewFrame, int viewID, string jsonStr)
        {
            if (sViewFrame != null)
            {
                return sViewFrame.MeasureFromJson(jsonStr);
            }
            return "";
        }

        public static void SetUpDirection(SViewFrame sViewFrame, int viewID, int axis)
        {
            if (sViewFrame != null)
            {
                sViewFrame.viewControl.SetDefaultModelDirection(axis);
                // The direction is written both to the viewer and to the parameters, and the view
                // is then restored so the new up axis takes effect.
                sViewFrame.viewControl.GetParameters().DefaultModelDirection = axis;
                sViewFrame.viewControl.RestoreView();
            }
        }
        public static void MaterialSetShiness(SViewFrame sViewFrame, int viewID, int shiness)
        {
            if (sViewFrame != null)
            {
                sViewFrame.SetMaterialShinness(shiness);
            }
        }
    }//class
}//namespace ElviLio.Frame
