using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AnimationDesignerCLI;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Managed façade over the native view. Holds the native view for its whole life; every other
    /// wrapper that needs the scene reaches it through GetView().
    /// </summary>
    public class Viewer : IDisposable
    {
        private unsafe SVIEW.View* m_view;
        // wrapper of the scene's top model, made again when the native top model changes
        private SModel m_topModel;
        private CLICallbackManager m_callbackManager;
        private CLIFileCacheTempManager m_fileCacheTempManager;
        // the animation document the view plays, as handed over by SetSAManager
        private CCLISimulationAnimationManager m_SAManager;
        // native callbacks, kept here for as long as the view may call them
        private CLIReadEndCB m_readEndCB;
        private CLIGUICB m_guiCB;
        private CLIRefreshCB m_refreshCB;
        private CLIModelSelectedCB m_modelSelectedCB;

        /// <summary>
        /// Handler of the end of a file read; state is M3D.View.READ_OK when the read went through.
        /// </summary>
        public delegate void OpenFileFinishEventHandler(int state);

        /// <summary>
        /// Raised by the view when a file read ends, on the thread that read it.
        /// </summary>
        public event OpenFileFinishEventHandler OpenFileFinishEvent;

        /// <summary>
        /// Creates the native view with an empty scene, its load callbacks hooked up.
        /// </summary>
        public unsafe Viewer()
        {
            this.m_view = M3D.View.View_Create();
            this.m_topModel = null;
            this.m_callbackManager = new CLICallbackManager(this.m_view);
            this.m_callbackManager.Init();
            this.m_fileCacheTempManager = new CLIFileCacheTempManager(this.m_view);
            this.m_readEndCB = new CLIReadEndCB(this.ReadEnd);
            M3D.View.View_SetReadEndCallback(this.m_view, Marshal.GetFunctionPointerForDelegate(this.m_readEndCB), null);
        }

        private unsafe void ReadEnd(int state, void* userData)
        {
            OpenFileFinishEventHandler openFileFinishEvent = this.OpenFileFinishEvent;
            if (openFileFinishEvent != null)
            {
                openFileFinishEvent(state);
            }
        }

        /// <summary>
        /// Frees the native view with its scene. Every member does nothing, or returns its
        /// default, afterwards.
        /// </summary>
        public unsafe void Dispose()
        {
            if (this.m_view != null)
            {
                this.m_callbackManager.Dispose();
                this.m_fileCacheTempManager.Dispose();
                M3D.View.View_Destroy(this.m_view);
                this.m_view = null;
                this.m_topModel = null;
            }
        }

        public unsafe SVIEW.View* GetView()
        {
            return this.m_view;
        }

        /// <summary>
        /// The native view as a boxed IntPtr, for callers that cannot use unsafe pointers.
        /// </summary>
        public unsafe System.ValueType GetViewPtr()
        {
            return (System.IntPtr)this.m_view;
        }

        public CLICallbackManager GetCallbackManager()
        {
            return this.m_callbackManager;
        }

        public CLIFileCacheTempManager GetFileCacheTempManager()
        {
            return this.m_fileCacheTempManager;
        }

        /// <summary>
        /// Null while the scene has no top model. The same wrapper is returned until the native top
        /// model changes; a new one holds the wrappers of the native sub-models (the read file's
        /// parts).
        /// </summary>
        public unsafe SModel GetTopModel()
        {
            M3D.Model* topModel = null;
            if (this.m_view != null)
            {
                topModel = M3D.View.View_GetTopModel(this.m_view);
            }
            if (topModel == null)
            {
                this.m_topModel = null;
            }
            else if (this.m_topModel == null || this.m_topModel.GetModel() != topModel)
            {
                this.m_topModel = new SModel(topModel);
                CLIModelManager.AddChildren(this.m_topModel);
            }
            return this.m_topModel;
        }

        public unsafe void SetTopModel(SModel topModel)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetTopModel(this.m_view, topModel != null ? topModel.GetModel() : null);
            }
        }

        /// <summary>
        /// Wraps the top model afresh, so the model tree is built again from the native scene.
        /// </summary>
        public void SetupSModel()
        {
            this.m_topModel = null;
            this.GetTopModel();
        }

        public unsafe void SetMouseSensitivity(float fSpeed)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetMouseSensitivity(this.m_view, fSpeed);
            }
        }

        #region renderer
        public unsafe void RendererInit()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RendererInit(this.m_view);
            }
        }

        /// <summary>
        /// The size of the view in pixels; screen points are given in it.
        /// </summary>
        public unsafe void RendererResize(int width, int height)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RendererResize(this.m_view, width, height);
            }
        }

        public unsafe void Render(int stereoType)
        {
            if (this.m_view != null)
            {
                M3D.View.View_Render(this.m_view, stereoType);
            }
        }

        /// <summary>
        /// Frames drawn in the last second.
        /// </summary>
        public unsafe float GetFPS()
        {
            float fps = 0f;
            if (this.m_view != null)
            {
                fps = M3D.View.View_GetFPS(this.m_view);
            }
            return fps;
        }

        public unsafe void Refresh()
        {
            if (this.m_view != null)
            {
                M3D.View.View_Refresh(this.m_view);
            }
        }

        public unsafe void RebindUIRenderFBO()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RebindUIRenderFBO(this.m_view);
            }
        }

        public unsafe void IsUseStereoMode(int iMode)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetStereoMode(this.m_view, iMode);
            }
        }

        public unsafe void SetPupillaryDistanceFactor(float factor)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetPupillaryDistanceFactor(this.m_view, factor);
            }
        }

        public unsafe void SetGlobalEffect(string effect)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetGlobalEffect(this.m_view, effect);
            }
        }

        public unsafe void updateScreenBox()
        {
            if (this.m_view != null)
            {
                M3D.View.View_UpdateScreenBox(this.m_view);
            }
        }

        /// <summary>
        /// Runs a GUI command; the view reports it back through the GUI callback.
        /// </summary>
        public unsafe void ExecuteGUICmd(string cmd)
        {
            if (this.m_view != null)
            {
                M3D.View.View_ExecuteGUICmd(this.m_view, cmd);
            }
        }

        public unsafe void SetGuiCB(CLIGUICB guiCB)
        {
            this.m_guiCB = guiCB;
            if (this.m_view != null)
            {
                M3D.View.View_SetGuiCallback(this.m_view, guiCB != null ? Marshal.GetFunctionPointerForDelegate(guiCB) : IntPtr.Zero);
            }
        }

        /// <summary>
        /// The view calls refreshCB when it needs redrawing. The callback goes to the given viewer's
        /// view.
        /// </summary>
        public unsafe void SetRefreshCB(Viewer viewer, CLIRefreshCB refreshCB)
        {
            if (viewer != null && viewer.m_view != null)
            {
                viewer.m_refreshCB = refreshCB;
                M3D.View.View_SetRefreshCallback(viewer.m_view, refreshCB != null ? Marshal.GetFunctionPointerForDelegate(refreshCB) : IntPtr.Zero);
            }
        }

        /// <summary>
        /// The view calls modelSelectedCB with selected false for each model it drops from its
        /// selection when the model leaves the scene.
        /// </summary>
        public unsafe void SetModelSelectedCB(CLIModelSelectedCB modelSelectedCB)
        {
            this.m_modelSelectedCB = modelSelectedCB;
            if (this.m_view != null)
            {
                M3D.View.View_SetModelSelectedCallback(this.m_view, modelSelectedCB != null ? Marshal.GetFunctionPointerForDelegate(modelSelectedCB) : IntPtr.Zero);
            }
        }
        #endregion

        #region background
        public unsafe void SetBackgroundColor(SyriNex.Color topColor, SyriNex.Color bottomColor)
        {
            if (this.m_view != null && topColor != null && bottomColor != null)
            {
                M3D.View.View_SetBackgroundColor(this.m_view, topColor.Address(), bottomColor.Address());
            }
        }

        public unsafe SyriNex.Color GetTopBackgroundColor()
        {
            SyriNex.Color color = null;
            if (this.m_view != null)
            {
                M3D.Color nativeColor = M3D.View.View_GetTopBackgroundColor(this.m_view);
                color = new SyriNex.Color(nativeColor.m_r, nativeColor.m_g, nativeColor.m_b, nativeColor.m_a);
            }
            return color;
        }

        public unsafe SyriNex.Color GetBottomBackgroundColor()
        {
            SyriNex.Color color = null;
            if (this.m_view != null)
            {
                M3D.Color nativeColor = M3D.View.View_GetBottomBackgroundColor(this.m_view);
                color = new SyriNex.Color(nativeColor.m_r, nativeColor.m_g, nativeColor.m_b, nativeColor.m_a);
            }
            return color;
        }

        public unsafe void SetBackgroundImage(string path, int mappingStyle)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundImage(this.m_view, path, mappingStyle);
            }
        }

        public unsafe string GetBackgroundImage()
        {
            string path = null;
            if (this.m_view != null)
            {
                path = M3D.View.View_GetBackgroundImage(this.m_view);
            }
            return path;
        }

        public unsafe void SetBackgroundWaterMark(string path, int mappingStyle)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundWaterMark(this.m_view, path, mappingStyle);
            }
        }

        public unsafe void SetSkybox(string path)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetSkybox(this.m_view, path);
            }
        }

        public unsafe void SetBackgroundUseColor(bool useColor)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundUse(this.m_view, M3D.View.BACKGROUND_COLOR, useColor);
            }
        }

        public unsafe bool GetBackgroundUseColor()
        {
            return this.m_view != null && M3D.View.View_GetBackgroundUse(this.m_view, M3D.View.BACKGROUND_COLOR);
        }

        public unsafe void SetBackgroundUseImage(bool useImage)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundUse(this.m_view, M3D.View.BACKGROUND_IMAGE, useImage);
            }
        }

        public unsafe bool GetBackgroundUseImage()
        {
            return this.m_view != null && M3D.View.View_GetBackgroundUse(this.m_view, M3D.View.BACKGROUND_IMAGE);
        }

        public unsafe void SetBackgroundUseSkybox(bool useSkybox)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundUse(this.m_view, M3D.View.BACKGROUND_SKYBOX, useSkybox);
            }
        }

        public unsafe bool GetBackgroundUseSkybox()
        {
            return this.m_view != null && M3D.View.View_GetBackgroundUse(this.m_view, M3D.View.BACKGROUND_SKYBOX);
        }

        public unsafe void SetBackgroundUseWaterMark(bool useWaterMark)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetBackgroundUse(this.m_view, M3D.View.BACKGROUND_WATERMARK, useWaterMark);
            }
        }

        public unsafe bool GetBackgroundUseWaterMark()
        {
            return this.m_view != null && M3D.View.View_GetBackgroundUse(this.m_view, M3D.View.BACKGROUND_WATERMARK);
        }
        #endregion

        #region file
        /// <summary>
        /// Opens a model file as the scene. The end of the read is reported through
        /// OpenFileFinishEvent, a missing file included.
        /// </summary>
        public unsafe void OpenFile(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_Open(this.m_view, filePath);
            }
        }

        /// <summary>
        /// Opens model data held in memory (an STL file or an SVLX package) as the scene.
        /// </summary>
        public unsafe void OpenFile(sbyte* buffer, int length)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OpenBuffer(this.m_view, buffer, length);
            }
        }

        /// <summary>
        /// Opens several files as one scene, each a sub-model of the top model.
        /// </summary>
        public unsafe void OpenFiles(string[] filePaths)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OpenFiles(this.m_view, filePaths);
            }
        }

        public unsafe void CancelOpenFile()
        {
            if (this.m_view != null)
            {
                M3D.View.View_CancelOpen(this.m_view);
            }
        }

        public unsafe void CloseFile()
        {
            if (this.m_view != null)
            {
                M3D.View.View_Close(this.m_view);
            }
            this.m_topModel = null;
        }

        /// <summary>
        /// Throws when state is not that of a read that went through; the message tells what went
        /// wrong.
        /// </summary>
        public unsafe void CheckReadState(int state)
        {
            if (state != M3D.View.READ_OK)
            {
                string error = this.m_view != null ? M3D.View.View_GetReadError(this.m_view) : "";
                throw new Exception(string.IsNullOrEmpty(error) ? "The file could not be read (state " + state + ")." : error);
            }
        }

        public unsafe string GetCurFilePath()
        {
            string path = null;
            if (this.m_view != null)
            {
                path = M3D.View.View_GetFilePath(this.m_view);
            }
            return path;
        }

        /// <summary>
        /// How far the current read has got, 0 to 100.
        /// </summary>
        public unsafe float GetReadPercent()
        {
            float percent = 0f;
            if (this.m_view != null)
            {
                percent = M3D.View.View_GetReadPercent(this.m_view);
            }
            return percent;
        }

        /// <summary>
        /// The id of the open document; 0 while none is open.
        /// </summary>
        public unsafe ulong GetUUID()
        {
            ulong uuid = 0;
            if (this.m_view != null)
            {
                uuid = M3D.View.View_GetUUID(this.m_view);
            }
            return uuid;
        }

        /// <summary>
        /// The open package's item called fileName, looked up by its extension.
        /// </summary>
        public byte[] GetSVLXFileItem(string fileName)
        {
            return this.GetSVLXFileItem(fileName, true);
        }

        /// <summary>
        /// The open package's item called fileName (or the first ending with fileName when
        /// bByExt); null when there is none.
        /// </summary>
        public unsafe byte[] GetSVLXFileItem(string fileName, bool bByExt)
        {
            byte[] data = null;
            if (this.m_view != null)
            {
                data = M3D.View.View_GetFileItem(this.m_view, fileName, bByExt);
            }
            return data;
        }

        /// <summary>
        /// Writes the item ending with fileName to dstFileName; 0 when written, -1 when not.
        /// </summary>
        public unsafe int GetSVLXFileItemToFile(string fileName, string dstFileName)
        {
            int result = -1;
            if (this.m_view != null)
            {
                result = M3D.View.View_GetFileItemToFile(this.m_view, fileName, dstFileName);
            }
            return result;
        }

        /// <summary>
        /// The user data the open package holds under key; empty when none.
        /// </summary>
        public unsafe string GetUserData(string key)
        {
            string data = "";
            if (this.m_view != null)
            {
                data = M3D.View.View_GetUserData(this.m_view, key);
            }
            return data;
        }

        /// <summary>
        /// Writes the scene as an SVLX package, keeping the items of the package at srcPath; 0
        /// when written, -1 when not.
        /// </summary>
        public unsafe int SaveAllToSVLX(string srcPath, string destPath)
        {
            int result = -1;
            if (this.m_view != null)
            {
                result = M3D.View.View_SaveToSVLX(this.m_view, srcPath, destPath);
            }
            return result;
        }

        /// <summary>
        /// Writes the scene's triangles as STL; 0 when written, -1 when not.
        /// </summary>
        public unsafe int SaveAllToSTL(string srcPath, string destPath)
        {
            int result = -1;
            if (this.m_view != null)
            {
                result = M3D.View.View_SaveToSTL(this.m_view, srcPath, destPath);
            }
            return result;
        }

        /// <summary>
        /// Packs the file at srcPath into an SVLX package; 0 when written, -1 when not.
        /// </summary>
        public unsafe int SaveSVLToSVLX(string srcPath, string destPath)
        {
            int result = -1;
            if (this.m_view != null)
            {
                result = M3D.View.View_SaveSVLToSVLX(this.m_view, srcPath, destPath);
            }
            return result;
        }

        /// <summary>
        /// Writes the scene's assembly list and mesh into an unpacked package folder under
        /// destFileName.
        /// </summary>
        public unsafe void SaveToByIncrease(string unZipPath, string srcPath, string destFileName)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SaveIncrement(this.m_view, unZipPath, srcPath, destFileName);
            }
        }
        #endregion

        #region asynchronous reading
        public unsafe bool CreateNewReader()
        {
            return this.m_view != null && M3D.View.View_CreateReader(this.m_view);
        }

        public unsafe void CloseReader()
        {
            if (this.m_view != null)
            {
                M3D.View.View_CloseReader(this.m_view);
            }
        }

        /// <summary>
        /// Closes the file read into the view; false when none was open.
        /// </summary>
        public unsafe bool AsynReadCloseFile()
        {
            bool closed = false;
            if (this.m_view != null)
            {
                closed = M3D.View.View_CloseRead(this.m_view);
            }
            this.m_topModel = null;
            return closed;
        }

        /// <summary>
        /// Gives the scene an empty top model when it has none.
        /// </summary>
        public unsafe void AsynCreateTopModel()
        {
            if (this.m_view != null)
            {
                M3D.View.View_CreateTopModel(this.m_view);
            }
        }

        public unsafe SModel AsynCreateModel()
        {
            SModel model = null;
            if (this.m_view != null)
            {
                model = new SModel(M3D.View.View_CreateModel(this.m_view));
            }
            return model;
        }

        public unsafe bool AsynAddModel(SModel parentModel, SModel model)
        {
            bool added = false;
            if (this.m_view != null && parentModel != null && model != null)
            {
                added = M3D.View.View_AddModel(this.m_view, parentModel.GetModel(), model.GetModel());
                if (added)
                {
                    parentModel.AddChild(model);
                }
            }
            return added;
        }

        /// <summary>
        /// Takes the model out of the scene; false when it isn't in it.
        /// </summary>
        public unsafe bool AsynRemoveModel(SModel model)
        {
            bool removed = false;
            if (this.m_view != null && model != null)
            {
                SModel parent = model.GetParent();
                removed = M3D.View.View_RemoveModel(this.m_view, model.GetModel());
                if (removed && parent != null)
                {
                    parent.RemoveChild(model);
                }
            }
            return removed;
        }

        /// <summary>
        /// Fills the model's mesh from the buffer SetAsynFillModelBuffer handed over, or from its
        /// own file; true when it then has a mesh.
        /// </summary>
        public unsafe bool AsynFillModel(SModel model)
        {
            return this.m_view != null && model != null && M3D.View.View_FillModel(this.m_view, model.GetModel());
        }

        public unsafe void SetAsynFillModelBuffer(sbyte* buffer, int length)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetFillBuffer(this.m_view, buffer, length);
            }
        }

        /// <summary>
        /// Reads a model file into a model outside the scene; null when the file is missing.
        /// </summary>
        public unsafe SModel AsynGetModel(string filePath)
        {
            M3D.Model* model = null;
            if (this.m_view != null)
            {
                model = M3D.View.View_ReadModel(this.m_view, filePath);
            }
            return model != null ? new SModel(model) : null;
        }

        public unsafe SModel AsynGetModel(sbyte* buffer, int length)
        {
            M3D.Model* model = null;
            if (this.m_view != null)
            {
                model = M3D.View.View_ReadModelBuffer(this.m_view, buffer, length);
            }
            return model != null ? new SModel(model) : null;
        }
        #endregion

        #region parts of the file
        /// <summary>
        /// Each Request and Load member has the view send that part of the open file through the
        /// matching load event of the callback manager; the part then counts as loaded.
        /// </summary>
        public unsafe void RequestMeasure(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Measure);
            }
        }

        public unsafe void RequestHotSpot(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.HotSpot);
            }
        }

        public unsafe void RequestGeometry(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Geometry);
            }
        }

        public unsafe void RequestGroup(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Group);
            }
        }

        public unsafe void RequestAniamiton(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Animation);
            }
        }

        public unsafe void RequestUserDefinedAttribute(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.UserDefinedAttribute);
            }
        }

        public unsafe void RequestView(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.View);
            }
        }

        public unsafe void RequestNote(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Note);
            }
        }

        public unsafe void RequestPMI(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.PMI);
            }
        }

        public unsafe void RequestSection(string filePath)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.Section);
            }
        }

        public unsafe void LoadModelAttribute()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.ModelAttribute);
            }
        }

        public unsafe void LoadInstanceName()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.InstanceName);
            }
        }

        public unsafe void LoadGeometryAttribute()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RequestPart(this.m_view, M3D.LoadedCallbackType.GeometryAttribute);
            }
        }

        private unsafe bool IsPartLoaded(M3D.LoadedCallbackType type)
        {
            return this.m_view != null && M3D.View.View_IsPartLoaded(this.m_view, type);
        }

        private unsafe void SetPartLoaded(M3D.LoadedCallbackType type, bool loaded)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetPartLoaded(this.m_view, type, loaded);
            }
        }

        public bool GetIsViewLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.View);
        }

        public void SetIsViewLoad(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.View, loaded);
        }

        public bool GetIsNoteLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Note);
        }

        public bool GetIsMeasureLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Measure);
        }

        public bool GetIsPMILoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.PMI);
        }

        public bool GetIsSectionLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Section);
        }

        public bool GetIsHotSpotLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.HotSpot);
        }

        public void SetIsHotSpotLoad(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.HotSpot, loaded);
        }

        public bool GetIsGeometryLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Geometry);
        }

        public void SetIsGeometryLoad(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.Geometry, loaded);
        }

        public bool GetIsGroupLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Group);
        }

        public void SetIsGroupLoad(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.Group, loaded);
        }

        public bool GetIsAnimationLoad()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.Animation);
        }

        public void SetIsAnimationLoad(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.Animation, loaded);
        }

        public bool GetIsModelAttributeLoaded()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.ModelAttribute);
        }

        public bool GetIsUserDefinedAttributeLoaded()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.UserDefinedAttribute);
        }

        public void SetIsUserDefinedAttributeLoaded(bool loaded)
        {
            this.SetPartLoaded(M3D.LoadedCallbackType.UserDefinedAttribute, loaded);
        }

        public bool GetIsGeometryAttributeLoaded()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.GeometryAttribute);
        }

        public bool GetIsInstanceNameLoaded()
        {
            return this.IsPartLoaded(M3D.LoadedCallbackType.InstanceName);
        }

        /// <summary>
        /// Reads the open file's model attributes into the top model's properties.
        /// </summary>
        public unsafe void LoadAttribute()
        {
            if (this.m_view != null)
            {
                M3D.View.View_LoadAttribute(this.m_view);
            }
        }

        public unsafe bool IsLoadAttribute()
        {
            return this.m_view != null && M3D.View.View_IsAttributeLoaded(this.m_view);
        }

        /// <summary>
        /// Whether the open file holds geometry attributes.
        /// </summary>
        public unsafe bool HasGeometryAttr()
        {
            return this.m_view != null && M3D.View.View_HasFileItem(this.m_view, ".geoattribute");
        }

        /// <summary>
        /// Whether the open file holds materials of its own, as jewellery models do.
        /// </summary>
        public unsafe bool IsJewel()
        {
            return this.m_view != null && M3D.View.View_HasFileItem(this.m_view, ".material");
        }

        public unsafe void LoadMaterialTemplateManager(string path)
        {
            if (this.m_view != null)
            {
                M3D.View.View_LoadMaterialTemplate(this.m_view, path);
            }
        }

        /// <summary>
        /// The animation data of the open file; empty when it has none.
        /// </summary>
        public unsafe string GetAnimationXMLData()
        {
            string data = "";
            if (this.m_view != null)
            {
                data = M3D.View.View_GetAnimationXml(this.m_view);
            }
            return data;
        }

        public unsafe void AnimationOpenXMLData(string xmlData)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OpenAnimationXml(this.m_view, xmlData);
            }
        }
        #endregion

        #region camera
        /// <summary>
        /// Copies the camera's position, rotation and zoom into the objects given.
        /// </summary>
        public unsafe void GetCameraState(Vector3 position, Quaternion rotation, Vector3 zoom)
        {
            if (this.m_view != null && position != null && rotation != null && zoom != null)
            {
                M3D.Vector3 nativePosition, nativeZoom;
                M3D.Quaternion nativeRotation;
                M3D.View.View_GetCamera(this.m_view, &nativePosition, &nativeRotation, &nativeZoom);
                position.m_x = nativePosition.m_x;
                position.m_y = nativePosition.m_y;
                position.m_z = nativePosition.m_z;
                rotation.m_w = nativeRotation.m_w;
                rotation.m_x = nativeRotation.m_x;
                rotation.m_y = nativeRotation.m_y;
                rotation.m_z = nativeRotation.m_z;
                zoom.m_x = nativeZoom.m_x;
                zoom.m_y = nativeZoom.m_y;
                zoom.m_z = nativeZoom.m_z;
            }
        }

        public unsafe void SetCameraState(Vector3 position, Quaternion rotation, Vector3 zoom, bool bPlayAnimation)
        {
            if (this.m_view != null && position != null && rotation != null && zoom != null)
            {
                M3D.Vector3 nativePosition = ToNative(position), nativeZoom = ToNative(zoom);
                M3D.View.View_SetCamera(this.m_view, &nativePosition, rotation.Address(), &nativeZoom, bPlayAnimation);
            }
        }

        private static M3D.Vector3 ToNative(Vector3 v)
        {
            M3D.Vector3 nativeVector;
            nativeVector.m_x = v.m_x;
            nativeVector.m_y = v.m_y;
            nativeVector.m_z = v.m_z;
            return nativeVector;
        }

        /// <summary>
        /// Turns the camera about the point it looks at.
        /// </summary>
        public unsafe void SetCameraRotation(Quaternion rotation)
        {
            if (this.m_view != null && rotation != null)
            {
                M3D.View.View_SetCameraRotation(this.m_view, rotation.Address());
            }
        }

        /// <summary>
        /// 0 parallel, 1 perspective.
        /// </summary>
        public unsafe int GetCameraProjectionType()
        {
            int projectionType = 0;
            if (this.m_view != null)
            {
                projectionType = M3D.View.View_GetCameraProjection(this.m_view);
            }
            return projectionType;
        }

        public unsafe void SetCameraProjectionType(int projectionType)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetCameraProjection(this.m_view, projectionType);
            }
        }

        /// <summary>
        /// Width and height of what the parallel projection shows; null without a view.
        /// </summary>
        public unsafe Vector2 GetCameraOrthoSize()
        {
            Vector2 size = null;
            if (this.m_view != null)
            {
                M3D.Vector2 nativeSize = M3D.View.View_GetCameraOrthoSize(this.m_view);
                size = new Vector2(nativeSize.m_x, nativeSize.m_y);
            }
            return size;
        }

        /// <summary>
        /// The world box around the scene's visible models; null without a view.
        /// </summary>
        public unsafe BoundingBox GetSceneBox()
        {
            BoundingBox box = null;
            if (this.m_view != null)
            {
                box = new BoundingBox();
                box.FillByAddress(M3D.View.View_GetSceneBox(this.m_view));
            }
            return box;
        }

        /// <summary>
        /// Turns the camera to a standard view of the scene: 0 front, 1 back, 2 left, 3 right, 4
        /// top, 5 bottom, 6 isometric.
        /// </summary>
        public unsafe void SetPerspective(int viewType)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetPerspective(this.m_view, viewType);
            }
        }

        public unsafe void InitCamera()
        {
            if (this.m_view != null)
            {
                M3D.View.View_InitCamera(this.m_view);
            }
        }

        public unsafe void FocusScene()
        {
            if (this.m_view != null)
            {
                M3D.View.View_FocusScene(this.m_view);
            }
        }

        public void FocusModel(SModel model)
        {
            this.FocusModels(new SModel[] { model });
        }

        public unsafe void FocusModels(SModel[] models)
        {
            if (this.m_view != null && models != null)
            {
                M3D.View.View_FocusModels(this.m_view, ToNative(models));
            }
        }

        private static unsafe IntPtr[] ToNative(SModel[] models)
        {
            List<IntPtr> nativeModels = new List<IntPtr>();
            foreach (SModel model in models ?? new SModel[0])
            {
                if (model != null && model.GetModel() != null)
                {
                    nativeModels.Add((IntPtr)model.GetModel());
                }
            }
            return nativeModels.ToArray();
        }

        /// <summary>
        /// The camera back to the one the scene was opened with, and the models back to their
        /// loaded placement and visibility.
        /// </summary>
        public unsafe void RestoreView(bool useAni)
        {
            if (this.m_view != null)
            {
                M3D.View.View_Restore(this.m_view, useAni);
            }
        }

        /// <summary>
        /// Restores the view when the camera moved since it was opened or last restored.
        /// </summary>
        public unsafe void RequestRestoreViewIfNeed()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RestoreIfNeeded(this.m_view);
            }
        }

        /// <summary>
        /// Turns about the model point under x, y from now on; type 1 turns the camera about
        /// itself. A miss keeps the centre.
        /// </summary>
        public unsafe void SetRotationCenter(float x, float y, int type)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetRotationCenter(this.m_view, x, y, type);
            }
        }

        public unsafe void RestoreDefaultRotateCenter()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RestoreRotationCenter(this.m_view);
            }
        }

        /// <summary>
        /// The world up axis: 1 +Z, 2 +X, otherwise +Y.
        /// </summary>
        public unsafe void SetModelUpDirection(int direction)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetUpDirection(this.m_view, direction);
            }
        }

        public unsafe int GetModelUpDirection()
        {
            int direction = 0;
            if (this.m_view != null)
            {
                direction = M3D.View.View_GetUpDirection(this.m_view);
            }
            return direction;
        }

        public unsafe void SetWalkThrough(int type)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetWalkThrough(this.m_view, type);
            }
        }

        public unsafe int GetWalkThrough()
        {
            int type = 0;
            if (this.m_view != null)
            {
                type = M3D.View.View_GetWalkThrough(this.m_view);
            }
            return type;
        }

        public unsafe bool GetConstraintMode()
        {
            return this.m_view != null && M3D.View.View_GetConstraintMode(this.m_view);
        }

        /// <summary>
        /// Pointer input: points holds x, y for each of the count pointers. A move turns the camera,
        /// zooms and pans it (two pointers), or moves (type 2) or turns (type 3) the selected
        /// models.
        /// </summary>
        public unsafe void OperaDown(float[] points, int count)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OperaDown(this.m_view, points, count);
            }
        }

        public unsafe void OperaMove(float[] points, int count, int type)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OperaMove(this.m_view, points, count, type);
            }
        }

        public unsafe void OperaUp(float[] points, int count)
        {
            if (this.m_view != null)
            {
                M3D.View.View_OperaUp(this.m_view, points, count);
            }
        }
        #endregion

        #region picking and selection
        public unsafe void SetSelectType(int selectType)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetSelectType(this.m_view, selectType);
            }
        }

        /// <summary>
        /// The id of the selectable model under x, y; 0 on a miss.
        /// </summary>
        public unsafe ulong SelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            ulong id = 0;
            if (this.m_view != null)
            {
                id = M3D.View.View_SelectShape(this.m_view, x, y, pickShapeType, pickGeoType);
            }
            return id;
        }

        /// <summary>
        /// The id of a temporary shape of the kind pickShapeType at x, y: -1 a new point on the model
        /// there, -2 a new point at the model's nearest mesh corner, 4 the model, 1 a sketch line, 2
        /// a sketch curve, any other kind a measure, note, image or sketch point shown there; 0 for
        /// none.
        /// </summary>
        public unsafe uint SelectTempShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            uint id = 0;
            if (this.m_view != null)
            {
                id = M3D.View.View_SelectTempShape(this.m_view, x, y, pickShapeType, pickGeoType);
            }
            return id;
        }

        /// <summary>
        /// The ids (ulong) of the selectable models shown inside the screen rectangle.
        /// </summary>
        public unsafe ArrayList FrameSelectShape(float x1, float y1, float x2, float y2, int pickShapeType, int pickGeoType, int selectType)
        {
            ArrayList ids = new ArrayList();
            if (this.m_view != null)
            {
                foreach (ulong id in M3D.View.View_FrameSelect(this.m_view, x1, y1, x2, y2))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// The point on the model under x, y; null on a miss when bModelOnly, else the point on the
        /// plane through the rotation centre.
        /// </summary>
        public unsafe Vector3 GetPickPosition(float x, float y, bool bModelOnly)
        {
            Vector3 position = null;
            M3D.Vector3 nativePosition;
            if (this.m_view != null && M3D.View.View_GetPickPosition(this.m_view, x, y, bModelOnly, &nativePosition))
            {
                position = new Vector3(nativePosition.m_x, nativePosition.m_y, nativePosition.m_z);
            }
            return position;
        }

        public Vector3 GetPickPosition(Vector2 screenPoint, bool bModelOnly)
        {
            if (screenPoint == null)
            {
                return null;
            }
            return this.GetPickPosition(screenPoint.m_x, screenPoint.m_y, bModelOnly);
        }

        public unsafe void PreSelect(uint shapeId, bool selected)
        {
            if (this.m_view != null)
            {
                M3D.View.View_PreSelect(this.m_view, shapeId, selected);
            }
        }

        public unsafe void AddSelectorModel(SShape shape)
        {
            if (this.m_view != null && shape != null)
            {
                M3D.View.View_AddSelection(this.m_view, shape.GetID());
            }
        }

        public unsafe void RemoveSelectorModel(SShape shape)
        {
            if (this.m_view != null && shape != null)
            {
                M3D.View.View_RemoveSelection(this.m_view, shape.GetID());
            }
        }

        public unsafe void ClearSelectorModel()
        {
            if (this.m_view != null)
            {
                M3D.View.View_ClearSelection(this.m_view);
            }
        }

        /// <summary>
        /// Puts the selected models back as they were loaded: placement, visibility, colour and
        /// alpha.
        /// </summary>
        public unsafe void RestoreSelectedModle()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RestoreSelection(this.m_view);
            }
        }
        #endregion

        #region model views
        public unsafe SModelView GetCurrentModelView()
        {
            SModelView modelView = null;
            if (this.m_view != null)
            {
                M3D.ModelView* nativeModelView = M3D.View.View_GetCurrentModelView(this.m_view);
                if (nativeModelView != null)
                {
                    modelView = new SModelView(nativeModelView);
                    modelView.SetViewer(this);
                }
            }
            return modelView;
        }

        /// <summary>
        /// Shows the view: its camera and the models as it stores them.
        /// </summary>
        public unsafe void SetCurrentModelView(SModelView curModelView)
        {
            if (this.m_view != null && curModelView != null)
            {
                M3D.View.View_SetCurrentModelView(this.m_view, curModelView.GetModelView());
            }
        }

        /// <summary>
        /// The view the scene was opened with.
        /// </summary>
        public unsafe SModelView GetDefaultModelView()
        {
            SModelView modelView = null;
            if (this.m_view != null)
            {
                M3D.ModelView* nativeModelView = M3D.View.View_GetDefaultModelView(this.m_view);
                if (nativeModelView != null)
                {
                    modelView = new SModelView(nativeModelView);
                    modelView.SetViewer(this);
                }
            }
            return modelView;
        }

        /// <summary>
        /// Stores the current camera and the models' placement and visibility in the view.
        /// </summary>
        public unsafe bool UpdateViewByCurrentScene(SModelView modelView)
        {
            return this.m_view != null && modelView != null && M3D.View.View_UpdateModelView(this.m_view, modelView.GetModelView(), false);
        }

        /// <summary>
        /// Stores only the current camera in the view.
        /// </summary>
        public unsafe bool UpdateSpecialViewByCurrentScene(SModelView modelView)
        {
            return this.m_view != null && modelView != null && M3D.View.View_UpdateModelView(this.m_view, modelView.GetModelView(), true);
        }

        /// <summary>
        /// Shows the scene's view with this id; an unknown id does nothing.
        /// </summary>
        public unsafe void ShowModelView(int viewId, bool bAni)
        {
            if (this.m_view != null)
            {
                M3D.View.View_ShowModelView(this.m_view, viewId, bAni);
            }
        }

        /// <summary>
        /// Adds the user views of an XML file to the top model; false without a scene or a
        /// readable file.
        /// </summary>
        public unsafe bool LoadAllUserViews(string xmlPath)
        {
            return this.m_view != null && M3D.View.View_LoadUserViews(this.m_view, xmlPath);
        }

        public unsafe bool SaveAllUserViews(string xmlPath)
        {
            return this.m_view != null && M3D.View.View_SaveUserViews(this.m_view, xmlPath);
        }
        #endregion

        #region explosion, clip planes and display
        /// <summary>
        /// Moves the scene's parts apart by pos percent: from their common centre (stype 0) or
        /// along X, Y or Z (1 to 3). Each explosion starts from the placements before the first.
        /// </summary>
        public unsafe bool SetExplosiveView(int stype, int pos, bool useAnimation)
        {
            return this.m_view != null && M3D.View.View_Explode(this.m_view, stype, pos, null, null);
        }

        /// <summary>
        /// The same for the models given (the scene's parts when none are given).
        /// </summary>
        public unsafe bool SetExplosiveView(int stype, int pos, bool useAnimation, SModel[] models)
        {
            return this.m_view != null && M3D.View.View_Explode(this.m_view, stype, pos, null, ToNative(models));
        }

        public unsafe bool SetExplosiveViewOriVersion(int stype, int pos, bool useAnimation)
        {
            return this.m_view != null && M3D.View.View_Explode(this.m_view, stype, pos, null, null);
        }

        /// <summary>
        /// Moves the models apart along direction.
        /// </summary>
        public unsafe bool SetExplosiveViewWithDirection(int stype, int pos, Vector3 direction, SModel[] models)
        {
            if (this.m_view == null || direction == null)
            {
                return false;
            }
            M3D.Vector3 nativeDirection = ToNative(direction);
            return M3D.View.View_Explode(this.m_view, stype, pos, &nativeDirection, ToNative(models));
        }

        /// <summary>
        /// Puts the exploded models back; false when nothing was exploded.
        /// </summary>
        public unsafe bool CloseExplisiveView()
        {
            return this.m_view != null && M3D.View.View_CloseExplosion(this.m_view);
        }

        /// <summary>
        /// One clip plane across axis direction (0 X, 1 Y, 2 Z) at position percent of the scene
        /// box.
        /// </summary>
        public unsafe void SetClipPlane(int direction, float position, bool isShowClipPlane, bool isShowCutPlane, bool isReverseClip)
        {
            if (this.m_view != null && direction >= 0 && direction < 3)
            {
                int[] directions = new int[3];
                float[] positions = new float[3];
                directions[direction] = isReverseClip ? -1 : 1;
                positions[direction] = position;
                M3D.View.View_SetClipPlanes(this.m_view, directions, positions, isShowClipPlane, isShowCutPlane, false);
            }
        }

        /// <summary>
        /// A clip plane per axis: a direction of 0 leaves it off, a negative one reverses it; each
        /// position is a percentage of the scene box.
        /// </summary>
        public unsafe void SetMultiClipPlane(int directionX, int directionY, int directionZ, float positionX, float positionY, float positionZ, bool isShowClipPlane, bool isShowCutPlane, bool isShowRestPlane)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetClipPlanes(this.m_view, new int[] { directionX, directionY, directionZ }, new float[] { positionX, positionY, positionZ }, isShowClipPlane, isShowCutPlane, isShowRestPlane);
            }
        }

        public unsafe void ClearClipPlane()
        {
            if (this.m_view != null)
            {
                M3D.View.View_ClearClipPlanes(this.m_view);
            }
        }

        public unsafe void SetDrawMode(int mode)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetDrawMode(this.m_view, mode);
            }
        }

        public unsafe int GetDrawMode()
        {
            int mode = 0;
            if (this.m_view != null)
            {
                mode = M3D.View.View_GetDrawMode(this.m_view);
            }
            return mode;
        }

        public unsafe void SetAllPMISVisible(bool isVisible)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetAllPMIVisible(this.m_view, isVisible);
            }
        }
        #endregion

        #region measures and notes
        /// <summary>
        /// Moves the measure's text image to the screen position x, y. A measure without a native
        /// object is skipped.
        /// </summary>
        public unsafe void UpdateMeasureImagePos(SMeasure measure, float x, float y)
        {
            if (measure != null && measure.GetMeasureObj() != null)
            {
                NativeMethods.measure_setimagepos(measure.GetMeasureObj(), x, y);
            }
        }

        /// <summary>
        /// The value of the measure with this id as XML; null when the view holds no such measure.
        /// </summary>
        public unsafe string GetMeasureDistanceXmlValue(int id)
        {
            string xmlValue = null;
            if (this.m_view != null)
            {
                xmlValue = M3D.View.View_GetMeasureXmlValue(this.m_view, id);
            }
            return xmlValue;
        }

        /// <summary>
        /// Removes the shape with this id from the scene; an unknown id does nothing.
        /// </summary>
        public unsafe void RemoveShape(uint id)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RemoveShape(this.m_view, id);
            }
        }

        /// <summary>
        /// Moves the note's image to the screen position x, y. A note without an annotation object
        /// is skipped.
        /// </summary>
        public unsafe void UpdateAnnotationImagePos(SAnnotation annotation, float x, float y)
        {
            if (annotation != null)
            {
                M3D.Annotation* annotationObj = (M3D.Annotation*)(IntPtr)annotation.GetAnnotationPtr();
                if (annotationObj != null)
                {
                    NativeMethods.measure_setimagepos((M3D.Measure*)annotationObj, x, y);
                }
            }
        }

        /// <summary>
        /// Hands the note's annotation type to its annotation object.
        /// </summary>
        public unsafe void UpdateAnnotationTagType(SAnnotation annotation)
        {
            if (annotation != null)
            {
                M3D.Annotation* annotationObj = (M3D.Annotation*)(IntPtr)annotation.GetAnnotationPtr();
                if (annotationObj != null)
                {
                    NativeMethods.annotation_settagtype(annotationObj, annotation.GetAnnotationType());
                }
            }
        }

        /// <summary>
        /// The text of the view's note with this id; empty when there is none.
        /// </summary>
        public unsafe string GetNoteTextValue(int shapId)
        {
            string text = "";
            if (this.m_view != null)
            {
                text = M3D.View.View_GetNoteText(this.m_view, shapId);
            }
            return text;
        }

        /// <summary>
        /// A note's properties: "search" gives the value of key, "remove" takes it away, any other
        /// type sets it to value.
        /// </summary>
        public unsafe string SetNoteOperator(string type, string key, string value, int noteId)
        {
            string result = "";
            if (this.m_view != null)
            {
                result = M3D.View.View_NoteOperator(this.m_view, type, key, value, noteId);
            }
            return result;
        }

        /// <summary>
        /// The properties of an object of the view (noteType 0 a model, 1 a note, 2 a view) as
        /// "key::value" entries joined by ";;"; "remove" also takes them away.
        /// </summary>
        public unsafe string GetViewPropertyOperator(string type, int noteType, int id)
        {
            string result = "";
            if (this.m_view != null)
            {
                result = M3D.View.View_ViewPropertyOperator(this.m_view, type, noteType, id);
            }
            return result;
        }
        #endregion

        #region paths
        /// <summary>
        /// The id of the scene's model at this path; 0 when there is none.
        /// </summary>
        public unsafe ulong GetShapIdByPath(string path)
        {
            ulong id = 0;
            if (this.m_view != null)
            {
                id = M3D.View.View_GetShapeIdByPath(this.m_view, path);
            }
            return id;
        }

        public unsafe ulong GetShapIdBySVLPath(string svlPath)
        {
            ulong id = 0;
            if (this.m_view != null)
            {
                id = M3D.View.View_GetShapeIdBySVLPath(this.m_view, svlPath);
            }
            return id;
        }

        /// <summary>
        /// The path of a model of the scene; empty for one outside it.
        /// </summary>
        public unsafe string GetM3DPathByShape(SModel model)
        {
            string path = "";
            if (this.m_view != null && model != null)
            {
                path = M3D.View.View_GetM3DPath(this.m_view, model.GetModel());
            }
            return path;
        }

        public unsafe string M3DPathToSVLPath(string m3dPath)
        {
            string svlPath = "";
            if (this.m_view != null)
            {
                svlPath = M3D.View.View_M3DPathToSVLPath(this.m_view, m3dPath);
            }
            return svlPath;
        }

        /// <summary>
        /// The path of the scene's model with the instance id an animation names; empty when
        /// there is none.
        /// </summary>
        public unsafe string AnimationPathToM3D(string instanceId)
        {
            string path = "";
            if (this.m_view != null)
            {
                path = M3D.View.View_InstanceToM3DPath(this.m_view, instanceId);
            }
            return path;
        }
        #endregion

        #region animation
        /// <summary>
        /// The animation document the view plays and takes its paths from.
        /// </summary>
        public void SetSAManager(CCLISimulationAnimationManager manager)
        {
            this.m_SAManager = manager;
        }

        /// <summary>
        /// Lets the camera follow the scene path pathID for time ticks; the number of its keys, -1
        /// when the scene has no such path.
        /// </summary>
        public unsafe int LoadCameralPathAnimation(CCLIPathAnimation animation, ulong pathID, int time, bool bReverse)
        {
            int keys = -1;
            if (this.m_view != null && animation != null)
            {
                keys = M3D.View.View_AddPathAnimation(this.m_view, animation.GetPath(), pathID, time, bReverse);
            }
            return keys;
        }

        /// <summary>
        /// Lets the animation's model follow the scene path pathID; as LoadCameralPathAnimation.
        /// </summary>
        public unsafe int LoadModelPathAnimation(CCLIPathAnimation animation, ulong pathID, int time, bool bReverse)
        {
            int keys = -1;
            if (this.m_view != null && animation != null)
            {
                keys = M3D.View.View_AddPathAnimation(this.m_view, animation.GetPath(), pathID, time, bReverse);
            }
            return keys;
        }

        /// <summary>
        /// Loads every path animation of the document onto its scene path; the number loaded.
        /// </summary>
        public int AddPathExecutiveAnimation()
        {
            int loaded = 0;
            if (this.m_SAManager != null)
            {
                foreach (CCLIPathAnimation animation in this.m_SAManager.GetPathAnimation(-1))
                {
                    int keys;
                    if (animation.GetPath() == "CAMERA:PERSPECTIVE/POSITION")
                    {
                        keys = this.LoadCameralPathAnimation(animation, (ulong)animation.GetPathID(), animation.GetSpan(), animation.GetReverse() == 1);
                    }
                    else
                    {
                        keys = this.LoadModelPathAnimation(animation, (ulong)animation.GetPathID(), animation.GetSpan(), animation.GetReverse() == 1);
                    }
                    if (keys >= 0)
                    {
                        loaded++;
                    }
                }
            }
            return loaded;
        }

        /// <summary>
        /// Copies the document's paths into the scene's paths, which are cleared first: 1 when
        /// copied, 0 without a document, -1 when it has no path list and -2 when it is empty.
        /// </summary>
        public int PathToSceneNode()
        {
            if (this.m_SAManager == null || this.m_SAManager.GetPathManager() == null)
            {
                return 0;
            }
            SPathManager pathManager = new SPathManager(this);
            pathManager.Clear();
            ArrayList paths = this.m_SAManager.GetPathManager().GetPaths();
            if (paths == null)
            {
                return -1;
            }
            if (paths.Count == 0)
            {
                return -2;
            }
            foreach (CCLIAnimationPath animationPath in paths)
            {
                SPath path = new SPath();
                path.SetCreateID((ulong)animationPath.GetID());
                path.SetName(animationPath.GetName());
                CCLIPathPassingPoint points = animationPath.GetPassingPoint();
                for (int i = 0; points != null && i < points.GetPointCount(); i++)
                {
                    CLIAniPoint point = points.GetPointByIdx(i);
                    if (point != null)
                    {
                        path.AddPoint(new Vector3(point.X, point.Y, point.Z), new Vector3(0, 0, 0));
                    }
                }
                pathManager.AddPath(path);
            }
            return 1;
        }

        /// <summary>
        /// Clears the scene's paths; the number there were.
        /// </summary>
        public int ClearAnimationPath()
        {
            SPathManager pathManager = new SPathManager(this);
            int count = pathManager.GetPathCount();
            pathManager.Clear();
            return count;
        }

        /// <summary>
        /// Records what the step acts on: the camera and all models.
        /// </summary>
        public void UpdateStepTargetList(CCLIProcess step)
        {
            this.UpdateStepTargetList(step, true, true, false);
        }

        /// <summary>
        /// Records what the step acts on: the camera (bRecCamState) and the models (bRecInsState),
        /// only the selected ones when bRecOnlySelInsState.
        /// </summary>
        public unsafe void UpdateStepTargetList(CCLIProcess step, bool bRecCamState, bool bRecInsState, bool bRecOnlySelInsState)
        {
            if (this.m_view != null && step != null)
            {
                M3D.View.View_RecordStepTargets(this.m_view, step.GetID(), bRecCamState, bRecInsState, bRecOnlySelInsState);
            }
        }

        /// <summary>
        /// Puts the model on the list of models whose state animations start from.
        /// </summary>
        public unsafe void AddModelInitAniList(SModel model)
        {
            if (this.m_view != null && model != null)
            {
                M3D.View.View_AddInitAnimationModel(this.m_view, model.GetModel());
            }
        }

        /// <summary>
        /// Records the placements animations start from.
        /// </summary>
        public unsafe void GetCurrentObjectsInfo()
        {
            if (this.m_view != null)
            {
                M3D.View.View_RecordObjectStates(this.m_view);
            }
        }
        #endregion

        #region memory
        /// <summary>
        /// The memory state (0 to 3, 2 and above tight) when the scene was opened; -1 without a
        /// view.
        /// </summary>
        public unsafe int GetMemoryStateLazzy()
        {
            int state = -1;
            if (this.m_view != null)
            {
                state = M3D.View.View_GetMemoryStateLazy(this.m_view);
            }
            return state;
        }

        public int GetMemoryRealTimeState()
        {
            return M3D.View.View_GetMemoryState();
        }

        public bool IsMemoryRichForOptimize()
        {
            return this.GetMemoryRealTimeState() < 2;
        }

        public static void LogMemoryState()
        {
            M3D.View.View_LogMemoryState();
        }
        #endregion
    }
}
