/*
 * Adds shapes of one kind to the view control's selection by ID. SelectShapes joins the float IDs
 * into a ';'-separated string and dispatches on Type to one of four public static helpers. Those
 * helpers can also be called directly with their own ID string and a flag that clears the
 * selection first. Each helper splits the string, skips empty pieces and adds matching shapes to
 * the Selector; TAGMarker and unmatched types select nothing.
 */
using System;
using System.Collections.Generic;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.Base;
using M3DCLI;
using SyriNex;

using System.Text.RegularExpressions;

namespace ElviLio.Frame.Actions
{
    public class SelectShapesAction : ActionsJson
    {
        /// <summary>
        ///  Type:形状类型(1:批注 2:测量 3:PMI 4:HotSpot 5:TAGMarker)
        /// </summary>
        public int Type { set; get; }

        /// <summary>
        ///  IDs:ID列表
        /// </summary>
        public List<float> IDs { set; get; }

        public SelectShapesAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return SelectShapes();
        }

        private bool SelectShapes()
        {
            // Float IDs are truncated to whole numbers and joined as plain digits, so they parse
            // back as ulong.
            string ids = string.Join(";", IDs.ConvertAll(id => ((ulong)id).ToString()));
            // IDs of [12.0, 7.9] become "12;7". Floats hold whole numbers exactly only up to
            // 16,777,216, so an ID of 16,777,217 arrives as 16,777,216. Every branch passes false
            // for deselection, so new shapes join the current selection.
            switch (Convert.ToInt32(Type))
            {
                case (int)SelectIDType.Annotation:
                    SelectUserNotes(ids, false, sviewFrame);
                    break;
                case (int)SelectIDType.Measure:
                    SelectMeasure(ids, false, sviewFrame);
                    break;
                case (int)SelectIDType.PMI:
                    SelectPMI(ids, false, sviewFrame);
                    break;
                case (int)SelectIDType.HotSpot:
                    SelectHotspot(ids, false, sviewFrame);
                    break;
                // TAGMarker, like an unmatched Type, selects nothing, and the action still reports
                // true.
                case (int)SelectIDType.TAGMarker:
                    break;
            }
            return true;
        }

        //选中批注
        public static void SelectUserNotes(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            // This helper checks the frame for null, while the other three check only its view
            // control.
            if (sViewFrame != null)
            {
                if (bDeselectAll)
                {
                    sViewFrame.viewControl.Selector.Clear();
                }

                string[] strIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
                foreach (string strId in strIDs)
                {
                    if (string.IsNullOrEmpty(strId))
                    {
                        continue;
                    }

                    SAnnotation annotation = sViewFrame.viewControl.AnnotationManager.GetAnnotation(ulong.Parse(strId));
                    // ShapeContain keeps an annotation that is already selected from being added
                    // again, so "5;5" adds it once.
                    if (annotation != null && !sViewFrame.viewControl.Selector.ShapeContain(annotation))
                        sViewFrame.viewControl.Selector.AddShape(annotation);
                }
            }
        }

        //选中测量
        public static void SelectMeasure(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            // A null frame throws here; a null view control returns without selecting.
            if (sViewFrame.viewControl == null)
                return;

            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDs)
            {
                if (string.IsNullOrEmpty(strId))
                {
                    continue;
                }

                SMeasure measure = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(ulong.Parse(strId));
                if (measure != null && !sViewFrame.viewControl.Selector.ShapeContain(measure))
                    sViewFrame.viewControl.Selector.AddShape(measure);
            }
        }

        public static void SelectPMI(string ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;

            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strIDs = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDs)
            {
                if (string.IsNullOrEmpty(strId))
                {
                    continue;
                }

                // The PMI list is fetched again for every ID. A null list ends the whole method,
                // leaving shapes selected by earlier IDs in place.
                List<SPMIData> PMIs = sViewFrame.viewControl.GetPMIsData();
                if (PMIs == null)
                    return;

                foreach (SPMIData pmi in PMIs)
                {
                    // PMI IDs are matched by string form, so "007" does not match ID 7.
                    // Annotations and measures parse their IDs as numbers, so there "007" finds ID
                    // 7.
                    if (pmi.GetID().ToString() == strId)
                    {
                        sViewFrame.viewControl.Selector.AddShape(pmi);
                        break;
                    }
                }
            }
        }

        public static void SelectHotspot(string hotspotIDs, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;

            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strIDs = Regex.Split(hotspotIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strId in strIDs)
            {
                if (string.IsNullOrEmpty(strId))
                {
                    continue;
                }

                // A null or empty hotspot list ends the method at the first non-empty ID.
                List<SHotSpot> hotspots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                if (hotspots == null || hotspots.Count == 0)
                    return;

                foreach (SHotSpot hotspot in hotspots)
                {
                    //如果发现对应的热点,进行选择操作.
                    if (hotspot.hotspotImage.GetID().ToString() == strId
                        && !sViewFrame.viewControl.Selector.ShapeContain(hotspot.hotspotImage))
                    {
                        // break stops at the first matching hotspot image that was not already
                        // selected. A match that is already selected is passed over, and the
                        // search continues.
                        sViewFrame.viewControl.Selector.AddShape(hotspot.hotspotImage);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
