// Stand-in for the native 3D engine's entry points that the M3DCLI bridge reaches through its module
// class (M3DLIB.dll): scene graph and display state, transforms, LOD levels, model views, faces and
// the animation controller. Each thunk works on the engine stand-in's state behind the pointer it is
// given; a null or unknown pointer does nothing and reads as the default.
namespace M3DCLI
{
    using System;
    using M3D;

    public static unsafe class Module1
    {
        private static ModelState M(Model* p)
        {
            return ModelState.Of(p);
        }

        // Scene graph and display state

        public static bool Selectable(Model* model)
        {
            ModelState m = M(model);
            return m != null && m.Selectable;
        }

        public static void Selectable(Model* model, bool selectable, bool resub)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return;
            }
            if (!resub)
            {
                m.Selectable = selectable;
                return;
            }
            foreach (ModelState s in m.Subtree())
            {
                s.Selectable = selectable;
            }
        }

        public static void SetMaterial(Model* model, BaseMaterial* material, bool resub)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return;
            }
            MaterialState mat = MaterialState.Of(material);
            if (!resub)
            {
                m.Material = mat;
                return;
            }
            foreach (ModelState s in m.Subtree())
            {
                s.Material = mat;
            }
        }

        public static bool GenTextureCoords(Model* model, bool force)
        {
            ModelState m = M(model);
            return m != null && m.GenTextureCoords(force);
        }

        public static void ClearDrawData(Model* model)
        {
            ModelState m = M(model);
            if (m != null)
            {
                foreach (ModelState s in m.Subtree())
                {
                    s.TexCoords = null;
                }
            }
        }

        public static void SetNeedClip(Model* model, bool needClip)
        {
            ModelState m = M(model);
            if (m != null)
            {
                m.NeedClip = needClip;
            }
        }

        public static void SetOriginTransparency(Model* model, float transparency)
        {
            ModelState m = M(model);
            if (m != null)
            {
                m.OrigTransparency = transparency;
            }
        }

        public static float GetOriginTransparency(Model* model)
        {
            ModelState m = M(model);
            return m != null ? m.OrigTransparency : 1f;
        }

        public static void SetDrawMode(Model* model, int drawMode, bool resub)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return;
            }
            if (!resub)
            {
                m.DrawMode = drawMode;
                return;
            }
            foreach (ModelState s in m.Subtree())
            {
                s.DrawMode = drawMode;
            }
        }

        public static int GetDrawMode(Model* model)
        {
            ModelState m = M(model);
            return m != null ? m.DrawMode : 0;
        }

        public static void RemoveModelPMI(Model* model, int pmiId)
        {
            ModelState m = M(model);
            if (m != null)
            {
                m.PmiIds.Remove(pmiId);
            }
        }

        public static int GetBodiesCount(Model* model)
        {
            ModelState m = M(model);
            return m != null ? m.Bodies.Count : 0;
        }

        public static void InsertModelView(Model* model, int index, ModelView* view)
        {
            ModelState m = M(model);
            ModelViewState v = ModelViewState.Of(view);
            if (m == null || v == null)
            {
                return;
            }
            m.Views.Remove(v);
            m.Views.Insert(index < 0 || index > m.Views.Count ? m.Views.Count : index, v);
        }

        /// <summary>Moves the view with id viewId to just after the view preViewId (to the front when there is none).</summary>
        public static void MoveModelView(Model* model, int viewId, int preViewId)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return;
            }
            ModelViewState v = m.Views.Find(x => x.Id == viewId);
            if (v == null)
            {
                return;
            }
            m.Views.Remove(v);
            int pre = m.Views.FindIndex(x => x.Id == preViewId);
            m.Views.Insert(pre + 1, v);
        }

        // Transforms

        public static Matrix3x4* GetWorldTransform(Model* model)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return null;
            }
            *m.WorldBlock = m.World();
            return m.WorldBlock;
        }

        public static void SetWorldTransform(Model* model, Matrix3x4* world)
        {
            ModelState m = M(model);
            if (m != null && world != null)
            {
                m.SetWorld(*world);
            }
        }

        public static Matrix3x4* GetOrigPlcMatrix(Model* model)
        {
            ModelState m = M(model);
            return m != null ? m.OrigPlc : null;
        }

        public static void SetOrigPlcMatrix(Model* model, Matrix3x4* placement)
        {
            ModelState m = M(model);
            if (m != null && placement != null)
            {
                *m.OrigPlc = *placement;
            }
        }

        public static void SetWorldRotation(Model* model, Quaternion* rotation)
        {
            ModelState m = M(model);
            if (m != null && rotation != null)
            {
                m.SetWorld(Matrices.WithRotation(m.World(), *rotation));
            }
        }

        public static void SetModelRotation(Model* model, Quaternion* rotation)
        {
            ModelState m = M(model);
            if (m != null && rotation != null)
            {
                m.Local = Matrices.WithRotation(m.Local, *rotation);
            }
        }

        public static ulong GetMatrixAddress(Matrix3x4* matrix)
        {
            return (ulong)matrix;
        }

        // LOD levels

        public static LodGroup* GetLodGroup(Model* model)
        {
            ModelState m = M(model);
            return m != null && m.Lod != null ? (LodGroup*)m.Lod.Address : null;
        }

        public static CLods* GetLods(LodGroup* lodGroup)
        {
            LodGroupState g = NativeHeap.Get<LodGroupState>(lodGroup);
            return g != null ? (CLods*)g.Lods.Address : null;
        }

        private static LodsState LodsOf(ModelState m)
        {
            if (m.Lod == null)
            {
                m.Lod = new LodGroupState(m);
            }
            return m.Lod.Lods;
        }

        public static CLods* GetModelLods(Model* model)
        {
            ModelState m = M(model);
            return m != null ? (CLods*)LodsOf(m).Address : null;
        }

        public static LodLevel* AddLod(Model* model)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return null;
            }
            LodsState lods = LodsOf(m);
            LodLevelState level = lods.Insert(lods.Levels.Count);
            return level != null ? (LodLevel*)level.Address : null;
        }

        public static LodLevel* InsertLod(Model* model, int index)
        {
            ModelState m = M(model);
            if (m == null)
            {
                return null;
            }
            LodLevelState level = LodsOf(m).Insert(index);
            return level != null ? (LodLevel*)level.Address : null;
        }

        public static void ClearLodData(Model* model, int index)
        {
            ModelState m = M(model);
            if (m != null && m.Lod != null && index >= 0 && index < m.Lod.Lods.Levels.Count)
            {
                m.Lod.Lods.Levels[index].Vertices.Clear();
            }
        }

        public static int GetLodCount(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            return l != null ? l.Levels.Count : 0;
        }

        public static int GetActLevel(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            return l != null ? l.Active : -1;
        }

        public static int GetLockLevel(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            return l != null && l.Locked ? l.LockLevel : -1;
        }

        public static bool IsLocked(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            return l != null && l.Locked;
        }

        /// <summary>Locks the shown level at level; an index outside the list is ignored.</summary>
        public static void LockAt(CLods* lods, int level)
        {
            LodsState l = LodsState.Of(lods);
            if (l != null && level >= 0 && level < l.Levels.Count)
            {
                l.Locked = true;
                l.LockLevel = level;
                l.Update();
            }
        }

        public static void UnLock(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            if (l != null)
            {
                l.Locked = false;
                l.LockLevel = -1;
            }
        }

        public static void UpdateLods(CLods* lods)
        {
            LodsState l = LodsState.Of(lods);
            if (l != null)
            {
                l.Update();
            }
        }

        public static void DeleteLod(CLods* lods, int level)
        {
            LodsState l = LodsState.Of(lods);
            if (l != null)
            {
                l.Delete(level);
            }
        }

        public static void MoveTo(CLods* lods, int src, int dst)
        {
            LodsState l = LodsState.Of(lods);
            if (l != null)
            {
                l.Move(src, dst);
            }
        }

        // Model views

        private static ModelViewState V(ModelView* p)
        {
            return ModelViewState.Of(p);
        }

        public static void SetID(ModelView* view, int id)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.Id = id;
            }
        }

        public static int GetID(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null ? v.Id : 0;
        }

        public static void SetViewType(ModelView* view, ModelView.ViewTypeEnum type)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.Type = type;
            }
        }

        public static ModelView.ViewTypeEnum GetViewType(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null ? v.Type : ModelView.ViewTypeEnum.VIEW_TYPE_UNKNOWN;
        }

        public static void SetSvlUseType(ModelView* view, int svlUseType)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.SvlUseType = svlUseType;
            }
        }

        public static int GetSvlUseType(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null ? v.SvlUseType : 0;
        }

        public static void AddNoteId(ModelView* view, int noteId)
        {
            ModelViewState v = V(view);
            if (v != null && !v.NoteIds.Contains(noteId))
            {
                v.NoteIds.Add(noteId);
            }
        }

        public static void AddPMIId(ModelView* view, int pmiId)
        {
            ModelViewState v = V(view);
            if (v != null && !v.PmiIds.Contains(pmiId))
            {
                v.PmiIds.Add(pmiId);
            }
        }

        public static void AddSignId(ModelView* view, int signId)
        {
            ModelViewState v = V(view);
            if (v != null && !v.SignIds.Contains(signId))
            {
                v.SignIds.Add(signId);
            }
        }

        public static CameraNode* GetCamera(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null ? (CameraNode*)v.Camera.Address : null;
        }

        /// <summary>True when the camera projects orthographically.</summary>
        public static bool IsOrthographic(CameraNode* camera)
        {
            ModelState c = ModelState.Of(camera);
            return c != null && c.Orthographic;
        }

        public static void SetIsInitView(ModelView* view, bool initView)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.InitView = initView;
            }
        }

        public static bool IsInitView(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null && v.InitView;
        }

        public static void SetUpDataModel(ModelView* view, bool state)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.UpDataModel = state;
            }
        }

        public static bool GetUpDataModelState(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null && v.UpDataModel;
        }

        public static void SetUpDataCamera(ModelView* view, bool state)
        {
            ModelViewState v = V(view);
            if (v != null)
            {
                v.UpDataCamera = state;
            }
        }

        public static bool GetUpDataCameraState(ModelView* view)
        {
            ModelViewState v = V(view);
            return v != null && v.UpDataCamera;
        }

        // Faces

        public static GeometryAttribute* GetGeometryAttribute(Face* face, bool create)
        {
            FaceState f = NativeHeap.Get<FaceState>(face);
            if (f == null)
            {
                return null;
            }
            return f.Attribute != null ? (GeometryAttribute*)f.Attribute.Address : null;
        }

        public static GeoAttrTypeEnum GetGeometryAttributeType(GeometryAttribute* attribute)
        {
            GeometryAttributeState a = NativeHeap.Get<GeometryAttributeState>(attribute);
            return a != null ? a.Type : GeoAttrTypeEnum.M3D_GEOM_ATTRIB_UNKNOWN;
        }

        // Animation controller

        public static void Play(AnimationController* controller)
        {
            if (controller != null)
            {
                controller->m_state = 1;
            }
        }

        public static void Resume(AnimationController* controller)
        {
            if (controller != null)
            {
                controller->m_state = 1;
            }
        }

        public static void Reset(AnimationController* controller)
        {
            if (controller != null)
            {
                controller->m_state = 0;
            }
        }

        public static void DestroyController(AnimationController* controller)
        {
            if (controller != null)
            {
                controller->m_state = 0;
            }
        }

        public static void DestroyParser(AnimationControlParser* parser)
        {
        }

        /// <summary>Frees a native object the engine allocated.</summary>
        public static void delete(void* p)
        {
            NativeHeap.Release(p);
        }
    }
}
