using M3DCLI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Builds annotations from the JSON that SAnnotationWriter and SNoteWriter write ({"notes":
    /// [...]}): each becomes a text note in the engine and joins the annotation manager.
    /// </summary>
    public class SNoteReader
    {
        protected SViewControl viewControl;
        /// <summary>
        /// The annotations the last read created, in their order.
        /// </summary>
        public List<SAnnotation> readerNoteList = new List<SAnnotation>();

        public SNoteReader(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        /// <summary>
        /// Returns the number of annotations created; -1 for JSON that can't be read.
        /// </summary>
        public unsafe int CreateAnnotationFromJSONString(string json)
        {
            JArray notesArray;
            try
            {
                notesArray = (JArray)JObject.Parse(json)["notes"];
            }
            catch (Exception)
            {
                return -1;
            }
            readerNoteList.Clear();
            if (notesArray == null)
                return 0;
            Viewer viewer = viewControl.GetNViewer();
            foreach (JObject noteObject in notesArray)
            {
                SMeasure note = new SMeasure();
                note.SetView(viewer);
                note.SetMeasureType(SMeasure.MEASURE_TEXT_NOTE);
                if (!note.CreateMeasure())
                    continue;
                SAnnotation annotation = new SAnnotation();
                annotation.SetView(viewer);
                annotation.SetNativeNoteObj((M3D.Annotation*)note.GetMeasureObj());
                annotation.SetCreateID((ulong)noteObject["createID"]);
                annotation.SetAnnotationType((int)noteObject["type"]);
                annotation.SetText((string)noteObject["text"]);
                JArray anchors = (JArray)noteObject["anchors"];
                annotation.SetFirstAnchorX((float)anchors[0]);
                annotation.SetFirstAnchorY((float)anchors[1]);
                annotation.SetSecondAnchorX((float)anchors[2]);
                annotation.SetSecondAnchorY((float)anchors[3]);
                annotation.SetThirdAnchorX((float)anchors[4]);
                annotation.SetThirdAnchorY((float)anchors[5]);
                annotation.SetHaveLenderLine((bool)noteObject["leaderLine"]);
                annotation.SetHaveEnvelope((bool)noteObject["envelope"]);
                annotation.SetHaveStub((bool)noteObject["stub"]);
                annotation.SetFixed((bool)noteObject["fixed"]);
                JObject attributes = noteObject["attributes"] as JObject;
                if (attributes != null)
                {
                    annotation.SetGUID((string)attributes["guid"]);
                    annotation.SetAuthor((string)attributes["author"]);
                }
                viewControl.AnnotationManager.Annotations.Add(annotation);
                readerNoteList.Add(annotation);
            }
            return readerNoteList.Count;
        }
    }

    /// <summary>
    /// Reads the .note entry of the open package into annotations.
    /// </summary>
    public class SAnnotationReader : SNoteReader
    {
        public SAnnotationReader(SViewControl viewControl) : base(viewControl)
        {
        }

        /// <summary>
        /// 读取批注文件 .note; -1 without a .note entry or readable JSON.
        /// </summary>
        public int ReadAnnotationFile()
        {
            string json = Loader.SVLXEntry.Read(viewControl.ReadFilePath, "note");
            if (json == null)
                return -1;
            return CreateAnnotationFromJSONString(json);
        }
    }
}
