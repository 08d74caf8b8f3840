/*
 * Writes one kind of data from the view control to FilePath, chosen by comparing Type with
 * FileType values. SVLX saves go through SVLXWriter, and that is the only case whose failure
 * changes the result. Hotspot, annotation, measure and light data each use their own writer, built
 * from the matching manager. MODEL, PMI and SFC, and any Type value that matches no case, write
 * nothing.
 */
using System;
using ElviLio.Base.Loader;
using M3DCLI;
using ElviLio.Base.Native;
using SyriNex;
using ElviLio.Base.Extern;
using ElviLio.SViewExtension.HotSpot;

namespace ElviLio.Frame.Actions
{
    class SaveAction : ActionsJson
    {
        public int Type { set; get; }
        public string FilePath { set; get; }
        public string ModelPath { set; get; }

        public SaveAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            
        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return Save();
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        private bool Save()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Type is already an int, so the conversion leaves it unchanged and the switch
            // compares it directly with the FileType values cast to int.
            switch (Convert.ToInt32(Type))
            {
                case (int)FileType.SVLX:
                    SVLXWriter svlx = new SVLXWriter(sviewFrame.viewControl);
                    // A failed write reports false.
                    bool resSaveAs = svlx.SaveAs(FilePath);
                    if (!resSaveAs)
                        return false;
                    break;
                case (int)FileType.MODEL:

                    break;
                case (int)FileType.HOTSPOT:
                    // A missing manager skips the write silently, and the action still reports
                    // true; the annotation, measure and light cases behave the same way.
                    if (sviewFrame.viewControl.SHotSpotManager != null)
                    {
                       // Besides the target path, the hotspot writer also receives the view
                       // control's ReadFilePath.
                       SHotspotWriter hotspotFile = new SHotspotWriter(sviewFrame.viewControl.SHotSpotManager, FilePath, sviewFrame.viewControl.ReadFilePath);
                        // The outcome of WriteHotspotFile is not checked, so the action's result
                        // does not depend on it; the same holds for the other writer calls below.
                        hotspotFile.WriteHotspotFile();
                    }
                    break;
                case (int)FileType.ANNOTATION:
                    if (sviewFrame.viewControl.AnnotationManager != null)
                    {
                       SAnnotationWriter annotationFile = new SAnnotationWriter(sviewFrame.viewControl.AnnotationManager, FilePath);
                        annotationFile.WriteAnnotationFile();
                    }
                    break;
                case (int)FileType.MEASURE:
                    if (sviewFrame.viewControl.GetMeasureManager() != null)
                    {
                       MeasureWriter measureFile = new MeasureWriter(sviewFrame.viewControl.GetMeasureManager(), FilePath);
                        measureFile.WriteMeasureFile();
                    }
                    break;
                case (int)FileType.LIGHT:
                    if (sviewFrame.viewControl.LightManager != null)
                    {
                       SLightWriter lightFile = new SLightWriter(sviewFrame.viewControl.LightManager, FilePath);
                        lightFile.WriteLightFile();
                    }
                    break;
                case (int)FileType.PMI:

                    break;
                case (int)FileType.SFC:

                    break;
            }
            // Returns true whenever viewControl exists and no SVLX write failed, whether or not
            // anything was written.
            return true;
        }
    }
}
