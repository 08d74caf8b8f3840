using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    /// <summary>
    /// Edits the model tree of a viewer's scene: makes, moves, copies, renames, deletes, loads and
    /// saves models, keeping each native change and the managed tree of SModel wrappers in step.
    /// </summary>
    public class CLIModelManager : IDisposable
    {
        private Viewer m_view;
        // models added to the scene for a while only, like a preview
        private System.Collections.ArrayList m_tempModels;

        public CLIModelManager(Viewer view)
        {
            m_view = view;
            m_tempModels = new System.Collections.ArrayList();
        }

        /// <summary>
        /// A new, empty native model that belongs to no parent yet.
        /// </summary>
        unsafe public SModel CreateModel()
        {
            return new SModel(NativeMethods.model_create());
        }

        /// <summary>
        /// A new, empty image model that belongs to no parent yet.
        /// </summary>
        unsafe public SImage CreateImage()
        {
            return new SImage(NativeMethods.model_create());
        }

        /// <summary>
        /// Makes model the last child of parentModel, natively and in the wrappers, after taking it
        /// from its old parent. False when either has no native model or parentModel lies inside
        /// model.
        /// </summary>
        unsafe public bool MoveTo(SModel model, SModel parentModel)
        {
            if (model == null || parentModel == null || model.GetModel() == null || parentModel.GetModel() == null)
            {
                return false;
            }
            if (!NativeMethods.model_addchild(parentModel.GetModel(), model.GetModel(), -1))
            {
                return false;
            }
            SModel oldParent = model.GetParent();
            if (oldParent != null)
            {
                oldParent.RemoveChild(model);
            }
            parentModel.AddChild(model);
            return true;
        }

        /// <summary>
        /// Takes model out of its parent, natively and in the wrappers. With bRelease the wrapper
        /// is emptied too. False when the model has no native model.
        /// </summary>
        unsafe public bool Delete(SModel model, bool bRelease)
        {
            if (model == null || model.GetModel() == null)
            {
                return false;
            }
            NativeMethods.model_remove(model.GetModel());
            SModel parent = model.GetParent();
            if (parent != null)
            {
                parent.RemoveChild(model);
                model.SetParent(null);
            }
            if (bRelease)
            {
                model.Clear();
            }
            return true;
        }

        /// <summary>
        /// Places model: TransformSpace.TS_WORLD takes plcMatrix as the world transform, the local
        /// and parent spaces as the placement in the parent.
        /// </summary>
        public void SetTransform(SModel model, SyriNex.Matrix3x4 plcMatrix, int transformSpace)
        {
            if (model == null || plcMatrix == null)
            {
                return;
            }
            if (transformSpace != (int)TransformSpace.TS_WORLD)
            {
                model.SetPlcMatrix(plcMatrix);
            }
            else
            {
                model.SetWorldTransform(plcMatrix);
            }
        }

        /// <summary>
        /// A deep copy of model (sub-models included) added as the last child of parentModel; null
        /// when either has no native model.
        /// </summary>
        unsafe public SModel CopyTo(SModel model, SModel parentModel)
        {
            if (model == null || parentModel == null || model.GetModel() == null || parentModel.GetModel() == null)
            {
                return null;
            }
            SModel newModel = new SModel(NativeMethods.model_copy(model.GetModel()));
            if (!this.MoveTo(newModel, parentModel))
            {
                return null;
            }
            AddChildren(newModel);
            return newModel;
        }

        /// <summary>
        /// Loads the model file fileName as the last child of parentModel; null when the file
        /// can't be read or parentModel has no native model.
        /// </summary>
        unsafe public SModel AddTo(string fileName, SModel parentModel)
        {
            if (parentModel == null || parentModel.GetModel() == null)
            {
                return null;
            }
            M3D.Model* nativeModel = NativeMethods.model_load(fileName);
            if (nativeModel == null)
            {
                return null;
            }
            SModel newModel = new SModel(nativeModel);
            this.MoveTo(newModel, parentModel);
            return newModel;
        }

        /// <summary>
        /// Writes model with its sub-models to filePath; false when it can't be written.
        /// </summary>
        unsafe public bool SaveTo(SModel model, string filePath)
        {
            if (model == null || model.GetModel() == null)
            {
                return false;
            }
            return NativeMethods.model_save(model.GetModel(), filePath);
        }

        /// <summary>
        /// Puts the model loaded from fileName where model was (same parent, same place) and
        /// deletes model. Null, with model left in place, when the file can't be read.
        /// </summary>
        unsafe public SModel ReplaceWith(SModel model, string fileName, bool bRelease)
        {
            if (model == null || model.GetModel() == null)
            {
                return null;
            }
            M3D.Model* nativeModel = NativeMethods.model_load(fileName);
            if (nativeModel == null)
            {
                return null;
            }
            SModel newModel = new SModel(nativeModel);
            SModel parent = model.GetParent();
            SyriNex.Matrix3x4 plcMatrix = model.GetPlcMatrix();
            if (parent != null && parent.GetModel() != null)
            {
                int index = parent.GetIndex(model);
                NativeMethods.model_addchild(parent.GetModel(), nativeModel, NativeMethods.model_getchildindex(model.GetModel()));
                parent.InsertChild(newModel, index < 0 ? 0 : index);
            }
            newModel.SetPlcMatrix(plcMatrix);
            this.Delete(model, bRelease);
            return newModel;
        }

        /// <summary>
        /// Loads fileName as the mesh of LOD level level of model; a file that can't be read or a
        /// level model does not have changes nothing.
        /// </summary>
        unsafe public void ImportLodLevel(SModel model, int level, string fileName)
        {
            if (model != null && model.GetModel() != null)
            {
                NativeMethods.model_loadlod(model.GetModel(), level, fileName);
            }
        }

        /// <summary>
        /// Renames model; false when it has no native model.
        /// </summary>
        unsafe public bool ReName(SModel model, string name)
        {
            if (model == null || model.GetModel() == null)
            {
                return false;
            }
            model.SetName(name);
            return true;
        }

        /// <summary>
        /// Shows model in the scene for a while, under the top model; false when there is no top
        /// model or it is already shown.
        /// </summary>
        unsafe public bool AddToTemp(SModel model)
        {
            SModel topModel = m_view != null ? m_view.GetTopModel() : null;
            if (model == null || topModel == null || m_tempModels.Contains(model))
            {
                return false;
            }
            if (!this.MoveTo(model, topModel))
            {
                return false;
            }
            m_tempModels.Add(model);
            return true;
        }

        /// <summary>
        /// Takes a model shown with AddToTemp out of the scene; false for any other model.
        /// </summary>
        public bool DeleteFromTemp(SModel model)
        {
            if (model == null || !m_tempModels.Contains(model))
            {
                return false;
            }
            m_tempModels.Remove(model);
            return this.Delete(model, false);
        }

        /// <summary>
        /// Hooks model into the engine's extended information (properties and attributes) so that
        /// they are read from it again.
        /// </summary>
        public void SetExtendInfoManager(SModel model)
        {
            if (model != null)
            {
                model.InitProperties();
            }
        }

        /// <summary>
        /// The model edits keep no command history of their own here, so there is nothing to clear.
        /// </summary>
        public void ClearCommandHistoryManager()
        {
        }

        /// <summary>
        /// Builds the wrappers of a model's native sub-models (a copy's, or a read file's).
        /// </summary>
        unsafe internal static void AddChildren(SModel model)
        {
            int count = NativeMethods.model_getchildcount(model.GetModel());
            for (int i = 0; i < count; i++)
            {
                SModel child = new SModel(NativeMethods.model_getchild(model.GetModel(), i));
                model.AddChild(child);
                AddChildren(child);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
