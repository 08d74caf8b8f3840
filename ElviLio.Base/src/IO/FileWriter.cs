/*
 * Saves the open scene to a file chosen by path and version number. For svlx the engine writes the
 * package first; a fixed sequence of writers then adds hot spots, lights, annotations, animations,
 * screen images, user-defined attributes, measurements, sections, view images, geometry, the scene
 * tree and groups against the same path. For stl a single writer produces the file. A successful
 * result makes the control's ReadFilePath point at the new file. The designer flag picks the
 * scene-tree writer and the temp folder that view images come from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using M3DCLI;

namespace ElviLio.Base.IO
{
    public class FileWriter
    {
        private string filePath;
        private int version = -1;
        /// <summary>
        /// Defaults to true; chooses between the designer scene writer and the plain one, and which
        /// temp folder supplies view images.
        /// </summary>
        private bool _isDesignerSave = true;
        public bool IsDesignerSave { get => _isDesignerSave; set => _isDesignerSave = value; }

        /// <summary>
        /// The version numbers Writer compares against.
        /// </summary>
        private const int svlxType = 0;         //svlx版本
        private const int svlType = 1;          //svl 版本
        private const int stlType = 2;          //stl版本
        private SViewControl viewControl;

        public FileWriter(SViewControl viewControl, string filePath, int version)
        {
            this.filePath = filePath;
            this.version = version;
            this.viewControl = viewControl;
        }

        public FileWriter(SViewControl viewControl)
        {
            // With this constructor the empty path gives an empty extension, so Writer and
            // SaveDocumentOption write nothing; WriteChildSVLX still works.
            this.filePath = "";
            this.version = svlxType;
            this.viewControl = viewControl;
        }

        /*写文件*/
        public void Writer()
        {
            if (this.filePath == null || this.version == -1 || viewControl == null)
            {
                return;
            }

            bool result = false;

            // The svl version has no branch here, so it leaves result false and writes nothing.
            if (this.version == svlxType)
            {
                result = WriteSVLX();
            }
            else if (this.version == stlType)
            {
                result = WriteSTL();
            }

            if (result == true)
            {
                // Updated only on success; later saves, and the engine's svlx save, read this as
                // the source file.
                viewControl.ReadFilePath = filePath;
            }
        }

        private bool WriteSTL()
        {
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            // Lowercased, so "Part.STL" is accepted.
            fileType = fileType.ToLower();
            if ("stl" != fileType)
            {
                return false;
            }
            Loader.STLWriter stlWriter = new Loader.STLWriter(this.viewControl);
            bool result = stlWriter.SaveAs(filePath); ;
            return result;
        }
        /*写文件svlx*/
        private bool WriteSVLX()
        {      
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            fileType = fileType.ToLower();
            if ("svlx" != fileType)
            {
                return false;
            }
            Loader.SVLXWriter svlxWriter = new Loader.SVLXWriter(viewControl);
            // The engine's result is what this method returns; the writers below run only after it
            // succeeds, and their outcomes are not reported.
            bool result = svlxWriter.SaveAs(filePath);
            if (result == false)
            {
                return result;
            }
            if (this.viewControl.SHotSpotManager != null)
            {
                // Also receives ReadFilePath, which here still names the previously loaded file,
                // because Writer updates it only after this method returns.
                SViewExtension.HotSpot.SHotspotWriter hotspotWriter = new SViewExtension.HotSpot.SHotspotWriter(viewControl.SHotSpotManager, filePath, viewControl.ReadFilePath);
                hotspotWriter.WriteHotspotFile();
            }
            if (this.viewControl.LightManager != null)
            {
                Extern.SLightWriter writer = new Extern.SLightWriter(this.viewControl.LightManager, filePath);
                writer.WriteLightFile();
            }
            if (this.viewControl.AnnotationManager != null)
            {
                Extern.SAnnotationWriter writer = new Extern.SAnnotationWriter(this.viewControl.AnnotationManager, filePath);
                writer.WriteAnnotationFile();
            }

            if (this.viewControl.GetAnimationManager() != null)
            {
                this.viewControl.GetAnimationManager().WriteAnimation(filePath);
            }

            if (this.viewControl.ScreenUILayerManager != null)
            {
                Extern.SImageWriter imageWriter = new Extern.SImageWriter(this.viewControl.ScreenUILayerManager, filePath);
                imageWriter.WriteImageFile();
            }

            // Written on every successful svlx save, with no manager check.
            SViewExtension.UserDefinedAttribute.SUserDefinedAttributeWriter sUserDefinedAttributeWriter = new SViewExtension.UserDefinedAttribute.SUserDefinedAttributeWriter(filePath);
            sUserDefinedAttributeWriter.WriteFile();

            if (this.viewControl.GetMeasureManager() != null)
            {
                Native.MeasureWriter measureWriter = new Native.MeasureWriter(this.viewControl.GetMeasureManager(), filePath);
                measureWriter.WriteMeasureFile();
            }

            if (viewControl.SectionManager != null)
            {
                Extern.SectionWriter sectionWriter = new Extern.SectionWriter(viewControl.SectionManager, filePath);
                sectionWriter.WriteSectionFile();
            }

            // Unlike the check at the top of this method, the extension test inside this step does
            // not lowercase, so a path ending in ".SVLX" gets no view images.
            SaveViewImagesToSVLXFile();

            if (this.viewControl.GetGeometryModelManager() != null)
            {
                GeometryModel.GeometryWriter geometryWriter = new GeometryModel.GeometryWriter(viewControl, filePath);
                geometryWriter.WriteFile();
            }

            /*4. 保存场景树xml文件 */
            if (IsDesignerSave)
            {
                ElviLio.Base.Extern.SSceneWriter sceneWriter = new Extern.SSceneWriter(viewControl, filePath);
                sceneWriter.WriteSceneFile();
            }
            else
            {
                Extern.SceneWriter sceneWriter = new Extern.SceneWriter(viewControl, filePath);
                sceneWriter.WriteSceneFile();
            }
            if (this.viewControl.GroupManager != null)
            {
                Group.SGroupWriter groupWriter = new Group.SGroupWriter(viewControl, filePath, viewControl.GroupManager);
                groupWriter.WriteFile();
            }
            return result;
        }

        public void WriteChildSVLX(SModel model,string strSVLXFile)
        {
            if (this.viewControl == null)
            {
                return;
            }
            // The model is saved first; child animations are written into the same file, keyed by
            // the model's path, only when the model has at least one child.
            this.viewControl.ModelManager.SaveTo(model, strSVLXFile);
            if (model.GetChildren() != null && model.GetChildren().Count >= 1) // 说明有子物体
            {
                   this.viewControl.GetAnimationManager().WriteChildAnimation(model.GetPath(), strSVLXFile);
            }
        }

        public void SaveDocumentOption()
        {
            // Case-sensitive "svlx" check, as in SaveViewImagesToSVLXFile.
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            if ("svlx" != fileType)
            {
                return;
            }
            string tempPath = this.viewControl.GetSViewDesignerTempPath();            
            if (!Directory.Exists(tempPath))
            {
                return;
            }
            
            string strDocumentOption = tempPath + "\\DocumentOption.cfg";
            using (var zipFile = new Ionic.Zip.ZipFile(this.filePath, Encoding.UTF8))
            {
                if (System.IO.File.Exists(strDocumentOption))
                {
                    // All .cfg entries are removed before DocumentOption.cfg is added at the root,
                    // leaving exactly one cfg entry; when that file is missing, the archive is
                    // saved unchanged.
                    RemoveFile(zipFile, "cfg");
                    zipFile.AddFile(strDocumentOption, "./");
                }
                zipFile.Save();
            }
        }
        private void SaveViewImagesToSVLXFile()
        {
            string fileType = this.filePath.Substring(filePath.LastIndexOf('.') + 1, filePath.Length - filePath.LastIndexOf('.') - 1);
            if ("svlx" != fileType)
            {
                return;
            }
            string tempPath ="";
            // Designer saves read images from the designer temp path, other saves from the plain
            // temp path.
            if(IsDesignerSave)
            {
                tempPath = this.viewControl.GetSViewDesignerTempPath();
            }
            else
            {
                tempPath = this.viewControl.GetSViewTempPath();
            }
            tempPath = tempPath + "\\ViewImages";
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
                        string viewImgName = "View_" + view.GetID() + ".png";
                        string imagePath = tempPath + "\\" + viewImgName;
                        // Images already in the archive are kept rather than replaced; for view 4
                        // the check is for "./ViewImages/View_4.png".
                        if (System.IO.File.Exists(imagePath) && !zipFile.ContainsEntry("./ViewImages/" + viewImgName))
                        {
                            zipFile.AddFile(imagePath, "./ViewImages");
                        }
                    }
                }
                zipFile.Save();
            }
        }
        private void RemoveFile(Ionic.Zip.ZipFile zipFile, string fileExt)
        {
            var files = zipFile.Entries;
            List<Ionic.Zip.ZipEntry> paths = new List<Ionic.Zip.ZipEntry>();
            // Matches are collected first and removed in a second loop, so Entries is not changed
            // while being enumerated; the extension test is exact, so "cfg" does not match "CFG".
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
