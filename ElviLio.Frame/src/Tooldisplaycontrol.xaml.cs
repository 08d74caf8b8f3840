/*
 * Runs a toolbar of operations on the current selection in a 3D view owned by an SViewFrame: move
 * mode, restore, hide, swap visibility, toggle transparency and set colour. Each handler reads the
 * selection from the view control's Selector, changes the models or their materials through the
 * view's ResourceManager, then refreshes the assembly tree and view. When the meeting user manager
 * is recording, a macro describing the action is recorded. Move mode is a toggle kept in
 * walk-through mode 3, with the MoveControl panel placed in the frame's gridControl and the prior
 * mode saved in m_CurWalkThrough. Colour and transparency share one material strategy: build a
 * temporary candidate, reuse an equal existing material if found, else clone a shared old material
 * or edit an unshared one in place.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using Log4N;
using M3DCLI;
using SyriNex;
using Microsoft.Win32;
using netoaster;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using TeamWorkCLI;


namespace ElviLio.Frame
{
    /// <summary>
    /// ToolDisplayControl.xaml 的交互逻辑
    /// </summary>
    public partial class ToolDisplayControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Owning frame; every handler reaches the view control, assembly tree, meeting manager and
        /// toolbars through it.
        /// </summary>
        private SViewFrame mainwin;
        /// <summary>
        /// View parameters fetched once in the constructor from the frame's view control.
        /// </summary>
        private SViewParameters parameters;
        /// <summary>
        /// Walk-through mode to restore when move mode is left; starts at 1 and is overwritten each
        /// time move mode is entered.
        /// </summary>
        private int m_CurWalkThrough = 1;
        /// <summary>
        /// Move panel, created on first entry into move mode and reused on later entries, so its
        /// state carries over between uses.
        /// </summary>
        private  MoveControl move = null;


        /// <summary>
        /// Takes the owning frame; all handlers depend on it being set.
        /// </summary>
        public ToolDisplayControl(SViewFrame sViewFrame)
        {

            mainwin = sViewFrame;
            // A null frame returns before InitializeComponent, so the XAML content is never loaded
            // and mainwin stays null.
            if (null == mainwin)
                return;
            parameters = mainwin.viewControl.GetParameters();



            InitializeComponent();

        }



        #region 选择操作工具条

        /// <summary>
        /// 移动模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonSelectMove_Click(object sender, RoutedEventArgs e)
        {
            // Leaves roaming before toggling move mode, so the two navigation states are not
            // active together.
            mainwin.ExitRoam();
            btnMoveClick();

            // Recording happens only while the meeting user manager is in record mode; the macro
            // carries a localized description so playback can show what was done.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager pMacrosmgr = mainwin.GetMeetingUserManager().GetMacroManager();

                CLICShapeMacro pMacro = CLICShapeMacro.CreateOpenShape();
                string strName = ControlResource.FindString("shapeMacroOpenToolbar");
                pMacro.SetDescription(strName);

                pMacrosmgr.Record(pMacro);
            }

            // Entering move mode hides the bottom toolbar; the explosion button is unchecked at
            // the same time.
            if (mainwin.toolbarBottom.Visibility == Visibility.Visible)
            {
                mainwin.toolbarBottom.Visibility = Visibility.Collapsed;
                mainwin.buttonExplosion.IsChecked = false;//防止爆炸状态小于1时，再次开启爆炸状态显示叠加
            }
        }

        /// <summary>
        /// Toggles move mode and is shared by the button handler and macro playback in
        /// SetMoveToolbar.
        /// </summary>
        public void btnMoveClick()
        {
            // While another command is active the toggle is refused with a message and nothing
            // changes.
            if (mainwin.IsCommand)
            {
                string infoText = ControlResource.FindString("FinishCurOperFirst");
                SViewUtility.MyMessageBox(infoText);
                return;
            }
            // Walk-through value 3 is the one moveOperation sets, so it marks move mode; seeing it
            // means this call leaves move mode by restoring the saved value. Example: mode 1,
            // first click saves 1 and sets 3; second click sets 1 again. The gridControl panel is
            // not cleared on this path.
            if (mainwin.viewControl.GetWalkThrough() == 3)
            {
                mainwin.viewControl.SetWalkThrough(m_CurWalkThrough);
            }
            else
            {
                // The current mode is saved before moveOperation overwrites it with 3, so it can
                // be restored on the next toggle.
                m_CurWalkThrough = mainwin.viewControl.GetWalkThrough();
                moveOperation();

            }
        }
        /// <summary>
        /// Puts the view into move mode: walk-through 3 and operation type 1, then shows the move
        /// panel.
        /// </summary>
        private void moveOperation()
        {
            mainwin.viewControl.SetWalkThrough(3);
            mainwin.viewControl.SetOperaType(1);
            if (move == null)
            {
                move = new MoveControl(mainwin);
            }
            // The grid is cleared first so the move panel replaces whatever panel was shown there;
            // the display button is unchecked to match.
            mainwin.gridControl.Children.Clear();
            mainwin.gridControl.Children.Add(move);
            mainwin.buttonDisplay.IsChecked = false;
        }

        /// <summary>
        /// 重置模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonSelectReset_Click(object sender, RoutedEventArgs e)
        {
            // Restores the selected models in the view first; the loop below only records macros
            // for them.
            mainwin.viewControl.RestoreSelectedModle();
            List<SShape> pSelectedShapes = mainwin.viewControl.Selector.GetShapes();

            foreach (SShape shape in pSelectedShapes)
            {
                // Each restore macro is keyed by the shape's SVL path, so playback can find the
                // same shape.
                string strSvlPath = shape.GetSVLPath();
                // An empty path returns from the whole handler, so shapes after it in the
                // selection get no restore macro recorded; the view restore above has already run.
                if (String.Empty == strSvlPath)
                    return;
                // Records one restore macro per selected shape while recording is on.
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    CLICMacrosManager pMacrosmgr = mainwin.GetMeetingUserManager().GetMacroManager();

                    CLICShapeMacro pMacro = CLICShapeMacro.CreateRestoreShape(strSvlPath);
                    string strName = ControlResource.FindString("shapeMacroRestoreModel");
                    pMacro.SetDescription(strName);

                    pMacrosmgr.Record(pMacro);
                }
            }
        }

        /// <summary>
        /// 隐藏模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectHidden_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection shows a toast asking to select a model and stops.
            List<SShape> pSelectShapes = mainwin.viewControl.Selector.GetShapes();
            if (pSelectShapes.Count == 0)
            {
                string infoText = ControlResource.FindString("SelectModelFirst");
                UIHelper.ShowInfo(mainwin, System.Windows.Application.Current.FindResource("MsgInfo") as string, infoText, ToasterPosition.BottomRight, ToasterAnimation.FadeInAndOut, 10.0);
                return;
            }
            // Hiding is done through the assembly tree's check state rather than on the models
            // directly; the tree and the view are refreshed once after the loop.
            foreach (SShape shape in pSelectShapes)
            {
                mainwin.SetAssemblyTreeChecked(shape, false);
            }
            mainwin.RefreshAssemblyTree();//refresh the tree
            mainwin.viewControl.Refresh();
        }

        /// <summary>
        /// 交换显示、隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectShowexchange_Click(object sender, RoutedEventArgs e)
        {
            // Performs the swap first, then records a single menu macro for the whole swap if
            // recording is on.
            ShowExchangeAction();

            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager pMacrosmgr = mainwin.GetMeetingUserManager().GetMacroManager();

                CLIMenuMacro pMacro = CLIMenuMacro.CreateExchangeHideShow();
                string strName = ControlResource.FindString("menuMacroExchange");
                pMacro.SetDescription(strName);

                pMacrosmgr.Record(pMacro);
            }
        }

        /// <summary>
        /// 交换显示隐藏动作
        /// </summary>
        public void ShowExchangeAction()
        {

            // Works on the whole model tree from the top model, not on the selection; with no top
            // model nothing happens and nothing is refreshed.
            SModel selectedModel = mainwin.viewControl.GetTopModel();

            if (selectedModel != null)
            {
                // The swap runs with the meeting manager's manual switch turned off and is turned
                // back on before the refresh, so the per-node check changes all happen with that
                // switch off.
                mainwin.GetMeetingUserManager().SetManulSwitch(false);
                ExchangeVisible(selectedModel);
                mainwin.GetMeetingUserManager().SetManulSwitch(true);
                mainwin.RefreshAssemblyTree();//refresh the tree
                mainwin.viewControl.Refresh();
            }
        }
        /// <summary>
        /// 调用交换显示隐藏 递归取底层模型节点 进行交换显示隐藏
        /// </summary>
        /// <param name="model"></param>
        private void ExchangeVisible(SModel model)
        {
            // Recurses through the tree; a null child list marks a leaf, and only leaves are
            // flipped. A node whose child list is empty but not null flips nothing.
            ArrayList arr = model.GetChildren();
            if (arr != null)
            {
                foreach (SModel model1 in arr)
                {
                    ExchangeVisible(model1);
                }
            }
            else
            {
                // Each leaf is flipped by its own current visibility: a visible leaf is unchecked
                // in the tree and a hidden one is checked, so mixed subtrees invert leaf by leaf.
                if (model.Visible())
                {
                    mainwin.SetAssemblyTreeChecked(model, false);
                }
                else
                {
                    mainwin.SetAssemblyTreeChecked(model, true);
                }
            }
        }
        /// <summary>
        /// 设置透明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectTransparent_Click(object sender, RoutedEventArgs e)
        {
            // The empty check uses selected shapes, while SetModelTransparent acts on selected
            // models.
            List<SShape> pSelectShapes = mainwin.viewControl.Selector.GetShapes();
            if (pSelectShapes.Count == 0)
            {
                string infoText = ControlResource.FindString("SelectModelFirst");
                UIHelper.ShowInfo(mainwin, System.Windows.Application.Current.FindResource("MsgInfo") as string, infoText, ToasterPosition.BottomRight, ToasterAnimation.FadeInAndOut, 10.0);
                return;
            }

            SetModelTransparent();
        }

        /// <summary>
        /// 设置透明
        /// </summary>
        private void SetModelTransparent()
        {
            // Toggles transparency on every selected model, then records only once.
            SViewControl pViewControl = mainwin.viewControl;
            if (pViewControl == null)
                return;
            List<SModel> pSelectionModels = pViewControl.Selector.GetModels();
            if (pSelectionModels.Count > 0)
            {
                // The view is refreshed after each model rather than once after the loop.
                for (int i = 0; i < pSelectionModels.Count; i++)
                {
                    SModel model = pSelectionModels[i];
                    SetSingleModelTransparent(model);
                    pViewControl.Refresh();
                }
                // Only the last selected model is passed to RecordTransparent. Example: with
                // models A, B, C selected, all three toggle but only C is recorded.
                SModel lastModel = pSelectionModels[pSelectionModels.Count - 1];
                if (mainwin.GetMeetingUserManager().IsRecord() && lastModel != null)
                {
                    mainwin.RecordTransparent(lastModel);
                }
            }
        }

        /// <summary>
        /// 模型材质
        /// </summary>
        /// <param name="_shape"></param>
        private void SetSingleModelTransparent(SModel _shape)
        {
            // Toggles one model between opaque and half transparent while keeping its colour, then
            // gives it a material carrying that opacity.
            SViewControl pViewControl = mainwin.viewControl;
            // The current colour is reapplied as the diffuse colour of whichever material the
            // shape ends up with.
            SyriNex.Color color = _shape.GetColor();
            float fAlpha = _shape.GetAlpha();
            // Exactly 1.0 becomes 0.5 and any other value becomes 1. Example: 1.0 gives 0.5, 0.5
            // gives 1, and 0.8 also gives 1.
            if (fAlpha.Equals(1.0f))
            {
                fAlpha = 0.5f;
            }
            else
            {
                fAlpha = 1;
            }
            // Alpha is set on the model before any material work, so it changes even if the
            // material type below matches no case.
            _shape.SetAlpha(fAlpha);
            SMaterial pOldMaterial = pViewControl.ResourceManager.GetMaterial(_shape);
            // With no current material, a material already matching this colour and alpha is
            // reused; otherwise a new Phong material with a GUID-based name is created so its name
            // cannot clash with an existing one.
            if (pOldMaterial == null)
            {
                SMaterial newMaterial = null;
                bool bExist = pViewControl.ResourceManager.IsMaterialExisted(ref newMaterial, color, fAlpha);
                if (bExist)
                {
                    _shape.SetMaterial(newMaterial);
                }
                else
                {
                    SPhongMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                    pMaterial.SetDiffuseColor(color);
                    pMaterial.SetOpacity(fAlpha);
                    _shape.SetMaterial(pMaterial);
                }
            }
            else
            {
                // Each case below builds a temporary candidate under a new GUID name to compare
                // against existing materials, then removes it again.
                bool bExisted = false;
                bool bIsMaterialUsed = false;
                // Only Phong, PBR and MatCap materials are handled; any other type leaves the
                // material unchanged.
                switch (pOldMaterial.GetMaterialType())
                {
                    case SMaterial.MaterialType_Phong:
                        {
                            // Candidate is a clone of the old Phong material with only colour and
                            // opacity changed, so its other properties carry over.
                            SPhongMaterial p = pOldMaterial as SPhongMaterial;
                            string guid = "material_phong_" + Guid.NewGuid().ToString();
                            SPhongMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_Phong) as SPhongMaterial;
                            pMaterial.clone(p);
                            pMaterial.SetDiffuseColor(color);
                            pMaterial.SetOpacity(fAlpha);
                            SMaterial existMaterial = null;
                            // Searches for an existing material equal to the candidate; the
                            // candidate's own GUID name is passed in so it is not reported as the
                            // match.
                            bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                            // The temporary candidate is removed whatever the search found, so
                            // each toggle adds no leftover material to the manager.
                            pViewControl.ResourceManager.RemoveMaterial(guid);
                            if (bExisted)
                            {
                                // An equal material already exists, so the shape shares it and no
                                // new material is kept.
                                _shape.SetMaterial(existMaterial);
                            }
                            else
                            {
                                SModel topModel = pViewControl.GetTopModel();
                                // The resource manager checks the old material against the tree
                                // from the top model, with this shape passed in; a used material
                                // gets a fresh clone so the change stays on this shape, otherwise
                                // the old material is edited in place.
                                bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);
                                if (bIsMaterialUsed)
                                {
                                    // A new permanent material is created with a fresh GUID name,
                                    // since the temporary candidate has already been removed.
                                    SPhongMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                                    pSMatrial2.clone(p);
                                    pSMatrial2.SetDiffuseColor(color);
                                    pSMatrial2.SetOpacity(fAlpha);
                                    _shape.SetMaterial(pSMatrial2);
                                }
                                else
                                {
                                    ((SPhongMaterial)pOldMaterial).SetDiffuseColor(color);
                                    ((SPhongMaterial)pOldMaterial).SetOpacity(fAlpha);
                                    // The old material is reassigned after being edited in place,
                                    // so the shape keeps the same material object.
                                    _shape.SetMaterial(pOldMaterial);
                                }
                            }
                            break;
                        }
                    case SMaterial.MaterialType_Pbr:
                        {
                            // Same steps as the Phong case, using PBR material types and the pbr
                            // name prefix.
                            SPhysicsMaterial p = pOldMaterial as SPhysicsMaterial;
                            string guid = "material_pbr_" + Guid.NewGuid().ToString();
                            SPhysicsMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                            pMaterial.clone(p);
                            pMaterial.SetDiffuseColor(color);
                            pMaterial.SetOpacity(fAlpha);
                            SMaterial existMaterial = null;
                            // Existing-material search excludes the temporary PBR candidate by its
                            // GUID name, as in the Phong case.
                            bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                            pViewControl.ResourceManager.RemoveMaterial(guid);
                            if (bExisted)
                            {
                                _shape.SetMaterial(existMaterial);
                            }
                            else
                            {
                                SModel topModel = pViewControl.GetTopModel();
                                // A used PBR material is cloned; an unused one is edited in place.
                                bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);
                                if (bIsMaterialUsed)
                                {
                                    SPhysicsMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                    pSMatrial2.clone(p);
                                    pSMatrial2.SetDiffuseColor(color);
                                    pSMatrial2.SetOpacity(fAlpha);
                                    _shape.SetMaterial(pSMatrial2);
                                }
                                else
                                {
                                    ((SPhysicsMaterial)pOldMaterial).SetDiffuseColor(color);
                                    ((SPhysicsMaterial)pOldMaterial).SetOpacity(fAlpha);
                                    _shape.SetMaterial(pOldMaterial);
                                }
                            }
                            break;
                        }
                    case SMaterial.MaterialType_MatCap:
                        {
                            // Same steps as the Phong case, using MatCap material types and the
                            // matcap name prefix.
                            SMatCapMaterial p = pOldMaterial as SMatCapMaterial;
                            string guid = "material_matcap_" + Guid.NewGuid().ToString();
                            SMatCapMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                            pMaterial.clone(p);
                            pMaterial.SetDiffuseColor(color);
                            pMaterial.SetOpacity(fAlpha);
                            SMaterial existMaterial = null;
                            // Existing-material search excludes the temporary MatCap candidate by
                            // its GUID name.
                            bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                            pViewControl.ResourceManager.RemoveMaterial(guid);
                            if (bExisted)
                            {
                                _shape.SetMaterial(existMaterial);
                            }
                            else
                            {
                                SModel topModel = pViewControl.GetTopModel();
                                // A used MatCap material is cloned; an unused one is edited in
                                // place.
                                bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);
                                if (bIsMaterialUsed)
                                {
                                    SMatCapMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_matcap_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                                    pSMatrial2.clone(p);
                                    pSMatrial2.SetDiffuseColor(color);
                                    pSMatrial2.SetOpacity(fAlpha);
                                    _shape.SetMaterial(pSMatrial2);
                                }
                                else
                                {
                                    ((SMatCapMaterial)pOldMaterial).SetDiffuseColor(color);
                                    ((SMatCapMaterial)pOldMaterial).SetOpacity(fAlpha);
                                    _shape.SetMaterial(pOldMaterial);
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectSetColour_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection shows a toast, writes the message to the error log and stops.
            SViewControl pViewControl = mainwin.viewControl;
            List<SShape> pSelectShapes = pViewControl.Selector.GetShapes();
            if (pSelectShapes.Count == 0)
            {
                string infoText = ControlResource.FindString("SelectModelFirst");
                UIHelper.ShowInfo(mainwin, System.Windows.Application.Current.FindResource("MsgInfo") as string, infoText, ToasterPosition.BottomRight, ToasterAnimation.FadeInAndOut, 10.0);
                LogHelper.WriteErrorLog("SView.Command.OperateModel" + infoText);
                return;
            }
           
            // Colour picking is handed to the context menu's set-colour handler, called directly
            // with null sender and arguments.
            ContextMenuManager contextMenu = new ContextMenuManager(mainwin);
            contextMenu.SetColorMenu_Click(null, null);
        }

        /// <summary>
        /// 设置模型颜色
        /// </summary>
        /// <param name="color"></param>
        private void SetModelColor(SyriNex.Color color)
        {
            // Applies one colour to every selected model, then records once.
            SViewControl pViewControl = mainwin.viewControl;
            if (pViewControl == null)
                return;
            List<SModel> pSelectionModels = pViewControl.Selector.GetModels();
            if (pSelectionModels.Count > 0)
            {
                // Unlike the transparency loop, the view is refreshed once after all models are
                // coloured.
                for (int i = 0; i < pSelectionModels.Count; i++)
                {
                    SModel model = pSelectionModels[i];
                    SetSingleModelColor(model, color);
                }
                pViewControl.Refresh();
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    // Only the last selected model and the colour are recorded.
                    SModel lastModel = pSelectionModels[pSelectionModels.Count - 1];
                    mainwin.RecordSetModelColor(lastModel, color);
                }
            }
        }
        /// <summary>
        /// 设置的颜色 text
        /// </summary>
        /// <param name="_shape"></param>
        /// <param name="color"></param>
        public void SetSingleModelColor(SModel _shape, SyriNex.Color color)
        {
            // Same material strategy as SetSingleModelTransparent, except the model's current
            // alpha is kept and the given colour replaces the diffuse colour.
            SViewControl pViewControl = mainwin.viewControl;
            float fAlpha = _shape.GetAlpha();
            if (_shape != null)
            {
                // With no current material, an existing material with this colour and alpha is
                // reused, otherwise a new Phong material with a GUID name is created.
                SMaterial pOldMaterial = pViewControl.ResourceManager.GetMaterial(_shape);
                if (pOldMaterial == null)
                {
                    SMaterial newMaterial = null;
                    bool bExist = pViewControl.ResourceManager.IsMaterialExisted(ref newMaterial, color, fAlpha);
                    if (bExist)
                    {
                        _shape.SetMaterial(newMaterial);
                    }
                    else
                    {
                        SPhongMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                        pMaterial.SetDiffuseColor(color);
                        pMaterial.SetOpacity(fAlpha);
                        _shape.SetMaterial(pMaterial);
                    }
                }
                else
                {
                    bool bExisted = false;
                    bool bIsMaterialUsed = false;
                    // Only Phong, PBR and MatCap materials are handled; any other type leaves the
                    // material unchanged.
                    switch (pOldMaterial.GetMaterialType())
                    {
                        case SMaterial.MaterialType_Phong:
                            {
                                SPhongMaterial p = pOldMaterial as SPhongMaterial;
                                string guid = "material_phong_" + Guid.NewGuid().ToString();
                                SPhongMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_Phong) as SPhongMaterial;
                                pMaterial.clone(p);
                                pMaterial.SetDiffuseColor(color);
                                pMaterial.SetOpacity(fAlpha);
                                SMaterial existMaterial = null;
                                // Candidate is the old material cloned with the new colour; the
                                // search excludes the candidate's own GUID name.
                                bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                                // The temporary candidate is removed before any assignment,
                                // whichever branch follows.
                                pViewControl.ResourceManager.RemoveMaterial(guid);
                                if (bExisted)
                                {
                                    _shape.SetMaterial(existMaterial);
                                }
                                else
                                {
                                    SModel topModel = pViewControl.GetTopModel();
                                    // A used material gets a fresh clone carrying the new colour;
                                    // an unused one is recoloured in place.
                                    bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);

                                    if (bIsMaterialUsed)
                                    {
                                        SPhongMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                                        pSMatrial2.clone(p);
                                        pSMatrial2.SetDiffuseColor(color);
                                        pSMatrial2.SetOpacity(fAlpha);
                                        _shape.SetMaterial(pSMatrial2);
                                    }
                                    else
                                    {
                                        ((SPhongMaterial)pOldMaterial).SetDiffuseColor(color);
                                        ((SPhongMaterial)pOldMaterial).SetOpacity(fAlpha);
                                        _shape.SetMaterial(pOldMaterial);
                                    }
                                }
                                break;
                            }
                        case SMaterial.MaterialType_Pbr:
                            {
                                SPhysicsMaterial p = pOldMaterial as SPhysicsMaterial;
                                string guid = "material_pbr_" + Guid.NewGuid().ToString();
                                SPhysicsMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                pMaterial.clone(p);
                                pMaterial.SetDiffuseColor(color);
                                pMaterial.SetOpacity(fAlpha);
                                SMaterial existMaterial = null;
                                // PBR case: same candidate search as the Phong case, with the pbr
                                // prefix.
                                bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                                pViewControl.ResourceManager.RemoveMaterial(guid);
                                if (bExisted)
                                {
                                    _shape.SetMaterial(existMaterial);
                                }
                                else
                                {
                                    SModel topModel = pViewControl.GetTopModel();
                                    // A used PBR material is cloned; an unused one is recoloured
                                    // in place.
                                    bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);

                                    if (bIsMaterialUsed)
                                    {
                                        SPhysicsMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                        pSMatrial2.clone(p);
                                        pSMatrial2.SetDiffuseColor(color);
                                        pSMatrial2.SetOpacity(fAlpha);
                                        _shape.SetMaterial(pSMatrial2);
                                    }
                                    else
                                    {
                                        ((SPhysicsMaterial)pOldMaterial).SetDiffuseColor(color);
                                        ((SPhysicsMaterial)pOldMaterial).SetOpacity(fAlpha);
                                        _shape.SetMaterial(pOldMaterial);
                                    }
                                }
                                break;
                            }
                        case SMaterial.MaterialType_MatCap:
                            {
                                SMatCapMaterial p = pOldMaterial as SMatCapMaterial;
                                string guid = "material_matcap_" + Guid.NewGuid().ToString();
                                SMatCapMaterial pMaterial = pViewControl.ResourceManager.GetOrCreateMaterial(guid, SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                                pMaterial.clone(p);
                                pMaterial.SetDiffuseColor(color);
                                pMaterial.SetOpacity(fAlpha);
                                SMaterial existMaterial = null;
                                // MatCap case: same candidate search as the Phong case, with the
                                // matcap prefix.
                                bExisted = pViewControl.ResourceManager.IsMaterialExisted(ref existMaterial, pMaterial, guid);
                                pViewControl.ResourceManager.RemoveMaterial(guid);
                                if (bExisted)
                                {
                                    _shape.SetMaterial(existMaterial);
                                }
                                else
                                {
                                    SModel topModel = pViewControl.GetTopModel();
                                    // A used MatCap material is cloned; an unused one is
                                    // recoloured in place.
                                    bIsMaterialUsed = pViewControl.ResourceManager.IsMaterialUsed(topModel, pOldMaterial, _shape);

                                    if (bIsMaterialUsed)
                                    {
                                        SMatCapMaterial pSMatrial2 = pViewControl.ResourceManager.GetOrCreateMaterial("material_matcap_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                                        pSMatrial2.clone(p);
                                        pSMatrial2.SetDiffuseColor(color);
                                        pSMatrial2.SetOpacity(fAlpha);
                                        _shape.SetMaterial(pSMatrial2);
                                    }
                                    else
                                    {
                                        ((SMatCapMaterial)pOldMaterial).SetDiffuseColor(color);
                                        ((SMatCapMaterial)pOldMaterial).SetOpacity(fAlpha);
                                        _shape.SetMaterial(pOldMaterial);
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            else
            {
                _shape.SetColor(color);
            }
        }

        /// <summary>
        /// Converts a WPF colour to the engine colour and applies it to the selection through
        /// SetModelColor.
        /// </summary>
        private void SelectSetColour(System.Windows.Media.Color color)
        {
            SyriNex.Color m_color = new SyriNex.Color();
            // Byte channels 0 to 255 are scaled to 0 to 1. Example: R 255 gives 1.0, G 128 gives
            // about 0.502, B 0 gives 0. The WPF alpha is not carried over; opacity comes from each
            // model's current alpha.
            m_color.m_r = color.R / 255.0f;
            m_color.m_g = color.G / 255.0f;
            m_color.m_b = color.B / 255.0f;

            SetModelColor(m_color);

        }
        /// <summary>
        /// 设置透明
        /// </summary>
        private void SetTransparent()
        {
            // Sets draw mode 1 only when the assembly view exists and its transparent button is
            // checked; otherwise the draw mode is left as it is.
            if (mainwin.toolAssemblyView != null)
            {
                if (mainwin.toolAssemblyView.buttonTransparent.IsChecked == true)
                {
                    mainwin.viewControl.SetDrawMode(1);
                }
            }
        }
        #endregion

        // 显示移动操作工具条
        public void SetMoveToolbar(int nOperation, IntPtr pMacro,
             IntPtr userData)
        {
            // Macro playback callback: wraps the native macro pointer and acts only when it is a
            // shape macro.
            CLICMacro pMacroEx = CLICMacroFactory.CreateByCMacro(pMacro);
            if (pMacroEx != null && pMacroEx.GetType() == typeof(CLICShapeMacro))
            {
                CLICShapeMacro pShapeMacro = (CLICShapeMacro)pMacroEx;
                // "Load" goes through btnMoveClick, which toggles, so playing it while already in
                // move mode leaves move mode.
                if (pShapeMacro.GetOperation() == "Load")
                {
                    btnMoveClick();

                }
                else if (pShapeMacro.GetOperation() == "Save")
                {
                    // "Save" ends move mode: quits the active command, resets walk-through to 1
                    // and clears the move panel.
                    mainwin.QuitCommand();
                    mainwin.viewControl.SetWalkThrough(1);
                    mainwin.gridControl.Children.Clear();
                    // Operation type is the assembly view's combo index plus one. Example: index 0
                    // gives type 1, index 2 gives type 3.
                    mainwin.viewControl.SetOperaType(mainwin.GetAssemblyViewControl().comboBoxOperaType.SelectedIndex + 1);
                }
            }
        }

        public void ReceiveMacroCB(int nOperation, IntPtr pMacro,
                IntPtr userData)
        {
        }

    }

}
