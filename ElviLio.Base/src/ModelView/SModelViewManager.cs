using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.ModelView
{
    /// <summary>
    /// The model views (viewpoints) of the open file. A view added here is also stored in the top
    /// model, so it is saved with it; RequestView has the engine load the file's view part, which
    /// SModelViewReader turns into views.
    /// </summary>
    public class SModelViewManager
    {
        public delegate void ViewLoadedHandler(bool isLoaded);
        public event ViewLoadedHandler ViewLoadedEvent;

        private SViewControl viewControl;
        private List<SModelView> views = new List<SModelView>();

        public SModelViewManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public SViewControl ViewControl
        {
            get { return viewControl; }
        }

        /// <summary>
        /// The user view list file beside the open model.
        /// </summary>
        public string DefaultViewFilePath { get; set; }

        public void RequestView(string filePath)
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer == null)
            {
                return;
            }
            viewer.GetCallbackManager().ViewLoadedEvent -= CallbackManager_ViewLoadedEvent;
            viewer.GetCallbackManager().ViewLoadedEvent += CallbackManager_ViewLoadedEvent;
            viewer.RequestView(filePath);
        }

        private void CallbackManager_ViewLoadedEvent(CLICallbackManager callbackManager, string viewData)
        {
            if (!string.IsNullOrEmpty(viewData))
            {
                new SModelViewReader(this, viewControl.ReadFilePath).DecodeModelViewFromJson(viewData);
            }
            ViewLoadedEvent?.Invoke(true);
        }

        /// <summary>
        /// A new view holding the current camera and the models' state.
        /// </summary>
        public SModelView Create(SModelViewType type, string name)
        {
            return CreateView(type, name, true, true);
        }

        /// <summary>
        /// A new view holding only the current camera.
        /// </summary>
        public SModelView CreateCameraView(SModelViewType type, string name)
        {
            return CreateView(type, name, true, false);
        }

        /// <summary>
        /// A new view holding only the models' state.
        /// </summary>
        public SModelView CreateModeState(SModelViewType type, string name)
        {
            return CreateView(type, name, false, true);
        }

        private SModelView CreateView(SModelViewType type, string name, bool camera, bool models)
        {
            SModelView view = new SModelView((int)type, name);
            Viewer viewer = viewControl.GetNViewer();
            view.SetViewer(viewer);
            if (viewer != null)
            {
                if (models)
                {
                    viewer.UpdateViewByCurrentScene(view);
                }
                else
                {
                    viewer.UpdateSpecialViewByCurrentScene(view);
                }
            }
            view.SetUpCamera(camera);
            view.SetUpDataModel(models);
            return view;
        }

        public void Add(SModelView view)
        {
            if (view == null || views.Contains(view))
            {
                return;
            }
            views.Add(view);
            SModel topModel = viewControl.GetTopModel();
            if (topModel != null)
            {
                topModel.InsertModelView(-1, view);
            }
        }

        public SModelView GetView(int viewId)
        {
            return views.Find(view => view.GetID() == viewId);
        }

        public List<SModelView> GetViews()
        {
            return views;
        }

        /// <summary>
        /// Takes the list from the views the top model holds.
        /// </summary>
        public void SetModleViews(List<SModelView> modelViews)
        {
            views = modelViews ?? new List<SModelView>();
        }

        public void RemoveView(int viewId)
        {
            RemoveView(GetView(viewId));
        }

        public void RemoveView(SModelView view)
        {
            if (view == null)
            {
                return;
            }
            views.Remove(view);
            viewControl.GetTopModel()?.RemoveModelView(view.GetID());
        }

        /// <summary>
        /// Removes the view and deletes its native view; false when there is no such view.
        /// </summary>
        public bool Delete(SModelView view)
        {
            if (view == null || !views.Contains(view))
            {
                return false;
            }
            RemoveView(view);
            return view.Delete();
        }

        public SModelView GetCurrentModelView()
        {
            return viewControl.GetNViewer()?.GetCurrentModelView();
        }

        public void SetCurrentModelView(SModelView view)
        {
            viewControl.GetNViewer()?.SetCurrentModelView(view);
        }

        /// <summary>
        /// The view the model opens with; null when none is marked.
        /// </summary>
        public SModelView GetInitModelView()
        {
            return views.Find(view => view.IsInitView());
        }

        public void SetInitModelView(SModelView initView)
        {
            foreach (SModelView view in views)
            {
                view.SetIsInitView(view == initView);
            }
        }

        /// <summary>
        /// Writes the user views to the view list file.
        /// </summary>
        public bool SaveToFile(string filePath)
        {
            Viewer viewer = viewControl.GetNViewer();
            return viewer != null && viewer.SaveAllUserViews(filePath);
        }

        public void Clear()
        {
            views.Clear();
        }
    }
}
