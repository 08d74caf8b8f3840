/*
 * Takes a queue of annotation records filled through AddAnnotation. For each record it gathers
 * type, text, leader line, envelope, stub, fixed flag, both colors and three positions into a
 * keyed map. A note reader is built on the view control, and the map is serialized to JSON and
 * parsed back as a JObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using ElviLio.Base;
using ElviLio.Base.Extern;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Windows.Forms;

namespace ElviLio.Frame.Actions
{
    public class CreateAnnotationAction : ActionsJson
    {
        /// <summary>
        /// 添加或者撤销
        /// </summary>
        public bool Undo { set; get; }

        /// <summary>
        /// 要批注的批注数据
        /// </summary>
        public ArrayList jsonActionAnnotationList = null;

        public CreateAnnotationAction (SViewFrame sviewFrame)
            : base (sviewFrame)
        {
            jsonActionAnnotationList = new ArrayList ();
        }

        public void AddAnnotation (ActionAnnotation jsonActionAnnotation)
        {
            jsonActionAnnotationList.Add (jsonActionAnnotation);
        }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction ()
        {
            bool isSuccess = base.ExecuteAction ();
            if (!isSuccess)
                return false;

            return CreateAnnotation ();
        }


        private bool CreateAnnotation ()
        {
            // An empty queue or a missing view control fails the action before any record is read.
            if (sviewFrame.viewControl == null || jsonActionAnnotationList.Count <= 0)
                return false;

            bool isSuccess = true;
            if (isSuccess)
            {
                foreach (ActionAnnotation jsonActionAnnotation in jsonActionAnnotationList)
                {
                    // A null record ends the loop with false, after the records before it have
                    // already been processed.
                    if (jsonActionAnnotation == null)
                        return false;

                    //创建批注
                    var annoResult = new Dictionary<string, object> ();
                    // Newtonsoft serializes this dictionary as one JSON object whose eleven
                    // property names are exactly these keys.
                    annoResult.Add ("type", jsonActionAnnotation.Type);
                    annoResult.Add ("text", jsonActionAnnotation.Text);
                    annoResult.Add ("leaderLine", jsonActionAnnotation.LeaderLine);
                    annoResult.Add ("envelope", jsonActionAnnotation.Envelope);
                    annoResult.Add ("stub", jsonActionAnnotation.Stub);
                    annoResult.Add ("fixed", jsonActionAnnotation.Fixed);
                    annoResult.Add ("frameColor", jsonActionAnnotation.FrameColor);
                    annoResult.Add ("fillColor", jsonActionAnnotation.FillColor);
                    annoResult.Add ("annotationPos", jsonActionAnnotation.AnnotationPos);
                    annoResult.Add ("centerPos", jsonActionAnnotation.CenterPos);
                    annoResult.Add ("broadPos", jsonActionAnnotation.BroadPos);
                    SNoteReader notereader = new SNoteReader (sviewFrame.viewControl);
                    // Serializing and reparsing turns the record's field values into a JObject
                    // tree. A field value Newtonsoft cannot serialize throws here.
                    JObject jsondata = JObject.Parse (JsonConvert.SerializeObject (annoResult));
                }
            }
            return isSuccess;
        }
        #endregion
    }
}
