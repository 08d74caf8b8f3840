/*
 * Keeps two lookup indexes over the viewer's native shapes: one maps a numeric shape id to its
 * shape, and the other maps a name stem to the models filed under it. Cache and UnCache walk a
 * model tree. They register or drop each model, and optionally its bodies, faces and edges. Every
 * model newly cached also gets a handler on its LodSwithed event, which caches it again after a
 * level-of-detail reload. Lookups go by exact id, by name stem, or by a case-insensitive substring
 * search over the live model tree from the control's top model. Both indexes are plain
 * dictionaries with no locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// SView模型缓存管理器
    /// </summary>
    public class NativeShapeManager
    {
        /// <summary>
        /// Owning control; it supplies the IsSaveModelName switch and the top model used by fuzzy
        /// search.
        /// </summary>
        private SViewControl sviewControl;

        /// <summary>
        /// Reached for non-model shapes, because Cache and UnCache call it with a variable typed
        /// SShape. A shape whose id is already present is skipped, so the first shape with a given
        /// id is the one kept.
        /// </summary>
        private void CacheSingle(SShape shape)
        {
            if (!NativeShapeCache.ContainsKey(shape.GetID()))
                NativeShapeCache.Add(shape.GetID(), shape);
        }

        private void CacheSingle(SModel model)
        {
            // Null is ignored; the model overload is only reached from Cache with a cast result.
            if (model != null)
            {
                if (!NativeShapeCache.ContainsKey(model.GetID()))
                {
                    NativeShapeCache.Add(model.GetID(), model);
                    // The name index is filled only when the control's parameters ask for it, so
                    // GetShapeByName returns null for every name when the flag is off.
                    if (sviewControl.GetParameters().IsSaveModelName)
                        SaveModelByModelNam(model);

                    // Subscribing inside the id check means a model already cached is not
                    // subscribed twice.
                    model.LodSwithed += LodSwitched;
                }

                // This runs even when the model id was already present. A body already in the
                // cache is skipped together with all its faces and edges.
                if (SViewParameters.UseBodyObject && model.GetBodies() != null)
                {
                    foreach (SBody body in model.GetBodies())
                    {
                        if (!NativeShapeCache.ContainsKey(body.GetID()))
                        {
                            NativeShapeCache.Add(body.GetID(), body);
                            if (body.GetFaces() != null)
                            {
                                foreach (SFace face in body.GetFaces())
                                {
                                    if (!NativeShapeCache.ContainsKey(face.GetID()))
                                        NativeShapeCache.Add(face.GetID(), face);
                                }
                            }

                            if (body.GetEdges() != null)
                            {
                                foreach (SEdge edge in body.GetEdges())
                                {
                                    if (!NativeShapeCache.ContainsKey(edge.GetID()))
                                        NativeShapeCache.Add(edge.GetID(), edge);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With resub true the walk goes depth-first into every child model. Each child is cached
        /// before its own children. Non-model shapes are cached alone. Null is ignored.
        /// </summary>
        public void Cache(SShape shape, Boolean resub)
        {
            if (shape != null)
            {
                if (shape is SModel)
                {
                    SModel model = shape as SModel;
                    CacheSingle(model);

                    if (resub)
                    {
                        if (model.GetChildren() != null)
                        {
                            // The foreach casts each child to SModel, so children are expected to
                            // be models.
                            foreach (SModel child in model.GetChildren())
                                Cache(child, resub);
                        }
                    }
                }
                else
                    CacheSingle(shape);
            }
        }

        /// <summary>
        /// Id index: shape id to shape; Cache and AddShape fill it.
        /// </summary>
        private Dictionary<ulong, SShape> _nativeShapeCache = new Dictionary<ulong, SShape>();
        /// <summary>
        /// Name index: the part of a model name before its first dot, mapped to every model filed
        /// under that stem.
        /// </summary>
        private Dictionary<string, List<SShape>> _nativeShapeCacheName = new Dictionary<string, List<SShape>>();

        public NativeShapeManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        private void UnCacheSingle(SShape shape)
        {
            // Plain shapes leave only their own id; nothing below them is touched.
            if ((shape != null) && NativeShapeCache.ContainsKey(shape.GetID()))
                NativeShapeCache.Remove(shape.GetID());
        }

        /// <summary>
        /// Removes bodies, faces and edges from the id cache.
        /// </summary>
        private void UnCacheSingle(SModel model)
        {
            if ((model != null) && NativeShapeCache.ContainsKey(model.GetID()))
            {
                NativeShapeCache.Remove(model.GetID());
                // Unsubscribing here pairs with the subscription in CacheSingle. This is why
                // LodSwitched can cache the model again without stacking handlers.
                model.LodSwithed -= LodSwitched;

                if (SViewParameters.UseBodyObject && model.GetBodies() != null)
                {
                    foreach (SBody body in model.GetBodies())
                    {
                        // Dictionary.Remove on an absent key just returns false, so no ContainsKey
                        // check is needed here.
                        NativeShapeCache.Remove(body.GetID());
                        if (body.GetFaces() != null)
                        {
                            foreach (SFace face in body.GetFaces())
                                NativeShapeCache.Remove(face.GetID());
                        }

                        if (body.GetEdges() != null)
                        {
                            foreach (SEdge edge in body.GetEdges())
                                NativeShapeCache.Remove(edge.GetID());
                        }
                    }
                }

                if (sviewControl.GetParameters().IsSaveModelName)
                    UnSaveModelByModelNam(model);
            }
        }

        /// <summary>
        /// Children are visited only when the model itself was still in the id index. A model
        /// missing from the cache stops the walk, and its subtree is left as it is.
        /// </summary>
        public void UnCache(SShape shape, Boolean resub)
        {
            if (shape is SModel)
            {
                SModel model = shape as SModel;
                if ((model != null) && NativeShapeCache.ContainsKey(model.GetID()))
                {
                    UnCacheSingle(model);

                    if ((model.GetChildren() != null) && resub)
                    {
                        foreach (SModel child in model.GetChildren())
                            UnCache(child, resub);
                    }
                }
            }
            else
                UnCacheSingle(shape);
        }

        /// <summary>
        /// Empties both indexes; models keep their LodSwithed handlers, since no events are
        /// detached here.
        /// </summary>
        public void Clear()
        {
            NativeShapeCache.Clear();
            NativeShapeCacheName.Clear();
        }

        public SShape GetShape(ulong id)
        {
            if (NativeShapeCache.ContainsKey(id))
                return NativeShapeCache[id];

            return null;
        }


        public List<SShape> GetShapeByName(string name)
        {
            // The query goes through the same stem rule as the stored keys, so "gear.step" and
            // "gear.v2" both look up "gear".
            name = GetPatterName(name);
            if (NativeShapeCacheName.ContainsKey(name))
                return NativeShapeCacheName[name];

            return null;
        }

        public List<SShape> GetShapeByNameFuzzy(string name)
        {
            List<SShape> shapes = new List<SShape>();
            if (!string.IsNullOrEmpty(name))
                SearchModelByFuzzyName(sviewControl.GetTopModel(), shapes, name);
            // An empty result is turned into null, so callers test for null rather than for Count.
            if (shapes.Count == 0) shapes = null;

            return shapes;
        }

        /// <summary>
        /// Matching ignores case: the model name and the search text are both lowercased. A matching
        /// model is added without descending into its children.
        /// </summary>
        private void SearchModelByFuzzyName(SModel model, List<SShape> shapes, string name)
        {
            if (model != null)
            {
                if (model.GetName() != null&&model.GetName().ToLower().Contains(name.ToLower()))
                {
                    shapes.Add(model);
                    return;
                }
                if (model.GetChildren() != null)
                {
                    foreach (SModel d in model.GetChildren())
                    {
                        SearchModelByFuzzyName(d, shapes, name);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts at the first dot: "valve.body.prt" becomes "valve", and a name with no dot is
        /// returned as it is.
        /// </summary>
        private string GetPatterName(string name)
        {
            if (name.Contains("."))
                name = name.Substring(0, name.IndexOf('.'));
            return name;
        }

        public void AddShape(ulong key, SShape s)
        {
            if (s != null)
            {
                // Unlike Cache, the caller picks the key, which need not equal the shape's own id.
                if (!NativeShapeCache.ContainsKey(key))
                    NativeShapeCache.Add(key, s);
            }
        }

        public void AddShapeByName(string key, SShape s)
        {
            if (s != null)
            {
                List<SShape> list;
                if (!NativeShapeCacheName.TryGetValue(key, out list))
                    list = new List<SShape>();
                list.Add(s);
                // Writing the list back is needed only for a new key; an existing list was already
                // changed in place.
                NativeShapeCacheName[key] = list;
            }
        }

        public void RemoveShape(ulong key)
        {
            NativeShapeCache.Remove(key);
        }

        public void RemoveShapeByName(string key)
        {
            NativeShapeCacheName.Remove(key);
        }

        private void SaveModelByModelNam(SModel model)
        {
            String name = model.GetName();
            if (string.IsNullOrEmpty(name))
                return;

            name = GetPatterName(name);
            if (!NativeShapeCacheName.ContainsKey(name))
            {
                List<SShape> list = new List<SShape>() { model };
                NativeShapeCacheName.Add(name, list);
            }
            else
            {
                if (NativeShapeCacheName.ContainsKey(name))
                    NativeShapeCacheName[name].Add(model);
            }
        }

        private void UnSaveModelByModelNam(SModel model)
        {
            String name = model.GetName();
            if (string.IsNullOrEmpty(name))
                return;

            name = GetPatterName(name);
            if (NativeShapeCacheName.ContainsKey(name))
            {
                // The whole entry for the stem goes, so every model sharing that name stem leaves
                // the name index at once.
                NativeShapeCacheName.Remove(name);
            }
        }

        public void UnCache(SModel model)
        {
            UnCache(model, true);
        }

        public void Cache(SShape shape)
        {
            Cache(shape, true);
        }

        public Dictionary<ulong, SShape> NativeShapeCache
        {
            get { return _nativeShapeCache; }
            set { _nativeShapeCache = value; }
        }

        public Dictionary<string, List<SShape>> NativeShapeCacheName
        {
            get { return _nativeShapeCacheName; }
            set { _nativeShapeCacheName = value; }
        }

        /// <summary>
        /// On a level-of-detail switch the model is dropped without its children, reloaded, and
        /// cached again. The fresh bodies, faces and edges then replace the old ones in the id
        /// index. Order matters: UnCache needs the old bodies to find their ids, and Cache needs
        /// the reloaded ones.
        /// </summary>
        private void LodSwitched(SModel sModel, Int32 iLevel)
        {
            UnCache(sModel, false);
            sModel.ReLoad(false);
            Cache(sModel, false);
        }
    }
}
