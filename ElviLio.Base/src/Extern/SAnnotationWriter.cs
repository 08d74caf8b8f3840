/*
 * Turns the manager's annotation list into JSON with the static GetNotesText and stores it in the
 * package's "note" entry through Loader.SVLXEntry.Write, where SAnnotationReader later reads it
 * back. The writer keeps only the manager and package name given to its constructor, so the list
 * is read at the moment WriteAnnotationFile runs, not when the writer is made.
 */
using M3DCLI;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Writes the annotations of a SAnnotationManager as JSON into the .note entry of the package.
    /// </summary>
    public class SAnnotationWriter
    {
        private SAnnotationManager _annotationManager;
        private string svlxFileName;

        public SAnnotationWriter(SAnnotationManager annotationManager, string fileName)
        {
            _annotationManager = annotationManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 生成批注文件 .note
        /// </summary>
        public int WriteAnnotationFile()
        {
            // Returns 0 on success; -1 when there is no manager or package name, or when
            // SVLXEntry.Write reports failure.
            if (_annotationManager == null || string.IsNullOrEmpty(svlxFileName))
                return -1;
            return Loader.SVLXEntry.Write(svlxFileName, "note", GetNotesText(_annotationManager.Annotations)) ? 0 : -1;
        }

        /// <summary>
        /// Builds {"notes":[...]}, one object per annotation in list order; SNoteReader reads it.
        /// </summary>
        internal static string GetNotesText(List<SAnnotation> annotations)
        {
            JArray notesArray = new JArray();
            foreach (SAnnotation annotation in annotations)
            {
                JObject noteObject = new JObject();
                // SNoteReader casts createID to ulong and type to int, so these keys and their
                // value kinds must stay as written here.
                noteObject.Add("createID", new JValue(annotation.GetCreateID()));
                noteObject.Add("type", new JValue(annotation.GetAnnotationType()));
                noteObject.Add("text", new JValue(annotation.GetText()));
                // Six numbers in fixed order, X then Y for the first, second and third anchor; the
                // reader takes them back by index 0 to 5.
                JArray anchorArray = new JArray();
                anchorArray.Add(annotation.GetFirstAnchorX());
                anchorArray.Add(annotation.GetFirstAnchorY());
                anchorArray.Add(annotation.GetSecondAnchorX());
                anchorArray.Add(annotation.GetSecondAnchorY());
                anchorArray.Add(annotation.GetThirdAnchorX());
                anchorArray.Add(annotation.GetThirdAnchorY());
                noteObject.Add("anchors", anchorArray);
                noteObject.Add("leaderLine", new JValue(annotation.GetHaveLenderLine()));
                noteObject.Add("envelope", new JValue(annotation.GetHaveEnvelope()));
                noteObject.Add("stub", new JValue(annotation.GetHaveStub()));
                noteObject.Add("fixed", new JValue(annotation.GetFixed()));
                // guid and author sit in a nested object, and the reader applies them only when
                // that object is present.
                JObject attributesObject = new JObject();
                attributesObject.Add("guid", new JValue(annotation.GetGUID()));
                attributesObject.Add("author", new JValue(annotation.GetAuthor()));
                noteObject.Add("attributes", attributesObject);
                notesArray.Add(noteObject);
            }
            JObject rootObject = new JObject();
            rootObject.Add("notes", notesArray);
            return rootObject.ToString();
        }
    }
}
