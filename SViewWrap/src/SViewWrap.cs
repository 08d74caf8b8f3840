/*
 * Bridges a native host to the managed 3D viewer. The host first hands over its parent window
 * handle (LoadForm) and its document pointer (SetDocument). SetMainFrame then attaches an OcxForm,
 * caches its SViewFrame and subscribes this object to viewer and OcxHelper events. Almost every
 * public method checks that mainForm or sviewFrameControl is set, forwards its arguments to a
 * static OcxHelper call or to the frame's view control, and often calls Refresh afterwards. Before
 * SetMainFrame these methods do nothing and return null, false or 0. Dispose closes the controls
 * and removes the OcxHelper subscriptions.
 */
using System;
using System.Text;
using ElviLio;
using ElviLio.Base;
using static ElviLio.Base.Selector;
using Microsoft.Win32;
using System.Windows.Forms;
using ElviLio.Frame;

partial class SViewWrap:IDisposable
{
    /// <summary>
    /// Form set by SetMainFrame; many methods treat a null value here as "not attached" and return
    /// early.
    /// </summary>
    private OcxForm mainForm;
    /// <summary>
    /// Cached copy of mainForm.SViewFrameControl taken when SetMainFrame runs. AddEvents reads this
    /// field, and so do methods whose guard is on it rather than on mainForm. The form's property
    /// is not re-read into it later.
    /// </summary>
    private SViewFrame sviewFrameControl;
    /// <summary>
    /// Native document pointer from SetDocument; full-screen notifications are sent back to the
    /// host through it, and only while it is non-null.
    /// </summary>
    unsafe private CSViewForWindowsDoc* m_document;
    /// <summary>
    /// Set only to null in the constructor.
    /// </summary>
    private string states;
    /// <summary>
    /// Last JSON string passed to SetParameters, kept even if no control was attached at that
    /// moment.
    /// </summary>
    private string config;
    /// <summary>
    /// Parent window handle stored by LoadForm.
    /// </summary>
    unsafe private HWND__* hParent;

    /// <summary>
    /// Delegate instances created once in AddEvents for the view control's events.
    /// fileLoadBeginEvent also acts as the "already registered" flag checked there.
    /// </summary>
    private SViewBase_FileLoadBegin fileLoadBeginEvent;
    private SViewBase_FileLoading fileLoadingEvent;
    private SViewBase_FileLoadEnd fileLoadEndEvent;
    private SViewBase_RightMouseDown RightMouseDownEvent;
    private SViewBase_RestoreView restoreViewEvent;

    private SViewBase_LeftMouseDown leftMouseDownEvent;

    private SViewBase_FullScreen fullScreenEvent;

    private SViewBase_MouseHover MouseHoverEvent;

    /// <summary>
    /// Handlers added to OcxHelper's static delegates. The exact instances are kept so Dispose can
    /// remove them with -=. A static event holds a reference to this wrapper until they are
    /// removed, so it would otherwise keep receiving callbacks after disposal.
    /// </summary>
    private OcxHelper.ModelMoveEndHandler modelMoveEndEvent;
    private OcxHelper.OperationChangedEndHandler operationChangedEndEvent;
    private OcxHelper.OnModelSelectedEndHandler onModelSelectedEndEvent;
    private OcxHelper.OnOpenFinishedEndHandler onOpenFinishedEndEvent;
    private OcxHelper.OnActionBeforeHandler onActionBeforeEndEvent;
    private OcxHelper.OnActionAfterHandler onActionAfterEndEvent;
    private OcxHelper.OnCommandBeforeHandler onCommandBeforeEndEvent;
    private OcxHelper.OnCommandAfterHandler onCommandAfterEndEvent;

    /// <summary>
    /// Set to 0 in the constructor; nothing else here writes them.
    /// </summary>
    private int m_width;
    private int m_height;

    /// <summary>
    /// Subscribed to the view control's FullScreenEvent in AddEvents. It converts the flag to the
    /// short the native event expects: true becomes 1 and false becomes 0. If no document has been
    /// set yet, the notification is dropped.
    /// </summary>
    unsafe private void SViewControl_FullScreenEvent(bool isFullScreen)
    {
        // Reads the field once, so the null check and the call use the same pointer.
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireFullScreen(doc_, (short)(isFullScreen ? 1 : 0));
    }
    
    /// <summary>
    /// Starts detached: no form, control, handle or configuration. Every forwarding method is a
    /// no-op until SetMainFrame is called.
    /// </summary>
    unsafe public SViewWrap()
    {   
        mainForm = null;
        sviewFrameControl = null;
        config = null;
        states = null;

        hParent = null;

        fileLoadBeginEvent = null;
        fileLoadingEvent = null;
        fileLoadEndEvent = null;

        fullScreenEvent = null;
        m_width = 0;
        m_height = 0;
    }
    /// <summary>
    /// Closes the cached control first, then whatever control the form currently holds. Right after
    /// SetMainFrame these are the same object, so CloseControl can reach it twice. Either reference
    /// may be null and is skipped.
    /// </summary>
    private void ReleaseResources()
    {
        if (sviewFrameControl != null) sviewFrameControl.CloseControl();
        if(mainForm != null)
        {
            if (mainForm.SViewFrameControl != null)
            {
                mainForm.SViewFrameControl.CloseControl();
            }
        }
    }
    #region SView标准函数
    /// <summary>
    /// Records the host window handle without creating anything. Always returns 0.
    /// </summary>
    unsafe public int LoadForm(HWND__* hParent){
        this.hParent = hParent;
        return 0;
    }
    /// <summary>
    /// Must run before the other public methods do anything. Passing null throws when
    /// SViewFrameControl is read.
    /// </summary>
    public void SetMainFrame(OcxForm mainFrame) 
    {
        mainForm = mainFrame;
        // Cached before AddEvents because AddEvents subscribes through this field. In the other
        // order, nothing would be registered.
        sviewFrameControl = mainFrame.SViewFrameControl;
        // A second call with another form updates both fields, but events stay registered on the
        // first control, because AddEvents skips once fileLoadBeginEvent is set.
        AddEvents();
    }

    /// <summary>
    /// The pointer is stored as given; SViewControl_FullScreenEvent checks it for null before use.
    /// </summary>
    unsafe public void SetDocument(CSViewForWindowsDoc* document){
        m_document = document;
    }

    public unsafe void SetPosition(tagPOINT* position)
    {
    }
    /// <summary>
    /// Converts the native ATL wide string to a managed string and opens it through OcxHelper.
    /// Nothing happens before a form is attached.
    /// </summary>
    public unsafe void Open(Int32 viewID, ATL.CStringW* fileUris)
    {
        // CStringW derives from CSimpleStringW in ATL, so the pointer cast lets NativeString read
        // the characters. They are wrapped in a new managed string before being handed on.
        if (null != mainForm)
            OcxHelper.OpenFilesByPath(new System.String(NativeString.GetString((ATL.CSimpleStringW*)fileUris)), mainForm.SViewFrameControl);
    }

    /// <summary>
    /// Typical forwarder: copy the field to a local, test it, then pass the frame and the arguments
    /// to OcxHelper. The local keeps the test and the call on the same object.
    /// </summary>
    public void SetOrbitMode(Int32 viewID, Int32 modeType)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            OcxHelper.SetOrbitMode(ctrl.SViewFrameControl, viewID, modeType);
    }

    public void RestoreView(Int32 viewID)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            OcxHelper.RestoreView(ctrl.SViewFrameControl, viewID);
    }

    /// <summary>
    /// Returns null when no form is attached; otherwise it returns whatever OcxHelper builds for
    /// this view.
    /// </summary>
    public String GetSelectedModels(Int32 viewID)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            return OcxHelper.GetSelectedModels(viewID, ctrl.SViewFrameControl);
        return null;
    }

    /// <summary>
    /// Both native strings are converted the same way as in Open before OcxHelper.AddTextNode is
    /// called. Returns false without reading either pointer when detached.
    /// </summary>
    public unsafe Boolean AddTextNoteToModel(ATL.CStringW* svlPath, ATL.CStringW* value)
    {
        if (null != mainForm)
        {
            string str_svlPath = new System.String(NativeString.GetString((ATL.CSimpleStringW*)svlPath));
            string str_value = new System.String(NativeString.GetString((ATL.CSimpleStringW*)value));
            return OcxHelper.AddTextNode(str_svlPath, str_value, mainForm.SViewFrameControl);
        }
        return false;
    }

    public String GetSelectedShapes(Int32 viewID,Int32 type)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            return OcxHelper.GetSelectedShapes(viewID,type, ctrl.SViewFrameControl);
        return null;
    }

    public Boolean IsModelAssembly(Int32 viewID, String modelID)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            return OcxHelper.ModelIsAssembly(viewID, modelID, ctrl.SViewFrameControl);
        return false;
    }

    public String GetModelProperties(Int32 viewID, String modelID)
    {
        OcxForm ctrl = this.mainForm;
        if (null != ctrl)
            return OcxHelper.GetModelProperties(viewID, modelID, ctrl.SViewFrameControl);
        return null;
    }

    /// <summary>
    /// Closes the file for this view directly on the frame, without going through OcxHelper.
    /// </summary>
    public void Close(Int32 viewID)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            ctrl.CloseFile(viewID);
    }

    public void SelectModel(String svlPath, Boolean clear)
    {

    }

    /// <summary>
    /// Adds the listener to the view control's Selector each time it is called.
    /// </summary>
    public void AddSelListener(Listener selListener)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().Selector.AddListener(selListener);
        }
    }
    /// <summary>
    /// After focusing the model given by its path, Refresh repaints the view so the new camera
    /// shows at once.
    /// </summary>
    public void Focus(Int32 viewID, String svlPath)
    {
        if (null != sviewFrameControl)
        {
            sviewFrameControl.FoucsModelBySvlPath(viewID,svlPath);
            sviewFrameControl.GetViewControl().Refresh();
        }

    }

    /// <summary>
    /// The guard is on the cached control, but the color call receives mainForm.SViewFrameControl;
    /// the repaint goes through the cached control.
    /// </summary>
    public void SetModelColor(Int32 viewID, String shapeID, String color)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.ModelSetColor(viewID,shapeID, color,mainForm.SViewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// Starts all animations through OcxHelper, then repaints the view.
    /// </summary>
    public void PlayAll()
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.AnimationPlayALl(mainForm.SViewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }
    /// <summary>
    /// Pause and ContinueAnimation act on the view's single animation player manager; viewID is not
    /// passed to it.
    /// </summary>
    public void PauseAnimation(Int32 viewID)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().GetAnimationPlayerManager().Pause();
        }
    }
    public void ContinueAnimation(Int32 viewID)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().GetAnimationPlayerManager().Resume();
        }
    }

    /// <summary>
    /// Handles only two type strings. Comparisons are exact and case-sensitive, so "repeat" or
    /// "TRUE" do nothing.
    /// </summary>
    public void SetAnimationParameter(Int32 viewID, String type, String isLoop)
    {
        if (null != sviewFrameControl)
        {
            // For "Repeat", isLoop "True" turns looping on and "False" turns it off. Any other
            // value leaves the loop setting as it was.
            if (type == "Repeat")
            {
                if (isLoop == "True")
                {
                    sviewFrameControl.GetViewControl().GetAnimationPlayerManager().SetLoop(true);
                }
                else if (isLoop == "False")
                {
                    sviewFrameControl.GetViewControl().GetAnimationPlayerManager().SetLoop(false);
                }
            }
            else if (type == "Speed")
            {
                // For "Speed", the third argument is reused as the speed text and passed on
                // unchanged. For example ("Speed", "2") forwards "2".
                OcxHelper.AnimationSpeed(mainForm.SViewFrameControl, isLoop);
            }
        }
    }
    /// <summary>
    /// Unlike Pause and Continue, Play receives the viewID.
    /// </summary>
    public void PlayAnimation(Int32 viewID)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().GetAnimationPlayerManager().Play(viewID);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// Returns false when detached. When attached, it returns the player's OpenFile result, and the
    /// view is refreshed whether the file opened or not.
    /// </summary>
    public Boolean OpenAnimation(Int32 viewID, String strAnimationFilePath)
    {
        if (null == sviewFrameControl) return false;
        bool bResult = sviewFrameControl.GetViewControl().GetAnimationPlayerManager().OpenFile(strAnimationFilePath);
        sviewFrameControl.GetViewControl().Refresh();
        return bResult;
    }

    /// <summary>
    /// StopPlayer ends playback on the view's player; the following Refresh redraws the scene.
    /// </summary>
    public void CloseAnimation(Int32 viewID)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().GetAnimationPlayerManager().StopPlayer();
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// The explode parameters arrive as a JSON string that is passed to OcxHelper unparsed.
    /// MultiClip below works the same way.
    /// </summary>
    public void Explosive(Int32 viewID, String explosiveParamJson)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.Explosive(ctrl, viewID, explosiveParamJson);
    }
    public void MultiClip(Int32 viewID, String paramJson)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.MultiClip(ctrl, viewID, paramJson);
    }

    public void Restore(Int32 viewID, String shapeIDs, Int32 type)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.Restore(viewID, shapeIDs, type, ctrl);
    }


    /// <summary>
    /// Selection and deselection by path are done on the frame, then the view is repainted so
    /// highlighting updates.
    /// </summary>
    public void SelectModels(Int32 viewID, String modelIDs)
    {
        if(null != sviewFrameControl)
        {
            sviewFrameControl.SetSelectedShapeBySvlPath(viewID, modelIDs);
             sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public void DeselectModels(Int32 viewID, String modelIDs)
    {
        if (null != sviewFrameControl)
        {
            sviewFrameControl.SetDeselectModelsShapeBySvlPath(viewID, modelIDs);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// The svlPath argument is not passed on; the frame restores its current selection.
    /// </summary>
    public void RestoreSelectedModle(String svlPath)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.RestoreSelectedModle();
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// Returns null when detached; otherwise returns the frame's result for the given path and
    /// image type.
    /// </summary>
    public String Snapshot(Int32 viewID,String savePath,Int32 imgType)
    {
        String ret = null;
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl) {
            ret = ctrl.Snapshot(viewID,savePath, imgType);
        }
        return ret;
    }

    /// <summary>
    /// The JSON is stored in three places: this field, the static SViewFrameParameter.Config, and
    /// the live control's parameters if one is attached.
    /// </summary>
    public void SetParameters(String configJson)
    {
        this.config  = configJson;
        // Written even when no control is attached, so the static value holds the latest
        // configuration regardless of attachment.
        SViewFrameParameter.Config = configJson;
        // Only an attached control gets the JSON applied immediately.
        if (this.sviewFrameControl != null)this.sviewFrameControl.SviewFrameParameter.OCXSetConfigByJSon(configJson);
    }
    /// <summary>
    /// Sets one named parameter through OcxHelper and repaints. SetViewParameters below takes a
    /// whole JSON set and does not repaint here.
    /// </summary>
    public void SetViewParameter(Int32 viewID, String name,String value)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            OcxHelper.SetViewParameter(ctrl, viewID, name, value);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public void SetPerspective(Int32 viewID,Int32 viewType)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.SetPerspective(viewID,viewType, ctrl);
    }

    public void SetViewParameters(Int32 viewID, String paramJson)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.SetViewParameters(ctrl, viewID, paramJson);
    }

    public String GetWalkThroughParameters(Int32 viewID)
    {
        String ret = null;
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ret = OcxHelper.GetWalkThroughParameters(ctrl,viewID);
        }
        return ret;
    }
    public void ShowPanel(String panelName, Boolean showPorperty)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            OcxHelper.ShowPanel(ctrl, panelName, showPorperty);
    }

    /// <summary>
    /// The layout JSON goes straight to the frame's parameter object, not through OcxHelper.
    /// </summary>
    public void SetLayoutByJson(String layoutJson)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
            ctrl.SviewFrameParameter.OCXSetLayoutByJSon(layoutJson);
    }  

    /// <summary>
    /// Guarded on mainForm but uses the cached control for both the call and the Refresh. Both
    /// fields are set together in SetMainFrame.
    /// </summary>
    public void CancelClip(Int32 viewID)
    {
        if (null != mainForm)
        {
            OcxHelper.CancelClip(viewID, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public void SelectShapes(Int32 viewID,String shapeIDs,Int32 type)
    {
        if (null != mainForm)
        {
            OcxHelper.SelectShapes(viewID, shapeIDs, type, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }
    public void CancelExplosive(Int32 viewID)
    {
        SViewFrame mainWindow = this.sviewFrameControl;
        if (null != mainWindow)
        {
            OcxHelper.CancelExplosive(viewID, mainWindow);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public String GetModelPathByName(string name)
    {
        string retstr = null;
        SViewFrame mainWindow = this.sviewFrameControl;
        if (null != mainWindow)
        {
            retstr = mainWindow.GetModelPathByName(name);
        }
        return retstr;
    }
    /// <summary>
    /// Deselects through the form's current control. No repaint follows here, unlike SelectModels
    /// and DeselectModels.
    /// </summary>
    public void DeselectShapes(Int32 viewID,String shapeIDs, Int32 type)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.DeselectShapes(viewID, shapeIDs, type, mainForm.SViewFrameControl);

        }
    }
    public void SetModelProperties(Int32 viewID,String modelPath, String propertiesStr)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            OcxHelper.SetModelProperties(viewID, modelPath, propertiesStr, ctrl);

        }
    }

    public void SetModelName(Int32 viewID,String modelID, String name)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            OcxHelper.ModelSetName(viewID, modelID, name, ctrl);
        }
    }
    public void RestoreModel(Int32 viewID,String modelPath)
    { 
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            OcxHelper.ModelRestore(viewID, modelPath,ctrl);

        }
    }

    /// <summary>
    /// Forwards the highlight flag for one shape without a repaint. IsHighlight below reads the
    /// state back and returns false when detached.
    /// </summary>
    public void Highlight(Int32 viewID,String shapeID, Boolean highlight)
    {
        if (null != mainForm)
        {
            OcxHelper.Highlight(viewID, shapeID, highlight, sviewFrameControl);
        }
    }
    
    public String GetModelName(Int32 viewID,String svlPath)
    {
        String ret = null;
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ret = ctrl.ModelGetName(viewID,svlPath);
        }
        return ret;
    }

    public Boolean IsHighlight(Int32 viewID,String svlPath)
    {
        if (null != mainForm)
        {
            return OcxHelper.IsHighlight(viewID, svlPath, sviewFrameControl);
        }
        return false;
    }

    /// <summary>
    /// Camera state is exchanged as a string. The getter returns null and the setter returns false
    /// when no form is attached.
    /// </summary>
    public String GetCameraStates(Int32 viewID,Int32 cameraID)
    {
        if (null != mainForm)
        {
            return OcxHelper.GetCameraStates(sviewFrameControl,viewID,cameraID);
        }
        return null;
    }

    public Boolean SetCameraStates(Int32 viewID,Int32 cameraID,String states)
    {
        if (null != mainForm)
        {
            return OcxHelper.SetCameraStates(sviewFrameControl,viewID,cameraID, states);
        }
        return false;
    }

    /// <summary>
    /// Returns false when detached; otherwise returns OcxHelper's result for the command JSON.
    /// </summary>
    public Boolean DoCommand(Int32 viewID,String commandJson)
    {
        
        if (null != mainForm)
        {
            return OcxHelper.DoCommand(viewID,commandJson, sviewFrameControl);
        }
        return false;
    }
    

    public void CloseMeasureCommand()
    {
        if (null != mainForm)
        {
            OcxHelper.CloseMeasureCommand(sviewFrameControl);
        }
    }
    public String GetSceneInfo()
    {
        String retStr = null;
        if (null != mainForm)
        {
            retStr = OcxHelper.GetSceneInfo(sviewFrameControl);
        }
        return retStr;
    }

    /// <summary>
    /// Writes the hover switch directly into the view control's parameters.
    /// </summary>
    public void SetMoseHover(Boolean isHover)
    {
        if (null != sviewFrameControl)
            sviewFrameControl.GetViewControl().GetParameters().AllowHover = isHover;
    }

    /// <summary>
    /// Single and float are the same type, so the casts do not change the coordinates. viewID is
    /// not passed to PickShape. Returns null when detached.
    /// </summary>
    public String PickShape(Int32 viewID, Single x, Single y,Int32 pickType)
    {
        if (null == sviewFrameControl) return null;
        return sviewFrameControl.GetViewControl().PickShape((float)x, (float)y,pickType);
    }
    public void SetModelVisible(Int32 viewID,String svlPath, Boolean visible)
    {
        if(null != mainForm)
        {
            OcxHelper.SetModelVisible(viewID, svlPath,visible, sviewFrameControl);
        }
    }
    public void RefreshWindow(Int32 viewID)
    {
        if (null != mainForm)
        {
            OcxHelper.RefreshWindow(viewID, sviewFrameControl);
        }
    }
    public void ClearMode()
    {
        if (null != mainForm)
        {
            OcxHelper.ClearMode(sviewFrameControl);
        }
    }
    public void SetModelProperty(Int32 viewID,String svlPath, String name, String value)
    {
        if (null != mainForm)
        {
            OcxHelper.SetModelProperty(viewID,svlPath, name, value, sviewFrameControl);
        }
    }
    public  void OpenClipPlane(Int32 clipPlaneType)
    {
        if (null != mainForm)
        {
            OcxHelper.OpenClipPlane(clipPlaneType, sviewFrameControl);
        }
    }

    public void OpenExplosiveView(Int32 explosiveType)
    {
        if (null != mainForm)
        {
            OcxHelper.OpenExplosiveView(explosiveType, sviewFrameControl);
        }
    }
    public void OpenCommandNote(Int32 commandNoteType)
    {
        if (null != mainForm)
        {
            OcxHelper.OpenNoteCommand(commandNoteType, sviewFrameControl);
        }
    }
    public void CloseNoteCommand()
    {
        if (null != mainForm)
        {
            OcxHelper.CloseNoteCommand(sviewFrameControl);
        }
    }


    public void RestoreColor(Int32 viewID,String svlPath,Int32 type)
    {
        if (null != mainForm)
        {
            OcxHelper.RestoreColor(viewID, svlPath,type, sviewFrameControl);
        }
    }
    #region 远程相关的
    /// <summary>
    /// Forwards the remote file to OcxHelper when attached.
    /// </summary>
    public Boolean OpenRemote(String remoteFile)
    {
        if (null != mainForm)
        {
            OcxHelper.OpenRemote(remoteFile, sviewFrameControl);
        }
        // Reached in both cases, so the caller always gets true.
        return true;
    }
    public Boolean AddRemoteModel(String remoteFile)
    {

        if (null != sviewFrameControl)
            sviewFrameControl.GetViewControl().Refresh();
        return true;
    }

    public Boolean RemoveRemoteModel(String remoteFile)
    {
        if (null != sviewFrameControl)
            sviewFrameControl.GetViewControl().Refresh();
        return true;
    }
    /// <summary>
    /// Clears remote models on the view control and then repaints.
    /// </summary>
    public void ClearRemoteModel()
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().ClearRemoteModel();
            sviewFrameControl.GetViewControl().Refresh();
        }
    }
    #endregion
    public void CancelWalkThrough(Int32 viewID)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.CancelWalkThrough(viewID,mainForm.SViewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }
    public void SetFoucusModelScaleFactor(Single defaultFactor)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            ctrl.GetViewControl().SetFoucusModelScaleFactor(defaultFactor);
        }
    }
    /// <summary>
    /// Returns false before any call when detached. Otherwise the actions run, the view is
    /// repainted, and the result of DoActions is returned.
    /// </summary>
    public Boolean DoActions(Int32 viewID,String actions)
    {
        if (null == mainForm) return false;
        bool ret = OcxHelper.DoActions(viewID,actions, mainForm.SViewFrameControl);
        sviewFrameControl.GetViewControl().Refresh();
        return ret;
    }

    /// <summary>
    /// The address goes to OcxHelper without the frame, but the call is still made only after a
    /// form is attached. Returns false otherwise.
    /// </summary>
    public Boolean SetServerAddress(String address)
    {
        bool ret = false;
        if (null != mainForm)
        {
            ret = OcxHelper.SetServerAddress(address);
        }
        return ret;
    }
    public Boolean SetWalkThroughParameters(Int32 viewID, String walkthroughParameter)
    {
        bool ret = false;
        if (null != mainForm)
        {
            ret = OcxHelper.SetWalkThroughParameters(viewID, walkthroughParameter, mainForm.SViewFrameControl);
        }
        return ret;
    }

    public void FocusScene()
    {
        if (null != mainForm)
            OcxHelper.FocusScene(mainForm.SViewFrameControl);
    }
    public String GetLoadedRemoteList()
    {
        String retStr = null;
        if (null != mainForm)
        {
            retStr = OcxHelper.GetLoadedRemoteList(mainForm.SViewFrameControl);
        }
        return retStr;
    }

    /// <summary>
    /// Guarded on the cached control, while OcxHelper receives the form's current control.
    /// CloseMoveModel and ResetMoveModel below guard on mainForm instead.
    /// </summary>
    public void OpenMoveModel(Int32 operateType, Int32 axis)
    {
        if(null != sviewFrameControl)
        {
        OcxHelper.OpenMoveModelOperate(mainForm.SViewFrameControl, operateType,  axis);
        }
    }
    public void CloseMoveModel()
    {
        if (null != mainForm)
            OcxHelper.CloseMoveModelOperate(mainForm.SViewFrameControl);
    }
    public void ResetMoveModel()
    {
        if (null != mainForm)
            OcxHelper.ResetMoveModel(mainForm.SViewFrameControl);
    }

    public void SetModelPlaceMatrix(Int32 viewID, String modelID, String matrixJson)
    {
    }
    public void DoTextNoteCommand()
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.OpenTextNoteCommand(mainForm.SViewFrameControl);
        }
    }
    public void CloseTextNoteCommand()
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.CloseTextNoteCommand(mainForm.SViewFrameControl);
        }
    }
    /// <summary>
    /// Note export and import both pass the form's current control and return null when detached.
    /// </summary>
    public String ToNoteJson(String noteIDs)
    {
        if (null != mainForm)
            return OcxHelper.ToNoteJson(mainForm.SViewFrameControl, noteIDs);
        return null;
    }

    public String FromNoteJson(String jsonStr)
    {
        if (null != mainForm)
            return OcxHelper.FromNoteJson(mainForm.SViewFrameControl, jsonStr);
        return null;
    }

    public void SetBackgroundColor(Int32 viewID, String topColor, String bottomColor)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.SetBackgroundColor(viewID, topColor, bottomColor, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public void SetAlpha(Int32 viewID, String shapeID, Single alpha)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.SetAlpha(viewID, shapeID, alpha, sviewFrameControl);
        }
    }

    public String GetModelProperty(Int32 viewID, String modelID, String name)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.GetModelProperty(viewID, modelID, name, sviewFrameControl);
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when detached, else the value from OcxHelper.CreateModelView.
    /// </summary>
    public Int32 CreateModelView(Int32 viewID, Int32 type)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.CreateModelView(viewID, type, sviewFrameControl);
        }
        return 0;
    }

    public String ToModelViewJson(Int32 viewID, String modelViewID)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.ToModelViewJson(viewID, modelViewID, sviewFrameControl);
        }
        return null;
    }
    public Boolean ShowToolbar(String toolbarName,Boolean visible)
    {
        SViewFrame ctrl = this.sviewFrameControl;
        if (null != ctrl)
        {
            return OcxHelper.ShowToolbar(toolbarName, visible, ctrl);
        }
        return false;
    }

    public String FromModelViewJson(Int32 viewID, String jsonStr)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.FromModelViewJson(viewID, jsonStr,sviewFrameControl);
        }
        return null;
    }

    public void ShowModelView(Int32 viewID, Int32 modelViewID,Boolean bAnimationPlay)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.ShowModelView(viewID, modelViewID, bAnimationPlay, sviewFrameControl);
            
        }
    }

    public String BomToJson(Int32 viewID)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.BomToJson( viewID, sviewFrameControl);
        }
        return null;
    }

    public String CreateHotSpot(Int32 viewID, String locationX, String locationY, String name)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.CreateHotSpot(viewID, locationX, locationY, name, sviewFrameControl);
        }
        return null;
    }

    public void SetHotSpotImage(Int32 viewID, String hotSpotId, String imagePath)
    {
        if (null != sviewFrameControl)
        {
            OcxHelper.SetHotSpotImage(viewID, hotSpotId, imagePath, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public String ToHotSpotJson(Int32 viewID, String hotSpotId)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.ToHotSpotJson(viewID, hotSpotId, sviewFrameControl);
        }
        return null;
    }
    public String FromHotSpotJson(Int32 viewID, String jsonStr)
    {
        if (null != sviewFrameControl)
        {
            return OcxHelper.FromHotSpotJson(viewID, jsonStr, sviewFrameControl);
        }
        return null;
    }

    /// <summary>
    /// The remove methods refresh after the call whatever its outcome, and return OcxHelper's
    /// result. Each returns false when detached.
    /// </summary>
    public Boolean RemoveHotSpot(Int32 viewID, String hotSpotId)
    {
        if (null != sviewFrameControl)
        {
            bool ret = OcxHelper.RemoveHotSpot(viewID, hotSpotId, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
            return ret;
        }
        return false;
    }

    public Boolean RemoveMeasure(Int32 viewID, String measureShapeID)
    {
        if (null != sviewFrameControl)
        {
            bool ret = OcxHelper.RemoveMeasure(viewID, measureShapeID, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
            return ret;
        }
        return false;
    }

    public Boolean RemoveModelView(Int32 viewID, Int32 modelViewID)
    {
        if (null != sviewFrameControl)
        {
            bool ret = OcxHelper.RemoveModelView(viewID, modelViewID, sviewFrameControl);
            sviewFrameControl.GetViewControl().Refresh();
            return ret;
        }
        return false;
    }

    /// <summary>
    /// Unlike the remove methods above, removing a property does not repaint the view.
    /// </summary>
    public Boolean RemoveModelProperty(Int32 viewID, String modelPath, String propertyName)
    {
        if (null != sviewFrameControl)
        {
            bool ret = OcxHelper.ModelRemoveProperty(viewID, modelPath, propertyName, sviewFrameControl);
            return ret;
        }
        return false;
    }

    public String ThreeGestureNoteToJson(String noteIDs)
    {
        if (null != mainForm)
            return OcxHelper.ThreeGestureNoteToJson(mainForm.SViewFrameControl, noteIDs);
        return null;
    }

    public String ThreeGestureNoteFromJson(String jsonStr)
    {
        if (null != mainForm)
            return OcxHelper.ThreeGestureNoteFromJson(mainForm.SViewFrameControl, jsonStr);
        return null;
    }

    public String GetModelViews(Int32 viewID)
    {
        if (null != mainForm)
            return OcxHelper.GetModelViews(mainForm.SViewFrameControl,viewID);
        return null;
    }

    /// <summary>
    /// Both model-view getters return 0 when detached.
    /// </summary>
    public Int32 GetCurrentModelView(Int32 viewID)
    {
        if (null != mainForm)
            return OcxHelper.GetCurrentModelView(mainForm.SViewFrameControl, viewID);
        return 0;
    }

    public Int32 GetDefaultModelView(Int32 viewID)
    {
        if (null != mainForm)
            return OcxHelper.GetDefaultModelView(mainForm.SViewFrameControl, viewID);
        return 0;
    }

    public void SetDefaultModelView(Int32 viewID, Int32 modelViewID)
    {
        if (null != mainForm)
        {
            OcxHelper.SetDefaultModelView(mainForm.SViewFrameControl,viewID, modelViewID);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public String GetModelViewPMIs(Int32 viewID, Int32 modelViewID)
    {
        if (null != mainForm)
            return OcxHelper.ModelViewGetPMIs(mainForm.SViewFrameControl,viewID, modelViewID);
        return null;
    }

    public String GetModelViewNotes(Int32 viewID, Int32 modelViewID)
    {
        if (null != mainForm)
            return OcxHelper.ModelViewGetNotes(mainForm.SViewFrameControl,viewID, modelViewID);
        return null;
    }

    public String GetModelViewModels(Int32 viewID, Int32 modelViewID)
    {
        if (null != mainForm)
            return OcxHelper.ModelViewGetModels(mainForm.SViewFrameControl,viewID, modelViewID);
        return null;
    }

    public String GetModelViewClips(Int32 viewID, Int32 modelViewID)
    {
        if (null != mainForm)
            return OcxHelper.ModelViewGetClips(mainForm.SViewFrameControl,viewID, modelViewID);
        return null;
    }

    public String GetModelAllPMIs(Int32 viewID, String modelPath)
    {
        if (null != mainForm)
            return OcxHelper.ModelGetAllPMIs(mainForm.SViewFrameControl,viewID, modelPath);
        return null;
    }

    public String GetModelAllNotes(Int32 viewID, String modelPath)
    {
        if (null != mainForm)
            return OcxHelper.ModelGetAllNotes(mainForm.SViewFrameControl,viewID, modelPath);
        return null;
    }

    public void RemoveNote(Int32 viewID,String noteIDs)
    {
        if (null != mainForm)
            OcxHelper.RemoveNote(mainForm.SViewFrameControl,viewID, noteIDs);
    }

    public void RewindAnimation(Int32 viewID)
    {
        if (null != mainForm)
            OcxHelper.RewindAnimation(mainForm.SViewFrameControl,viewID);
    }
    
    /// <summary>
    /// Returns false when detached, so it reads as "not playing". ExistAnimation below likewise
    /// reads as "no animation".
    /// </summary>
    public Boolean AnimationIsPlaying(Int32 viewID)
    {
        if (null != mainForm)
            return OcxHelper.AnimationIsPlaying(mainForm.SViewFrameControl, viewID);
        return false;
    }

    public Boolean ExistAnimation(Int32 viewID)
    {
        if (null != mainForm)
            return OcxHelper.ExistAnimation(mainForm.SViewFrameControl, viewID);
        return false;
    }

    public Boolean GetVisible(Int32 viewID, String shapeID, int shapeType)
    {
        if (null != mainForm)
            return OcxHelper.GetVisible(mainForm.SViewFrameControl, viewID, shapeID, shapeType);
        return false;
    }
    public void SetVisible(Int32 viewID,String shapeID, int shapeType, Boolean visible)
    {
        if (null != mainForm)
        {
            OcxHelper.SetVisible(mainForm.SViewFrameControl, viewID,shapeID, shapeType, visible);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    public String GetColor(Int32 viewID, String shapeID, int shapeType)
    {
        if (null != mainForm)
            return OcxHelper.GetColor(mainForm.SViewFrameControl, viewID, shapeID, shapeType);
        return null;
    }

    public void SetColor(Int32 viewID, String shapeIDs, int shapeType, String color)
    {
        if (null != mainForm)
        {
            OcxHelper.SetColor(mainForm.SViewFrameControl,viewID, shapeIDs, shapeType, color);
            sviewFrameControl.GetViewControl().Refresh();
        }
    }

    /// <summary>
    /// Returns 0 when detached, which the caller cannot tell apart from a real alpha of 0.
    /// </summary>
    public Single GetAlpha(Int32 viewID, String shapeIDs)
    {
        if (null != mainForm)
            return OcxHelper.GetAlpha(mainForm.SViewFrameControl,viewID, shapeIDs);
        return 0;
    }

    /// <summary>
    /// Inserts the file under the given parent path at position pos through OcxHelper. Returns null
    /// when detached.
    /// </summary>
    public String InsertBomTo(Int32 viewID, String parentPath, Int32 pos, String filePath)
    {
        if (null != mainForm)
            return OcxHelper.InsertBomTo(mainForm.SViewFrameControl,viewID, parentPath, pos,filePath);
        return null;
    }

    public void RemoveBom(Int32 viewID, String shapeIDs)
    {
        if (null != mainForm)
            OcxHelper.RemoveBom(mainForm.SViewFrameControl,viewID, shapeIDs);
    }
    /// <summary>
    /// Returns whatever OcxHelper reports for the attached control, or null when detached.
    /// </summary>
    public String GetParameters()
    {
        if (null != mainForm)
            return OcxHelper.GetParameters(mainForm.SViewFrameControl);
        return null;
    }

    public void SetModelWorldPosition(Int32 viewID,String modelID, String pos)
    {
        if (null != mainForm)
            OcxHelper.ModelSetWorldPosition(mainForm.SViewFrameControl, viewID, modelID, pos);
    }

    public String GetModelWorldPosition(Int32 viewID,String modelID)
    {
        if (null != mainForm)
            return OcxHelper.ModelGetWorldPosition(mainForm.SViewFrameControl,viewID, modelID);
        return null;
    }


    public String GetModelPlaceMatrix(Int32 viewID, String modelID)
    {
        if (null != mainForm)
        {
            return "";
        }
        return null;
    }

    public void SetWheelDirection(Int32 viewID, Int32 direction)
    {
        if (null != mainForm)
            OcxHelper.SetWheelDirection(mainForm.SViewFrameControl, viewID, direction);
    }
    public void FocusModel(Int32 viewID, String svlPath)
    {
        if (null != mainForm)
            OcxHelper.FocusModel(mainForm.SViewFrameControl, viewID, svlPath);
    }

    public String GetVersion()
    {
        if (null != mainForm)
            return OcxHelper.GetVersion(mainForm.SViewFrameControl);
        return null;
    }

    public String ToMeasureJson(Int32 viewID, String measureIDs)
    {
        if (null != mainForm)
            return OcxHelper.ToMeasureJson(mainForm.SViewFrameControl,viewID, measureIDs);
        return null;
    }

    public String FromMeasureJson(Int32 viewID, String jsonStr)
    {
        if (null != mainForm)
            return OcxHelper.FromMeasureJson(mainForm.SViewFrameControl, viewID, jsonStr);
        return null;
    }

    public void SetUpDirection(Int32 viewID,Int32 axis)
    {
        if (null != mainForm)
            OcxHelper.SetUpDirection(mainForm.SViewFrameControl,viewID, axis);
    }

    public void MaterialSetShiness(Int32 viewID, Int32 shiness)
    {
        if (null != mainForm)
            OcxHelper.MaterialSetShiness(mainForm.SViewFrameControl,viewID, shiness);
    }

    public void Clip(Int32 viewID,String paramJson)
    {
        if (null != mainForm)
            OcxHelper.Clip(mainForm.SViewFrameControl, viewID, paramJson);
    }

    #endregion

    #region event
    /// <summary>
    /// Called from SetMainFrame. It builds one delegate per handler and attaches it either to the
    /// view control's events or to OcxHelper's static delegates.
    /// </summary>
    private void AddEvents()
    {
        SViewFrame ctrl = this.sviewFrameControl;
        // Registers nothing if the control or its view control is missing. A later SetMainFrame
        // call with a usable control will register then, because fileLoadBeginEvent is still null.
        if (null != ctrl && ctrl.GetViewControl() != null && fileLoadBeginEvent == null)//防止重复注册
        {
            // file loading event
            fileLoadBeginEvent = new SViewBase_FileLoadBegin(SViewControl_FileLoadBeginEvent);
            fileLoadingEvent = new SViewBase_FileLoading(SViewControl_FileLoadingEvent);
            fileLoadEndEvent = new SViewBase_FileLoadEnd(SViewControl_FileLoadEndEvent);

            RightMouseDownEvent = new SViewBase_RightMouseDown(SViewControl_RightMouseDownEvent);

            restoreViewEvent = new SViewBase_RestoreView(SViewControl_RestoreViewEvent);

            MouseHoverEvent = new SViewBase_MouseHover(SViewControl_MouseHoverEvent);
            leftMouseDownEvent = new SViewBase_LeftMouseDown(SViewControl_LeftMouseDownEvent);
            fullScreenEvent = new SViewBase_FullScreen(SViewControl_FullScreenEvent);

            modelMoveEndEvent = new OcxHelper.ModelMoveEndHandler(SViewControl_ModelMoveEndEvent);
            operationChangedEndEvent = new OcxHelper.OperationChangedEndHandler(SViewControl_OperationChangedEndEvent);
            onModelSelectedEndEvent = new OcxHelper.OnModelSelectedEndHandler(SViewControl_OnModelSelectedEndEvent);
            onOpenFinishedEndEvent = new OcxHelper.OnOpenFinishedEndHandler(SViewControl_OnOpenFinished);
            onActionBeforeEndEvent = new OcxHelper.OnActionBeforeHandler(SViewControl_OnActionBefore);
            onActionAfterEndEvent = new OcxHelper.OnActionAfterHandler(SViewControl_OnActionAfter);
            onCommandBeforeEndEvent = new OcxHelper.OnCommandBeforeHandler(SViewControl_OnCommandBefore);
            onCommandAfterEndEvent = new OcxHelper.OnCommandAfterHandler(SViewControl_OnCommandAfter);

            // Each call fetches the view control again; the delegates are attached to the instance
            // current at this moment.
            sviewFrameControl.GetViewControl().FileLoadBeginEvent += fileLoadBeginEvent;
            sviewFrameControl.GetViewControl().FileLoadingEvent += fileLoadingEvent;
            sviewFrameControl.GetViewControl().FileLoadEndEvent += fileLoadEndEvent;
            sviewFrameControl.GetViewControl().RightMouseDownEvent += RightMouseDownEvent;
            sviewFrameControl.GetViewControl().RestoreViewEvent += restoreViewEvent;
            // Hover events come from the view control's mouse-hover object, not from the view
            // control itself.
            sviewFrameControl.GetViewControl().GetMouseHover().MouseHoverEvent += MouseHoverEvent;

            sviewFrameControl.GetViewControl().LeftMouseDownEvent += leftMouseDownEvent;
            sviewFrameControl.GetViewControl().FullScreenEvent += fullScreenEvent;

            // These are static, so they reach this wrapper whichever control raises them, until
            // Dispose removes them.
            OcxHelper.ModelMoveEndDelegate += modelMoveEndEvent;
            OcxHelper.OperationChangedEndDelegate += operationChangedEndEvent;
            OcxHelper.OnModelSelectedEndDelegate += onModelSelectedEndEvent;
            OcxHelper.OnOpenFinishedEndDelegate += onOpenFinishedEndEvent;
            OcxHelper.OnActionBeforeDelegate += onActionBeforeEndEvent;
            OcxHelper.OnActionAfterDelegate += onActionAfterEndEvent;
            OcxHelper.OnCommandBeforeDelegate += onCommandBeforeEndEvent;
            OcxHelper.OnCommandAfterDelegate += onCommandAfterEndEvent;
            
        }
    }
    #endregion
    /// <summary>
    /// With disposing false nothing is done. With true, the controls are closed and the static
    /// OcxHelper handlers are detached.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // ReleaseResources runs before the handlers are removed, so events raised while the
            // controls close can still arrive here.
            this.ReleaseResources();
            // Removing a delegate that was never added, or a null field when AddEvents registered
            // nothing, leaves the delegate unchanged. This makes Dispose harmless before
            // SetMainFrame.
            OcxHelper.ModelMoveEndDelegate -= modelMoveEndEvent;
            OcxHelper.OperationChangedEndDelegate -= operationChangedEndEvent;
            OcxHelper.OnModelSelectedEndDelegate -= onModelSelectedEndEvent;
            OcxHelper.OnOpenFinishedEndDelegate -= onOpenFinishedEndEvent;
            OcxHelper.OnActionBeforeDelegate -= onActionBeforeEndEvent;
            OcxHelper.OnActionAfterDelegate -= onActionAfterEndEvent;
            OcxHelper.OnCommandBeforeDelegate -= onCommandBeforeEndEvent;
            OcxHelper.OnCommandAfterDelegate -= onCommandAfterEndEvent;
        }
    }
    /// <summary>
    /// Standard dispose entry point: release everything, then tell the runtime no finalization is
    /// needed.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        // Prevents the runtime from running a finalizer for this object after it has been
        // disposed.
        System.GC.SuppressFinalize(this);
    }
};
