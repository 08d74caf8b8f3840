/*
 * Writes the current scene to an svlx package in a reduced form. The engine first packages the
 * scene at the target path, then annotation and measurement data are written against that same
 * path, and finally view thumbnail images are updated inside the archive. The version number
 * chooses the format, and only version 0 leads to any output; a wrong extension or a failed engine
 * save stops the sequence early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using M3DCLI;

namespace ElviLio.Base.IO
{
    public class FileSimplifyWrite
    {
        /// <summary>
        /// Version value that selects the svlx path in Writer.
        /// </summary>
        private const int Version_SVLX = 0;
        private string filePath;
        private int version = -1;
        private SViewControl viewControl;

        public FileSimplifyWrite(SViewControl viewControl, string filePath, int version)
        {
            this.filePath = filePath;
            this.version = version;
            this.viewControl = viewControl;
        }

        public void Writer()
        {
            // A null path, the initial -1 version or no control ends the call without writing
            // anything.
            if (this.filePath == null || this.version == -1 || viewControl == null)
            {
                return;
            }

            if (this.version == Version_SVLX)
            {
                WriteSVLX();
            }
        }
        /*写文件svlx*/
        private void WriteSVLX()
        {      
            // Takes the text after the last dot and compares it case-sensitively:
            // "D:\out\car.svlx" gives "svlx", "car.SVLX" is rejected, and a path with no dot is
            // compared whole.
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            if ("svlx" != fileType)
            {
                return;
            }
            Loader.SVLXWriter svlxWriter = new Loader.SVLXWriter(viewControl);
            // Runs before the other writers, which each receive the same path.
            bool result = svlxWriter.SaveAs(filePath);
            if (result == false)
            {
                return;
            }
            if (this.viewControl.AnnotationManager != null)
            {
                Extern.SAnnotationWriter writer = new Extern.SAnnotationWriter(this.viewControl.AnnotationManager, filePath);
                writer.WriteAnnotationFile();
            }

            if (this.viewControl.GetMeasureManager() != null)
            {
                Native.MeasureWriter measureWriter = new Native.MeasureWriter(this.viewControl.GetMeasureManager(), filePath);
                measureWriter.WriteMeasureFile();
            }
            // Last step, since it reopens the archive written above and saves it again.
            SaveViewImagesToSVLXFile();
        }
        private void SaveViewImagesToSVLXFile()
        {
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            if ("svlx" != fileType)
            {
                return;
            }
            
            // With load-on-demand the images come from the engine's file cache directory, with
            // "ViewImages" appended directly to that directory string. Otherwise they come from
            // the control's temp path plus "\ViewImages". Either way, a missing folder skips the
            // step.
            if (viewControl.GetParameters().IsUseLoadOnDemand)
            {
                string tempPath = this.viewControl.GetNViewer().GetFileCacheTempManager().GetFileCacheDir() + "ViewImages";
                if (!Directory.Exists(tempPath))
                {
                    return;
                }
                using (var zipFile = new Ionic.Zip.ZipFile(this.filePath, Encoding.UTF8))
                {
                    SModel topModel = this.viewControl?.GetTopModel();
                    System.Collections.ArrayList viewList = topModel?.GetModelViewList();
                    if (viewList != null && viewList.Count > 0)
                    {
                        foreach (SModelView view in (SModelView[])viewList.ToArray(typeof(SModelView)))
                        {
                            // One image per model view, named by view ID: view 7 is looked up as
                            // View_7.png and stored under ViewImages, and UpdateFile replaces any
                            // entry of that name already in the archive.
                            string imagePath = tempPath + "\\View_" + view.GetID() + ".png";
                            if (System.IO.File.Exists(imagePath))
                            {
                                zipFile.UpdateFile(imagePath, "./ViewImages");
                            }
                        }
                    }
                    // Saved even when no view or image matched.
                    zipFile.Save();
                }
            }
            else
            { 
                string tempPath = this.viewControl.GetSViewTempPath() + "\\ViewImages";
                if (!Directory.Exists(tempPath))
                {
                    return;
                }
                using (var zipFile = new Ionic.Zip.ZipFile(this.filePath, Encoding.UTF8))
                {
                    SModel topModel = this.viewControl?.GetTopModel();
                    System.Collections.ArrayList viewList = topModel?.GetModelViewList();
                    if (viewList != null && viewList.Count > 0)
                    {
                        foreach (SModelView view in (SModelView[])viewList.ToArray(typeof(SModelView)))
                        {
                            string imagePath = tempPath + "\\View_" + view.GetID() + ".png";
                            if (System.IO.File.Exists(imagePath))
                            {
                                zipFile.UpdateFile(imagePath, "./ViewImages");
                            }
                        }
                    }
                    zipFile.Save();
                }
            }
        }
        private void RemoveFile(Ionic.Zip.ZipFile zipFile, string fileExt)
        {
            var files = zipFile.Entries;
            List<Ionic.Zip.ZipEntry> paths = new List<Ionic.Zip.ZipEntry>();
            foreach (Ionic.Zip.ZipEntry file in files)
            {
                string file_Text = file.FileName.Substring(file.FileName.LastIndexOf('.') + 1, file.FileName.Length - file.FileName.LastIndexOf('.') - 1);
                if (file_Text == fileExt)
                {
                    paths.Add(file);
                }
            }
            foreach (var item in paths)
            {
                zipFile.RemoveEntry(item);
            }
        }
    }
}
