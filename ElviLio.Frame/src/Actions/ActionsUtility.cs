/*
 * Resolves a semicolon-separated string of numeric IDs into the annotation or measure objects held
 * by a frame's view control. GetShapes picks the lookup by a type code and copies what it returns
 * into a fresh list. GetAnnotations and GetMeasures follow one pattern: split on ';', skip empty
 * pieces, parse each piece as ulong, and keep only the objects their manager returns as non-null.
 */
using ElviLio.SViewExtension.HotSpot;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using M3DCLI;
using SyriNex;

namespace ElviLio.Frame.Actions
{
    public class ActionsUtility
    {
        /// <summary>
        /// A shapeType of 1 reads annotations and 2 reads measures. Any other code, or a null
        /// frame, gives an empty list rather than null, because a null from the helper is skipped
        /// before AddRange.
        /// </summary>
        public static ArrayList GetShapes(SViewFrame sviewFrame, int shapeType, string shapeIDs)
        {
            ArrayList shapes = new ArrayList();
            switch (shapeType)
            {
                case 1:
                    ArrayList getAnnotations = GetAnnotations(sviewFrame, shapeIDs);
                    if (getAnnotations != null) shapes.AddRange(getAnnotations);
                    break;
                case 2:
                    ArrayList getMeasures = GetMeasures(sviewFrame, shapeIDs);
                    if (getMeasures != null) shapes.AddRange(getMeasures);
                    break;
            }

            return shapes;
        }

        public static ArrayList GetAnnotations(SViewFrame sviewFrame, string annotationIDs)
        {
            ArrayList shapes = new ArrayList();

            // Unlike GetShapes, this returns null for a missing frame, so a direct caller must
            // check the result.
            if (sviewFrame == null) return null;

            // A trailing or doubled ';' yields empty pieces, which are skipped. A piece that is
            // not a plain unsigned number makes ulong.Parse throw. For "12;;40;" the lookups are
            // 12 and 40.
            string[] strIDs = Regex.Split(annotationIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDs)
            {
                if (string.IsNullOrEmpty(strId))
                {
                    continue;
                }

                SAnnotation annotation = sviewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(strId));
                if (annotation != null) shapes.Add(annotation);
            }

            return shapes;
        }

        public static ArrayList GetMeasures(SViewFrame sviewFrame, string measureIDs)
        {
            ArrayList shapes = new ArrayList();

            if (sviewFrame == null) return null;

            string[] strIDs = Regex.Split(measureIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDs)
            {
                if (string.IsNullOrEmpty(strId))
                {
                    continue;
                }

                SMeasure measure = sviewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                if (measure != null) shapes.Add(measure);
            }

            return shapes;
        }
    }
}
