/*
 * Builds and swaps the right-click menu of the frame's view control depending on whether anything
 * is selected, and carries out each menu command against the view control's selector, models and
 * resource manager. Each menu is rebuilt from scratch: the old menu is detached, then a new
 * ContextMenu is filled and assigned. Hiding the selection switches to the unselected menu.
 * Recoloring runs from the color dialog through SetModelColor into SetSingleModelColor, which
 * reuses, copies or edits materials, while isolation hides models, PMIs, annotations and measures
 * before showing the selection again. Color changes and the show/hide swap are also recorded as
 * macros while the meeting user manager is recording.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.PluginBase;
using M3DCLI;
using SyriNex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TeamWorkCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// Holds the frame and its view control; every handler reads the current selection from the
    /// selector at click time instead of keeping it.
    /// </summary>
    public class ContextMenuManager
    {
        private SViewFrame sviewFrame = null;
        private SViewControl sviewControl = null;
        public ContextMenuManager(SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
            // The view control is read from the frame once, here. Most handlers use this cached
            // field, but a few read sviewFrame.viewControl directly.
            sviewControl = this.sviewFrame.viewControl;
        }

        //创建选中目标时的ContextMenu
        public void CreateSelelctedShapesContextMenu()
        {
            //移除菜单项目
            RemoveAllContextMenuItems();

            //创建目标选择时的ContextMenu
            ContextMenu menu = new ContextMenu();

            //隐藏菜单
            MenuItem hideMenu = new MenuItem();
            // Headers come from ControlResource string keys. Each rebuild creates new MenuItems
            // with freshly attached handlers, so handlers never pile up on old items.
            hideMenu.Header = ControlResource.FindString("Hide");
            hideMenu.Click += new RoutedEventHandler(HideMenu_Click);
            menu.Items.Add(hideMenu);

            //独显 
            MenuItem singleShowMenu = new MenuItem();
            singleShowMenu.Header = ControlResource.FindString("menuSeparateDisplay");
            singleShowMenu.Click += new RoutedEventHandler(SingleShowMenu_Click);
            menu.Items.Add(singleShowMenu);

            //设置颜色
            MenuItem setColorMenu = new MenuItem();
            setColorMenu.Header = ControlResource.FindString("SetColor");
            setColorMenu.Click += new RoutedEventHandler(SetColorMenu_Click);
            menu.Items.Add(setColorMenu);

            //属性窗口菜单
            MenuItem showPropertyMenu = new MenuItem();
            showPropertyMenu.Header = ControlResource.FindString("Property");
            showPropertyMenu.Click += new RoutedEventHandler(ShowPropertyMenu_Click);
            menu.Items.Add(showPropertyMenu);

            //恢复菜单
            MenuItem restorePropertyMenu = new MenuItem();
            restorePropertyMenu.Header = ControlResource.FindString("ResetPlay");
            restorePropertyMenu.Click += new RoutedEventHandler(RestoreShapeMenu_Click);
            menu.Items.Add(restorePropertyMenu);

            //定位
            MenuItem focusMenu = new MenuItem();
            focusMenu.Header = ControlResource.FindString("menuCenter");
            focusMenu.Click += new RoutedEventHandler(FocusMenu_Click);
            menu.Items.Add(focusMenu);

            // The finished menu has six items, in this order: hide, isolate, set color,
            // properties, restore and center.
            sviewControl.ContextMenu = menu;
        }

        //未选中目标时的ContextMenu
        public void CreateUnSelelctedShapesContextMenu()
        {
            //移除菜单项目
            RemoveAllContextMenuItems();

            //创建目标未被选择ContextMenu
            ContextMenu menu = new ContextMenu();

            //交换显示与隐藏
            MenuItem hideOrshowMenu = new MenuItem();
            // This item runs HideOrShowMenu_Click, which swaps visibility; the next item is the
            // one that shows everything.
            hideOrshowMenu.Header = ControlResource.FindString("menuShowAllMenu");
            hideOrshowMenu.Click += new RoutedEventHandler(HideOrShowMenu_Click);
            menu.Items.Add(hideOrshowMenu);

            //全部显示
            MenuItem allShowMenu = new MenuItem();
            allShowMenu.Header = ControlResource.FindString("menuAllVisible");
            allShowMenu.Click += new RoutedEventHandler(AllShowMenu_Click);
            menu.Items.Add(allShowMenu);

            //属性窗口菜单
            MenuItem showPropertyMenu = new MenuItem();
            showPropertyMenu.Header = ControlResource.FindString("Property");
            showPropertyMenu.Click += new RoutedEventHandler(ShowPropertyMenu_Click);
            menu.Items.Add(showPropertyMenu);

            // The menu is assigned before it is complete, but the two items added below still
            // appear because they go into the same ContextMenu object.
            sviewControl.ContextMenu = menu;

            //恢复菜单
            MenuItem restorePropertyMenu = new MenuItem();
            restorePropertyMenu.Header = ControlResource.FindString("ResetPlay");
            // Restore here calls the frame's home action, while restore in the selected menu acts
            // only on the selected model.
            restorePropertyMenu.Click += new RoutedEventHandler(RestoreMenu_Click);
            menu.Items.Add(restorePropertyMenu);

            //定位
            MenuItem allFocusMenu = new MenuItem();
            allFocusMenu.Header = ControlResource.FindString("menuCenter");
            allFocusMenu.Click += new RoutedEventHandler(AllfocusMenu_Click);
            menu.Items.Add(allFocusMenu);
        }
        private void AllfocusMenu_Click(object sender, RoutedEventArgs e)
        {
            // With an empty selection the top model is focused, if there is one; otherwise all
            // selected shapes are focused together. In both cases the view is refreshed once at
            // the end.
            List<SShape> shapes = sviewControl.Selector.GetShapes();
            if (shapes.Count == 0)
            {
                //如果没有选中目标则聚焦到当前模型
                SModel topModel = sviewControl.GetTopModel();
                if (topModel != null)
                {
                    sviewControl.FocusModel(topModel);
                }
            }
            else
            {
                //如果选中了目标则聚焦到选中的目标
                sviewControl.FocusModels(shapes);
            }
            sviewControl.Refresh();
        }

        private void RestoreMenu_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler checks the frame for null before using it.
            if (sviewFrame != null) sviewFrame.ButtonHomeClick();
        }

        private void AllShowMenu_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the frame's own menu handler and passes a null sender and null event args.
            sviewFrame.menuAllVisible_Click(null,null); 
        }

        private void HideOrShowMenu_Click(object sender, RoutedEventArgs e)
        {
            // The swap always runs first. A macro is recorded afterwards, and only while recording
            // is on.
            ShowExchangeAction();
            //记录宏
            if (sviewFrame.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager mgr = sviewFrame.GetMeetingUserManager().GetMacroManager();
                CLIMenuMacro menuMacro = CLIMenuMacro.CreateExchangeHideShow();
                // The macro gets a localized description from the menuMacroExchange key before it
                // is handed to the recorder.
                string desc = ControlResource.FindString("menuMacroExchange");
                menuMacro.SetDescription(desc);
                mgr.Record(menuMacro);
            }
        }
        private void FocusMenu_Click(object sender, RoutedEventArgs e)
        {
            // FocusModel is called once for each non-null selected model, in selection order, and
            // the view is refreshed once after the loop.
            List<SModel> modes = sviewFrame.viewControl.Selector.GetModels();
            foreach (SModel mode in modes)
            {
                if (mode != null)
                {
                    sviewControl.FocusModel(mode);
                }
            }
            sviewControl.Refresh();
        }

        private void RestoreShapeMenu_Click(object sender, RoutedEventArgs e)
        {
            // The null-conditional call does nothing when no view control was captured.
            sviewControl?.RestoreSelectedModle();
        }


        //设置颜色菜单单击事件
        public void SetColorMenu_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the window closes; SelectSetColour is subscribed to
            // SaveColoc and receives the chosen color from there.
            ColorWindow colorWindow = new ColorWindow();
            colorWindow.SaveColoc += SelectSetColour;
            colorWindow.ShowDialog();
        }

        //属性窗口菜单单击事件
        private void ShowPropertyMenu_Click(object sender, RoutedEventArgs e)
        {
            // Properties are shown by sending a command name through the plugin manager singleton,
            // not through the view control.
            PluginManager pluginMgr = PluginManager.GetInstance();
            pluginMgr.ExecuteCmd("ShowProperty");
        }

        private void SelectSetColour(System.Windows.Media.Color color)
        {
            // WPF byte channels (0–255) are scaled to floats in 0–1. For example, R=255 gives 1.0,
            // G=128 gives about 0.502 and B=0 gives 0.0. Alpha is not copied; opacity comes later
            // from each model's own alpha.
            SyriNex.Color c = new SyriNex.Color();
            c.m_r = color.R / 255.0f;
            c.m_g = color.G / 255.0f;
            c.m_b = color.B / 255.0f;
            SetModelColor(c);
        }

        private void SetModelColor(SyriNex.Color color)
        {
            SViewControl sviewControl = this.sviewControl;
            if (sviewControl == null) return;
            // With an empty selection nothing happens: no material changes, no refresh and no
            // macro.
            List<SModel> modes = sviewControl.Selector.GetModels();
            if (modes.Count > 0)
            {
                for (int i = 0; i < modes.Count; i++)
                {
                    SModel mode = modes[i];
                    SetSingleModelColor(mode, color);
                }
                // A single refresh follows the whole loop, not one per model.
                sviewControl.Refresh();

                if (sviewFrame.GetMeetingUserManager().IsRecord())
                {
                    // Only the last selected model and the color are passed to the macro recorder,
                    // even when several models were recolored.
                    SModel tail = modes[modes.Count - 1];
                    sviewFrame.RecordSetModelColor(tail, color);
                }
            }
        }

        /// <summary>
        /// Gives one model the color and keeps its current alpha as opacity. A model without a
        /// material either reuses an existing material with the same color and alpha or gets a new
        /// Phong material. A model whose material is Phong, PBR or MatCap goes through three steps
        /// in order: reuse an equivalent existing material, copy its material when that material is
        /// also used elsewhere under the top model, or else edit its material in place.
        /// </summary>
        public void SetSingleModelColor(SModel _shape, SyriNex.Color color)
        {
            SViewControl _viewControl = this.sviewControl;
            // Every new or edited material takes its opacity from this value, so recoloring leaves
            // transparency unchanged.
            float alpha = _shape.GetAlpha();

            if (_shape != null)
            {
                SMaterial mat = _viewControl.ResourceManager.GetMaterial(_shape);

                if (mat ==null)
                {
                    SMaterial srcMat = null;
                    // The resource manager fills srcMat only when a material with this color and
                    // alpha already exists, and that material is then shared instead of a new one
                    // being made.
                    bool isExisted = _viewControl.ResourceManager.IsMaterialExisted(ref srcMat, color, alpha);
                    if (isExisted)
                    {
                        _shape.SetMaterial(srcMat as SMaterial);
                    }
                    else
                    {
                        // The GUID suffix gives a name no earlier material has, so
                        // GetOrCreateMaterial hands back a new Phong material.
                        SPhongMaterial newMaterial = _viewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + System.Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                        newMaterial.SetDiffuseColor(color);
                        newMaterial.SetOpacity(alpha);
                        _shape.SetMaterial(newMaterial);
                    }
                }
                else
                {
                    bool isExisted = false;
                    bool isMatUsed = false;
                    // Material types not listed in the switch fall through it and leave the model
                    // unchanged.
                    switch (mat.GetMaterialType())
                    {
                        case SMaterial.MaterialType_Phong:
                            SPhongMaterial srcMaterial = mat as SPhongMaterial;
                            {
                                // A temporary copy of the current material, with the new color and
                                // alpha, is built only to compare against existing materials. It
                                // is removed again by its unique name right after the check, so it
                                // never stays registered.
                                string matName = "material_phong_" + System.Guid.NewGuid().ToString();
                                SPhongMaterial newMaterial = _viewControl.ResourceManager.GetOrCreateMaterial(matName, SMaterial.MaterialType_Phong) as SPhongMaterial;
                                newMaterial.clone(srcMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                SMaterial existedMat = null;
                                isExisted = _viewControl.ResourceManager.IsMaterialExisted(ref existedMat, newMaterial as SMaterial, matName);
                                _viewControl.ResourceManager.RemoveMaterial(matName);
                                if (isExisted)
                                {
                                    // An equivalent material already exists, so it is shared and
                                    // the current material is left untouched.
                                    _shape.SetMaterial(existedMat as SMaterial);
                                }
                                else
                                {
                                    SModel root = _viewControl.GetTopModel();
                                    // The top model and this model are passed in. When the
                                    // material is reported as used elsewhere, a separate copy is
                                    // created, so the shared material keeps its old color.
                                    isMatUsed = _viewControl.ResourceManager.IsMaterialUsed(root, mat, _shape);
                                    if (isMatUsed)
                                    {
                                        {
                                            SPhongMaterial newMaterial2 = _viewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + System.Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                                            newMaterial2.clone(srcMaterial);
                                            newMaterial2.SetDiffuseColor(color);
                                            newMaterial2.SetOpacity(alpha);
                                            _shape.SetMaterial(newMaterial2 as SMaterial);
                                        }
                                    }
                                    else
                                    {
                                        ((SPhongMaterial)mat).SetDiffuseColor(color);
                                        ((SPhongMaterial)mat).SetOpacity(alpha);
                                        // The material is not shared, so it is recolored in place
                                        // and assigned again.
                                        _shape.SetMaterial(mat);
                                    }
                                }
                            }
                            break;
                        
                        // The PBR branch repeats the Phong steps with SPhysicsMaterial and the
                        // material_pbr_ name prefix.
                        case SMaterial.MaterialType_Pbr:
                            SPhysicsMaterial pbrsrcMaterial = mat as SPhysicsMaterial;
                            {
                                string matName = "material_pbr_" + System.Guid.NewGuid().ToString();
                                SPhysicsMaterial newMaterial = _viewControl.ResourceManager.GetOrCreateMaterial(matName, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                newMaterial.clone(pbrsrcMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                SMaterial existedMat = null;
                                isExisted = _viewControl.ResourceManager.IsMaterialExisted(ref existedMat, newMaterial as SMaterial, matName);
                                // The temporary PBR copy is removed by name before any branch is
                                // taken, so it is never assigned to the model.
                                _viewControl.ResourceManager.RemoveMaterial(matName);
                                if (isExisted)
                                {
                                    _shape.SetMaterial(existedMat as SMaterial);
                                }
                                else
                                {
                                    SModel root = _viewControl.GetTopModel();
                                    isMatUsed = _viewControl.ResourceManager.IsMaterialUsed(root, mat, _shape);
                                    if (isMatUsed)
                                    {
                                        {
                                            SPhysicsMaterial newMaterial2 = _viewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + System.Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                            newMaterial2.clone(pbrsrcMaterial);
                                            newMaterial2.SetDiffuseColor(color);
                                            newMaterial2.SetOpacity(alpha);
                                            _shape.SetMaterial(newMaterial2 as SMaterial);
                                        }
                                    }
                                    else
                                    {
                                        ((SPhysicsMaterial)mat).SetDiffuseColor(color);
                                        ((SPhysicsMaterial)mat).SetOpacity(alpha);
                                        _shape.SetMaterial(mat);
                                    }
                                }
                            }
                            break;
                        
                        // The MatCap branch follows the same steps with SMatCapMaterial and the
                        // material_matcap_ prefix.
                        case SMaterial.MaterialType_MatCap:
                            SMatCapMaterial matCapSrcMaterial = mat as SMatCapMaterial;
                            {
                                string matName = "material_matcap_" + System.Guid.NewGuid().ToString();
                                SMatCapMaterial newMaterial = _viewControl.ResourceManager.GetOrCreateMaterial(matName, SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                                newMaterial.clone(matCapSrcMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                SMaterial existedMat = null;
                                isExisted = _viewControl.ResourceManager.IsMaterialExisted(ref existedMat, newMaterial as SMaterial, matName);
                                // As in the other branches, the comparison copy is dropped
                                // immediately, whatever the outcome.
                                _viewControl.ResourceManager.RemoveMaterial(matName);
                                if (isExisted)
                                {
                                    _shape.SetMaterial(existedMat as SMaterial);
                                }
                                else
                                {
                                    SModel root = _viewControl.GetTopModel();
                                    isMatUsed = _viewControl.ResourceManager.IsMaterialUsed(root, mat, _shape);
                                    if (isMatUsed)
                                    {
                                        {
                                            SMatCapMaterial newMaterial2 = _viewControl.ResourceManager.GetOrCreateMaterial("material_matcap_" + System.Guid.NewGuid().ToString(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                                            newMaterial2.clone(matCapSrcMaterial);
                                            newMaterial2.SetDiffuseColor(color);
                                            newMaterial2.SetOpacity(alpha);
                                            _shape.SetMaterial(newMaterial2 as SMaterial);
                                        }
                                    }
                                    else
                                    {
                                        ((SMatCapMaterial)mat).SetDiffuseColor(color);
                                        ((SMatCapMaterial)mat).SetOpacity(alpha);
                                        _shape.SetMaterial(mat);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                _shape.SetColor(color);
            }
        }

        //独显菜单单击事件
        private void SingleShowMenu_Click(object sender, RoutedEventArgs e)
        {
            IsolateModel();
        }


        //隐藏菜单单击事件
        private void HideMenu_Click(object sender, RoutedEventArgs e)
        {

            // Every non-null selected model is hidden. The selection itself is not cleared here.
            List<SModel> modes = sviewFrame.viewControl.Selector.GetModels();
            foreach (SModel mode in modes)
            {
                if (mode != null)
                {
                    mode.SetVisible(false);
                }
            }

            // The menu switches to the unselected version right away, before the view refreshes.
            CreateUnSelelctedShapesContextMenu();
            sviewControl.Refresh();
        }

        //移除所有菜单项目
        public void RemoveAllContextMenuItems()
        {
            // The whole menu is detached rather than emptied, so each builder starts from a
            // brand-new ContextMenu.
            sviewControl.ContextMenu = null;
        }

        //设置独显
        private void IsolateModel()
        {
            // Isolation needs a selector and at least one selected shape; otherwise nothing is
            // hidden.
            if (sviewControl == null || sviewControl.Selector == null) return;

            List<SShape> shapes = sviewControl.Selector.GetShapes();

            if (shapes == null || shapes.Count <= 0)
                return;

            //先隐藏所有
            HideAllModels();

            // 恢复所有被选中对象
            ShowSelectedModel();

            // 隐藏所有的PMI
            HideAllPMIs();

            //隐藏所有的批注
            HideAllAnnotations();

            //隐藏所有的测量
            HideAllMeasures();

            // Selected PMIs, measures and annotations are shown only after all three kinds have
            // been hidden; in the reverse order the hide steps would undo this.
            ShowSelected();

            //一并隐藏数据管理      
            sviewControl.GetGeometryModelManager().SetGeoDataVisible(false);
            // Geometry data and the scanbody are hidden as well, so only the selection remains
            // visible.
            sviewControl.GetGeometryModelManager().SetScanbodyVisiBle(false);

        

            //最终更新
            sviewControl.Refresh();

        }

        //隐藏所有的批注
        private void HideAllAnnotations()
        {
            // Returns early when there is no manager, no list or an empty list; null entries in
            // the list are skipped.
            if (sviewControl.AnnotationManager == null || sviewControl.AnnotationManager.Annotations == null ||  
                sviewControl.AnnotationManager.Annotations.Count <= 0) return;

            // 所有的批注
            List<SAnnotation> annotations = sviewControl?.AnnotationManager.Annotations;
            if (annotations != null)
            {
                foreach (SAnnotation annotation in annotations)
                {
                    if (annotation != null)
                    {
                        annotation.SetVisible(false);
                    }
                }
            }
        }

        //隐藏所有的测量
        private void HideAllMeasures()
        {
            // Same guard pattern as for annotations, this time on the measure manager's list.
            if (sviewControl.GetMeasureManager() == null || sviewControl.GetMeasureManager().GetMeasures() == null || sviewControl.GetMeasureManager().GetMeasures().Count <=0) return;

            // 所有的测量
            List<SMeasure> measures = sviewControl.GetMeasureManager().GetMeasures();
            if (measures != null)
            {
                foreach (SMeasure measure in measures)
                {
                    if (measure != null)
                    {
                        measure.SetVisible(false);
                    }
                }
            }
        }



        //显示被选中的PMI、测量和批注
        private void ShowSelected()
        {
            // A null GetShape() counts as no selection, so the method returns before GetShapes is
            // read.
            if (sviewControl.Selector == null || sviewControl.Selector.GetShape() == null) return;

            List<SShape> shapes = sviewControl.Selector.GetShapes();
            if (shapes.Count <= 0) return;

            // 设置所有选中
            foreach (SShape shape in shapes.ToArray())
            {

                // Each shape is tried as a PMI, then as a measure, then as an annotation, and the
                // first match is shown; other shape kinds are left as they are. The loop runs over
                // a ToArray copy of the list.
                SPMIData pmi = shape as SPMIData;
                if (pmi != null) pmi.SetVisible(true);
                else
                {
                    SMeasure measure = shape as SMeasure;
                    if (measure != null) measure.SetVisible(true);
                    else
                    {
                        SAnnotation annottaion = shape as SAnnotation;
                        if (annottaion != null) annottaion.SetVisible(true);
                    }
                }
            }
        }

        //隐藏所有的PMI
        private void HideAllPMIs()
        {
            // Returns early when there is no PMI manager, no list or an empty list.
            if (sviewControl.PMIManager == null || sviewControl.PMIManager.Pmis == null || sviewControl.PMIManager.Pmis.Count <=0 ) return;

            // 所有的PMI
            List<SPMIData> pmis = sviewControl?.PMIManager.Pmis;
            if (pmis != null)
            {
                foreach (SPMIData pmi in pmis)
                {
                    if (pmi != null)
                    {
                        pmi.SetVisible(false);
                    }
                }
            }
        }

        //显示被选中的模型
        private void ShowSelectedModel()
        {
            Selector selector = sviewControl.Selector;

            // Only selected models are handled here; selected PMIs, measures and annotations are
            // shown later by ShowSelected.
            List<SModel> models = selector.GetModels();

            for (int i = 0; i < models.Count; i++)
            {
                SModel model = models[i];
                if (model == null) continue;
                ShowModel(model);
            }
        }
        private void ShowModel(SModel model)
        {
            if (model == null) return;
            // The model and the assemblies above it are made visible, since a hidden assembly
            // hides what it holds.
            model.SetVisible(true);

            SModel parent;
            // For a part under sub-assembly A under top model T, the loop shows A and then T, and
            // stops when GetParent returns null.
            for (parent = model.GetParent(); parent != null; parent = parent.GetParent())
            {
                parent.SetVisible(true);
            }
        }

        //隐藏所有的模型
        private void HideAllModels()
        {
            // Hiding starts from the top model; without one, nothing is hidden.
            SModel top = sviewControl.GetTopModel();
            if (top == null) return;
            HideChildModels(top);
        }

        //遍历隐藏所有子模型
        private void HideChildModels(SModel model)
        {
            if (model == null) return;
            // Depth-first: each model is hidden before its children. A null child list ends the
            // branch, and null entries are skipped.
            model.SetVisible(false);

            System.Collections.ArrayList children = model.GetChildren();
            if (children == null) return;
            for (int i = 0; i < children.Count; i++)
            {
                SModel child = (SModel)(children[i]);
                if (child == null) continue;
                HideChildModels(child);
            }
        }

        public void ShowExchangeAction()
        {
            SModel root = sviewControl.GetTopModel();
            if (root != null)
            {
                // The manual switch flag is off only for the duration of the swap and is set back
                // on before the tree and the view refresh.
                sviewFrame.GetMeetingUserManager().SetManulSwitch(false);
                ExchangeVisible(root);
                sviewFrame.GetMeetingUserManager().SetManulSwitch(true);
                // The assembly tree is refreshed first and the 3D view after it, once the whole
                // hierarchy has been processed.
                sviewFrame.RefreshAssemblyTree();
                sviewFrame.viewControl.Refresh();
            }
        }

        private void ExchangeVisible(SModel model)
        {
            // Only leaves, meaning models whose GetChildren returns null, are toggled. A model
            // with an empty child list is neither toggled nor recursed into.
            System.Collections.ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (SModel child in children)
                {
                    ExchangeVisible(child);
                }
            }
            else
            {
                // The toggle goes through the assembly tree check state rather than SetVisible.
                // For example, with visible part P1 and hidden part P2, P1 ends up unchecked and
                // P2 checked.
                if (model.Visible())
                {
                    sviewFrame.SetAssemblyTreeChecked(model, false);
                }
                else
                {
                    sviewFrame.SetAssemblyTreeChecked(model, true);
                }
            }
        }
    }
}
