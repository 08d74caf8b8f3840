/*
 * Handles model view actions on the frame's ModelViewManager. AddModelView creates a view named
 * after the current time, saves a PNG screenshot under the temp ViewImages folder and makes the
 * view current. RenameClick renames the current view through a dialog and rejects a name another
 * view already uses. DeleteModelViewClick removes the current view, then clears measures and
 * restores the view. GetImagePathBySModelView resolves a view's thumbnail from the same folder,
 * falling back to a packaged image.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.IO;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame.Command
{
    public class ModelViewCommand
    {
        private string xmlFilePath;
        public SViewFrame sviewFrame = null;

        public ModelViewCommand(SViewFrame sviewFrame)
        {

            this.sviewFrame = sviewFrame;
        }

        public virtual bool ExecuteAction()
        {
            if (this.sviewFrame == null)
                return false;
            return true;
        }
        /// <summary>
        /// Without an opened model, the user is only prompted and no view is created.
        /// </summary>
        public void AddModelView()
        {
            if (!this.sviewFrame.IsOpendModel())
            {
                this.sviewFrame.ShowOpenModelFirst();
            }
            else
            {
                // The name uses hyphens in place of colons and goes down to hundredths of a
                // second, so two views created within the same hundredth get the same name.
                string allName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-ff");
                SModelView item = this.sviewFrame.viewControl.ModelViewManager.Create(SModelViewType.MOVT_UNKNOW, allName);
                this.sviewFrame.viewControl.ModelViewManager.Add(item);
                string readFilePath = this.sviewFrame.viewControl.ReadFilePath;
                string tempPath = "";
                tempPath = this.sviewFrame.viewControl.GetSViewTempPath();
                string imageDir = (tempPath + @"\ViewImages");
                if (!Directory.Exists(imageDir))
                {
                    Directory.CreateDirectory(imageDir);
                }
                // The screenshot is saved as View_<ID>.png, the same file name
                // GetImagePathBySModelView looks for. It is taken after the view is added but
                // before it becomes current.
                string path = imageDir + @"\View_" + item.GetID().ToString() + ".png";
                SViewUtility.SaveScreenShot(path, this.sviewFrame);
                this.sviewFrame.viewControl.SetCurrentModelView(item);
                ModelViewUI ui = new ModelViewUI();
                ui.ID = item.GetID();
                ui.Name = item.GetName();
                ui.ImgPath = GetImagePathBySModelView(item);
            }
            
        }

        /// <summary>
        /// Views of the assemblies, full or team use types always get the packaged image. For other
        /// views the result is null when no file path has been read, even if a screenshot exists.
        /// Otherwise it is the temp screenshot, or the packaged image when that file is missing. A
        /// null view also yields null.
        /// </summary>
        private string GetImagePathBySModelView(SModelView modelView)
        {
            if (modelView != null)
            {
                if ((modelView.GetSvlUseType() == SModelViewSvlUseType.SVUT_ASSEMBLIES) || (modelView.GetSvlUseType() == SModelViewSvlUseType.SVUT_FULL) || (modelView.GetSvlUseType() == SModelViewSvlUseType.SVST_TEAM))
                {
                    return "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
                }
                string path = "";
                path = this.sviewFrame.viewControl.GetSViewTempPath();
                string readFilePath = this.sviewFrame.viewControl.ReadFilePath;

                if (readFilePath == null || readFilePath.Length == 0)
                {
                    return null;
                }

                string imageDir = (path + @"\ViewImages");
                path = (imageDir + @"\View_" + modelView.GetID().ToString() + @".png");
                if (!File.Exists(path))
                {
                    path = "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
                }
                return path;
            }
            return null;
        }

        /// <summary>
        /// Only a dialog result of true renames the view; false or null leave it unchanged. The
        /// duplicate check skips the current view, so keeping the same name is accepted. Any other
        /// view with exactly that name, compared case-sensitively, aborts with a message.
        /// </summary>
        public void RenameClick()
        {
            SModelView currentModelView = this.sviewFrame.viewControl.ModelViewManager.GetCurrentModelView();
            if (currentModelView != null)
            {
                ModelViewListRename rename = new ModelViewListRename();
                rename.SetSviewFrame(this.sviewFrame);
                bool? result = rename.ShowDialog();
                bool? dialogResult = result;
                bool flag = true;
                if ((dialogResult.GetValueOrDefault() == flag) && dialogResult.HasValue)
                {
                    string newItemValue = rename.newItemValue;
                    List<SModelView> views = this.sviewFrame.viewControl.ModelViewManager.GetViews();
                    foreach (SModelView view in views)
                    {
                        if ((view.GetID() != currentModelView.GetID()) && (view.GetName() == newItemValue))
                        {
                            SViewUtility.MyMessageBox(ControlResource.FindString("A_view_with_the_same_name_exists"));
                            return;
                        }
                    }
                    currentModelView.SetName(newItemValue);
                }
            }
        }

        /// <summary>
        /// With no current view nothing happens; otherwise the view is removed by ID before
        /// measures are cleared and the view restored.
        /// </summary>
        public void DeleteModelViewClick()
        {
            SModelView currentModelView = this.sviewFrame.viewControl.ModelViewManager.GetCurrentModelView();
            if (currentModelView == null)
                return;
                        {
                            this.sviewFrame.viewControl.ModelViewManager.RemoveView(currentModelView.GetID());
                            this.RestoreModel();
                        }
        }

        /// <summary>
        /// All measure commands are closed and every measure cleared before RestoreView, so no
        /// measurement survives the deletion.
        /// </summary>
        private void RestoreModel()
        {
            this.sviewFrame.viewControl.GetMeasureCommandManager().CloseAllCommand();
            this.sviewFrame.viewControl.GetMeasureManager().Clear();
            this.sviewFrame.viewControl.RestoreView();
        }
    }
}
