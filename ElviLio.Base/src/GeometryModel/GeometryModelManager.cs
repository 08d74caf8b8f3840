/*
 * Keeps a tree of geometry objects under one root group and mirrors each add or remove into a
 * native geometry manager built on the view control's viewer. The constructor names the root and
 * subscribes to the viewer's geometry-loaded callback, which parses the JSON through a
 * GeometryReader and then raises GeometryLoadedEvent. Scan bodies and base geometry follow
 * separate paths: scan bodies get a native pipe built, with access violations caught, while
 * points, lines, curves and NURBS go to the native manager by type. Virtual groups are nested
 * SGeoGroups that most searches recurse into, and new groups are inserted after the last existing
 * group so groups stay ahead of other children.
 */
#region 导入命名空间引用
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Security;
using M3DCLI;
using ElviLio.Base.Parameters;
#endregion

namespace ElviLio.Base.GeometryModel
{
    /// <summary>
    /// 几何模型管理器，用于绘制几何图形和导出几何数据
    /// </summary>
    public class GeometryModelManager
    {
        /// <summary>
        /// 几何加载事件
        /// </summary>
        /// <param name="geometryData">Json数据</param>
        /// <param name="isLoaded">是否加载成功</param>
        public delegate void GeometryLoadedHandler(string geometryData, bool isLoaded);
        /// <summary>
        /// Raised only from the viewer's geometry-loaded callback, and always with isLoaded set to
        /// true.
        /// </summary>
        public event GeometryLoadedHandler GeometryLoadedEvent;

        #region 成员
        /// <summary>
        /// ui控件
        /// </summary>
        private SViewControl sviewControl = null;
        /// <summary>
        /// 几何模型管理器
        /// </summary>
        private CLIGeometryManager cliGeoManager = null;
        /// <summary>
        /// 几何图形组
        /// </summary>
        private SGeoGroup geoRoot = null;
        #endregion

        #region 构造与析构
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sviewControl">视图控件</param>
        public GeometryModelManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            // Every later native add, remove and pipe build goes through this manager, so it must
            // be bound to the same viewer the control draws with.
            this.cliGeoManager = new CLIGeometryManager(sviewControl.GetNViewer());
            this.geoRoot = new SGeoGroup();
            // The root takes the control's UUID as its id, so a parentId equal to that UUID makes
            // the add and lookup methods target the root itself.
            this.geoRoot.SetID(sviewControl.GetUUID());
            this.geoRoot.SetName("基本几何");
            // The Chinese name is set first and then replaced only when the language setting is
            // English.
            if (SViewDesignerParameters.strLanguage == CSView.Language.EN)
                this.geoRoot.SetName("Basic Geometry");
            // Each call to AddSectionLoadedEvent adds another subscription of the same handler, so
            // calling it again would make one callback parse the JSON more than once.
            AddSectionLoadedEvent();
        }
        /// <summary>
        /// 析构
        /// </summary>
        ~GeometryModelManager()
        {
        }
        #endregion

        #region 几何？
        /// <summary>
        /// Does nothing when no view control is set.
        /// </summary>
        public void AddSectionLoadedEvent()
        {
            if (sviewControl != null)
            {
                sviewControl.GetNViewer().GetCallbackManager().GeometryLoadedEvent += GeometryModelManager_GeometryLoadedEvent;
            }
        }
        /// <summary>
        /// 几何数据加载事件响应
        /// </summary>
        private void GeometryModelManager_GeometryLoadedEvent(CLICallbackManager callbackManager, string geometryData)
        {
            // The reader receives the manager that the control returns, together with the
            // control's ReadFilePath, and builds the geometry from the JSON text.
            GeometryReader geometryReader = new GeometryReader(sviewControl.GetGeometryModelManager(), sviewControl.ReadFilePath);
            geometryReader.InitGeometryByJsonString(geometryData);
            // The viewer's loaded flag is set after parsing and before subscribers are notified,
            // so handlers already see it set.
            sviewControl.GetNViewer().SetIsGeometryLoad(true);

            // With no subscribers the null-conditional call does nothing.
            GeometryLoadedEvent?.Invoke(geometryData, true);
        }
        /// <summary>
        /// 获取几何图形组
        /// </summary>
        /// <returns>几何图形组</returns>
        public SGeoGroup GetRoot()
        {
            return this.geoRoot;
        }
        /// <summary>
        /// 增加几何图形
        /// </summary>
        /// <param name="data">几何图形</param>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public bool AddGeoDataTreeRoot(object data)
        {
            // Stays true unless the pipe build raises an access violation. The base-data branch
            // always returns true.
            bool ret = true;
            if (data is ScanBody)
            {
                ScanBody scanBody = (ScanBody)data;
                // A scan body the model manager already holds skips tree insertion and all native
                // work, but it is still cached below.
                if (!sviewControl.ModelManager.hasScanBody(scanBody))
                {
                    // The body is attached and parented before the pipe is built, so it stays in
                    // the tree and continues to the save or add step even when MakePipe fails.
                    this.geoRoot.addChildren(scanBody);
                    scanBody.SetParentID(this.geoRoot.GetID());
                    try
                    {
                        // MakePipe runs native code that can raise an access violation. The
                        // HandleProcessCorruptedStateExceptions attribute on this method lets the
                        // catch below receive it, and the failure is reported through the return
                        // value.
                        this.cliGeoManager.MakePipe(scanBody);
                    }
                    catch (AccessViolationException e)
                    {
                        Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                        ret = false;
                    }

                    // A body flagged for saving is put under a new scan-body root in the model
                    // manager. Any other body is registered directly with the native geometry
                    // manager.
                    if (scanBody.GetIsSaveModel())
                    {
                        SModel modelroot = sviewControl.ModelManager.CreateScanBodyRoot();
                        sviewControl.ModelManager.AddTo(scanBody, modelroot);
                    }
                    else
                    {
                        cliGeoManager.AddScanBody(scanBody);
                    }
                }
                // Caching runs even when the body was already present and nothing was added.
                sviewControl.NativeShapeManager.Cache(scanBody);  
            }
            else if (data is SBaseGeoData)
            {
                var baseData = (SBaseGeoData)data;
                // A group is inserted at the index just after the last existing group. For
                // example, children [G, G, P] give an index of 2, so the result is [G, G, G', P].
                if (ShapeType.VIRTUAL_GROUP == baseData.GetType())
                {             
                    geoRoot.insertChildren(getGroupCount(geoRoot), data);
                }
                else
                {
                    this.geoRoot.addChildren(data);
                }

                baseData.SetParentID(this.geoRoot.GetID());

                // A virtual group matches none of AddGeoData's type branches, so for a group this
                // only caches it.
                AddGeoData(data as SBaseGeoData);
            }
            return ret;
        }

        /// <summary>
        /// On a missing or empty root this returns false without calling findChild.
        /// </summary>
        public bool FindGeoDataFromTreeRoot(SShape shape)
        {
            //非线面体添加是否重复校验
            if (this.geoRoot == null || this.geoRoot.getChildCount() <= 0)
                return false;
            return this.geoRoot.findChild(shape);
        }

        /// <summary>
        /// 删除几何图形
        /// </summary>
        /// <param name="data">几何图形</param>
        public void RemoveGeoDataTreeRoot(object data)
        {
            if (data is SBaseGeoData)
            {
                // For a group, the native data of every descendant is removed before the group
                // itself is detached.
                if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                    RemoveTreeData((SGeoGroup)data);
                this.RemoveGeoDataByID(geoRoot, ((SBaseGeoData)data).GetID());
                this.RemoveGeoData(data as SBaseGeoData);
            }
            else if (data is ScanBody)
            {
                // A scan body is detached from the tree, deleted from the model manager and then
                // removed natively. The refresh below runs for every branch, including when data
                // is of neither type.
                RemoveGeoDataByID(geoRoot, ((ScanBody)data).GetID());
                sviewControl.ModelManager.Delete(((ScanBody)data), true);
                cliGeoManager.RemoveScanBody((ScanBody)data);
            }
            sviewControl.Refresh();
        }
        /// <summary>
        /// 增加几何图形
        /// </summary>
        /// <param name="data">几何图形</param>
        public void AddGeoData(SBaseGeoData data)
        {
            // A null argument is ignored. Types other than point, line, curve and NURBS reach no
            // native call but are still cached.
            if (cliGeoManager != null && data != null)
            {
                if (data.GetType() == ShapeType.SHAPETYPE_POINT)
                {
                    this.cliGeoManager.AddPoint(((SPoint)data));
                }
                else if (data.GetType() == ShapeType.SHAPETYPE_LINE)
                {
                    this.cliGeoManager.AddLine(((SLine)data));
                }
                else if (data.GetType() == ShapeType.SHAPETYPE_CURVE || data.GetType() == ShapeType.SHAPETYPE_NURBS)
                {
                    this.cliGeoManager.AddCurve(((SCurve)data));
                }

                sviewControl.NativeShapeManager.Cache(data);
            }
        }
        /// <summary>
        /// 创建扫描体
        /// </summary>
        /// <param name="name">扫描体名称</param>
        public ScanBody CreateScanBody(string name)
        {
            // The native manager creates the body. The name is replaced only when it is non-null,
            // and the default material is always applied. The body is not placed in the tree until
            // it is passed to AddGeoDataTreeRoot or AddGeoDataByID.
            ScanBody scanBody = cliGeoManager.CreateScanBody();
            if (name != null)
                scanBody.SetName(name);
            scanBody.SetMaterial(sviewControl.ResourceManager.DefaultMaterial);
            return scanBody;
        }
        /// <summary>
        /// Rebuilds the native pipe of an existing body. An access violation is only written to the
        /// console, and the caller gets no signal of it.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public void UpdateScanBody(ScanBody scanBody)
        {
            if (scanBody != null && cliGeoManager != null)
            {
                try
                {
                    cliGeoManager.MakePipe(scanBody);
                }
                catch (AccessViolationException e)
                {
                    Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                }
            }
        }
        /// <summary>
        /// 删除几何图形
        /// </summary>
        /// <param name="data">几何图形</param>
        public bool RemoveGeoData(SBaseGeoData data)
        {
            // ret is never set to true, so this returns false on every path.
            bool ret = false;
            if (cliGeoManager == null || data == null)
            {
                return ret;
            }
            if (data.GetType() == ShapeType.SHAPETYPE_POINT)
            {
                this.cliGeoManager.RemovePoint(((SPoint)data));
            }
            else if (data.GetType() == ShapeType.SHAPETYPE_LINE)
            {
                this.cliGeoManager.RemoveLine(((SLine)data));
            }
            else if (data.GetType() == ShapeType.SHAPETYPE_CURVE || data.GetType() == ShapeType.SHAPETYPE_NURBS)
            {
                this.cliGeoManager.RemoveCurve(((SCurve)data));
            }
            return ret;
        }
        /// <summary>
        /// 获取指定类型的几何数据
        /// </summary>
        /// <param name="types">几何类型列表</param>
        /// <returns>几何数据列表</returns>
        public List<SBaseGeoData> GetGeoData(List<int> types)
        {
            // Only the root's direct children are examined, and they match when the integer value
            // of their shape type is in the list. Nested groups are not searched.
            List<SBaseGeoData> geoData = new List<SBaseGeoData>();
            ArrayList arrayList = this.geoRoot.GetChildrenList();
            foreach (SBaseGeoData data in arrayList)
            {
                if (types.Contains((int)data.GetType()))
                    geoData.Add(data);
            }
            return geoData;
        }
        /// <summary>
        /// 获取指定类型的几何数据
        /// </summary>
        /// <param name="types">几何类型</param>
        /// <returns>几何数据列表</returns>
        public List<object> GetGeoData(int types)
        {
            List<object> geoData = new List<object>();
            // The recursive overload fills the list depth-first through nested virtual groups.
            GetGeoData(geoRoot, ref geoData, types);
            return geoData;
        }
        /// <summary>
        /// 获取指定类型的几何数据
        /// </summary>
        /// <param name="types">几何类型</param>
        /// <returns>几何数据</returns>
        private void GetGeoData(SGeoGroup group, ref List<object> list, int types)
        {
            ArrayList arrayList = group.GetChildrenList();
            foreach (object data in arrayList)
            {
                // Scan bodies are leaves. A group whose own type matches is added and not
                // descended into, so asking for VIRTUAL_GROUP returns top-level groups only.
                if (data is ScanBody)
                {
                    if (types == (int)((ScanBody)data).GetType())
                        list.Add(data);
                }
                else if (data is SBaseGeoData)
                {
                    if (types == (int)((SBaseGeoData)data).GetType())
                        list.Add(data);
                    else if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                        GetGeoData((SGeoGroup)data, ref list, types);
                }
            }
        }
        /// <summary>
        /// Counts only the root's direct children, with no recursion into groups.
        /// </summary>
        public int getRootChildrenCout(ShapeType type)
        {
            return getDirChildrenCout(geoRoot, type);
        }
        public int getDirChildrenCout(SGeoGroup group, ShapeType type)
        {
            int count = 0;
            ArrayList arrayList = group.GetChildrenList();
            foreach (object data in arrayList)
            {
                if (data is ScanBody)
                {
                    if (((ScanBody)data).GetType() == type)
                        count++;
                }
                else if (data is SBaseGeoData)
                {
                    if (((SBaseGeoData)data).GetType() == type)
                        count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The item is first detached wherever it sits, which also removes native data for points,
        /// lines and curves. Its parent is then looked up. dataId stays 0 when data is neither
        /// type.
        /// </summary>
        public void MoveTo(ulong parentId, object data)
        {
            ulong dataId = 0;
            if (data is ScanBody)
            {
                dataId = ((ScanBody)data).GetID();
            }
            else if (data is SBaseGeoData)
            {
                dataId = ((SBaseGeoData)data).GetID();
            }
            RemoveGeoDataByID(dataId);
            object parent = GetGeoDataByID(parentId);
            // A scan body already held by the model manager is attached directly to a group parent
            // without native work. Every other case goes through AddGeoDataByID, which may rebuild
            // native data.
            if (data is ScanBody && parent is SGeoGroup && sviewControl.ModelManager.hasScanBody((ScanBody)data))
            {
                ((ScanBody)data).SetParentID(parentId);
                ((SGeoGroup)parent).addChildren(data);
            }
            else
                AddGeoDataByID(geoRoot, parentId, data);
        }

        /// <summary>  
        /// 获取指定节点的子节点列表  
        /// </summary>  
        /// <param name="group">节点</param>
        /// <returns>子节点列表</returns>  
        public List<object> GetChildList(SGeoGroup group)
        {
            // The returned list is new, so adding to or removing from it leaves the group's own
            // children unchanged.
            List<object> geoData = new List<object>();
            ArrayList arrayList = group.GetChildrenList();
            foreach (var g in arrayList)
            {
                geoData.Add(g);
            }
            return geoData;
        }
        /// <summary>
        /// 通过指定ID获取几何信息
        /// </summary>
        /// <param name="id">指定父节点所在的几何Id</param>
        /// <returns>几何信息</returns>
        public object GetGeoDataByID(ulong id)
        {
            // A depth-first search from the root. An id equal to the root's id returns the root
            // itself.
            return GetGeoDataByID(geoRoot, id);
        }
        /// <summary>
        /// 通过指定ID获取几何信息
        /// </summary>
        /// <param name="group">当前几何信息</param>
        /// <param name="id">指定父节点Id</param>
        /// <returns>几何信息</returns>
        private object GetGeoDataByID(SGeoGroup group, ulong id)
        {
            object ret = null;
            // A group's own id is checked before any of its children.
            if (id == group.GetID())
            {
                ret = group;
            }
            else
            {
                ArrayList arrayList = group.GetChildrenList();
                foreach (object data in arrayList)
                {
                    if (data is ScanBody)
                    {
                        if (id != ((ScanBody)data).GetID())
                            continue;
                        ret = data;
                        break;
                    }
                    else if (data is SBaseGeoData)
                    {
                        if (id == ((SBaseGeoData)data).GetID())
                        {
                            ret = data;
                            break;
                        }
                        else if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                        {
                            // Only virtual groups are descended into. The first match in child
                            // order wins, so with duplicate ids the earlier subtree is found.
                            ret = GetGeoDataByID(((SGeoGroup)data), id);
                            if (ret != null)
                                break;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 通过指定父ID增加几何信息
        /// </summary>
        /// <param name="id">指定父节点ID</param>
        /// <param name="data">当前几何信息</param>
        /// <returns>是否成功</returns>
        public bool AddGeoDataByID(ulong parentId, object data)
        {
            // Returns false when no group in the tree has parentId.
            return AddGeoDataByID(geoRoot, parentId, data);
        }
        /// <summary>
        /// 通过指定父ID增加几何信息
        /// </summary>
        /// <param name="id">指定父节点ID</param>
        /// <returns>是否成功</returns>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        private bool AddGeoDataByID(SGeoGroup parent, ulong parentId, object data)
        {
            // Guards against a null group, and ends the recursion for one.
            if (parent == null)
            {
                return false;
            }
            if (parentId == parent.GetID())
            {
                if (data is ScanBody)
                {
                    // A body the model manager already holds returns true without being attached
                    // or given native data.
                    if (!sviewControl.ModelManager.hasScanBody(data as ScanBody))
                    {
                        (data as ScanBody).SetParentID(parentId);
                        // If the pipe build fails, the body keeps its new parent id but is not
                        // attached. The false result makes the calling level keep searching
                        // sibling groups.
                        try
                        {
                            this.cliGeoManager.MakePipe(((ScanBody)data));
                        }
                        catch (AccessViolationException e)
                        {
                            Console.WriteLine(" 0xC0000005 exception:" + e.ToString());
                            return false;
                        }
                        // The body is added natively, then to the tree, then cached. Unlike
                        // AddGeoDataTreeRoot, this path ignores GetIsSaveModel.
                        cliGeoManager.AddScanBody(data as ScanBody);
                        parent.addChildren(data);
                        sviewControl.NativeShapeManager.Cache((data as ScanBody));
                    }
                    return true;
                }
                else if (data is SBaseGeoData)
                {
                    SBaseGeoData _data = data as SBaseGeoData;
                    _data.SetParentID(parentId);
                    // Uses the same group-first ordering as the root insert, via getGroupCount on
                    // this parent.
                    if (ShapeType.VIRTUAL_GROUP == _data.GetType())
                    {
                        parent.insertChildren(getGroupCount(parent), _data);
                    }
                    else
                    {
                        parent.addChildren(data);
                    }
                    AddGeoData(_data);//添加几何数据到native中
                }

                // Also returns true when data is neither type, even though nothing was attached.
                return true;
            }
            else
            {
                // Only virtual-group children are searched, and the first subtree that accepts the
                // item ends the search.
                ArrayList arrayList = parent.GetChildrenList();
                foreach (object o in arrayList)
                {
                    if (o is SBaseGeoData)
                    {
                        if (((SBaseGeoData)o).GetType() == ShapeType.VIRTUAL_GROUP)
                        {
                            if (AddGeoDataByID(((SGeoGroup)o), parentId, data))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        public bool RemoveGeoDataByID(ulong id)
        {
            return RemoveGeoDataByID(geoRoot, id);
        }
        /// <summary>
        /// 通过指定ID删除几何信息
        /// </summary>
        /// <param name="id">指定节点ID</param>
        /// <returns>是否成功</returns>
        private bool RemoveGeoDataByID(SGeoGroup parent, ulong id)
        {
            // Children are scanned in order and each group is searched before its later siblings,
            // so a match inside an earlier group is removed first.
            bool ret = false;
            object dirData = null;
            ArrayList arrayList = parent.GetChildrenList();
            foreach (object data in arrayList)
            {
                if (data is ScanBody)
                {
                    if (id != ((ScanBody)data).GetID())
                        continue;
                    dirData = data;
                    break;
                }
                else if (data is SBaseGeoData)
                {
                    if (id == ((SBaseGeoData)data).GetID())
                    {
                        dirData = data;
                        break;
                    }
                    else if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                    {
                        // A successful removal inside a nested group returns immediately, because
                        // the match was already detached there.
                        if (RemoveGeoDataByID(((SGeoGroup)data), id))
                            return true;
                    }
                }
            }
            if (dirData != null)
            {
                // The matched child is detached only after the loop has ended.
                parent.removeChildren(dirData);
                // Only base data has its native copy removed here. Scan bodies are only detached,
                // and RemoveGeoDataTreeRoot removes their native copy separately.
                if (dirData is SBaseGeoData)
                    RemoveGeoData((SBaseGeoData)dirData);
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// 关闭视图控件
        /// </summary>
        public void Close()
        {
            // The native removal walks the tree, so it must run before RemoveAll empties the root.
            // RemoveAllData then clears whatever native data remains.
            RemoveTreeData(this.geoRoot);
            geoRoot.RemoveAll();
            cliGeoManager.RemoveAllData();
        }
        /// <summary>
        /// 移除树形数据
        /// </summary>
        /// <param name="group">树形结构结点</param>
        private void RemoveTreeData(SGeoGroup group)
        {
            // Nested groups are cleared before their parent's own RemoveGeoData, which does
            // nothing natively for groups. The tree structure itself is left unchanged here.
            ArrayList list = group.GetChildrenList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is SBaseGeoData)
                {
                    SBaseGeoData baseGeoData = (SBaseGeoData)list[i];
                    if (baseGeoData.GetType() == ShapeType.VIRTUAL_GROUP)
                        RemoveTreeData((SGeoGroup)baseGeoData);
                    RemoveGeoData(baseGeoData);
                }
                else if (list[i] is ScanBody)
                {
                    cliGeoManager.RemoveScanBody((ScanBody)list[i]);
                }
            }
        }
        /// <summary>
        /// 设置是否可见
        /// </summary>
        /// <param name="visible">是否可见</param>
        public void SetGeoDataVisible(bool visible)
        {
            // Affects points, lines, curves and NURBS only. Scan bodies are handled by
            // SetScanbodyVisiBle.
            SetGeoDataVisible(geoRoot, visible);
        }

        public void SetScanbodyVisiBle(bool visible)
        {
            SetScanBodyVisible(geoRoot, visible);
        }
        /// <summary>
        /// 设置是否可见
        /// </summary>
        /// <param name="visible">是否可见</param>
        private void SetGeoDataVisible(SGeoGroup group, bool visible)
        {
            ArrayList arrayList = group.GetChildrenList();
            foreach (object data in arrayList)
            {
                if (data is SBaseGeoData)
                {
                    // A group is recursed into first, and then falls through all the type checks
                    // below because it matches none of them.
                    if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                    {
                        SetGeoDataVisible((SGeoGroup)data, visible);
                    }
                    if (((SBaseGeoData)data).GetType() == ShapeType.SHAPETYPE_POINT)
                    {
                        ((SPoint)data).SetVisible(visible);
                    }
                    else if (ShapeType.SHAPETYPE_LINE == ((SBaseGeoData)data).GetType())
                    {
                        ((SLine)data).SetVisible(visible);
                    }
                    else if (ShapeType.SHAPETYPE_CURVE == ((SBaseGeoData)data).GetType() ||
                        ShapeType.SHAPETYPE_NURBS == ((SBaseGeoData)data).GetType())
                    {
                        ((SCurve)data).SetVisible(visible);
                    }
                }
            }
        }

        /// <summary>
        /// Only scan bodies change visibility, reached through any depth of virtual groups.
        /// </summary>
        private void SetScanBodyVisible(SGeoGroup group, bool visible)
        {
            ArrayList arrayList = group.GetChildrenList();
            foreach (object data in arrayList)
            {
                if (data is SBaseGeoData)
                {
                    if (((SBaseGeoData)data).GetType() == ShapeType.VIRTUAL_GROUP)
                    {
                        SetScanBodyVisible((SGeoGroup)data, visible);
                    }
                }
                else if (data is ScanBody)
                {
                    ((ScanBody)(data)).SetVisible(visible);
                }
            }
        }

        /// <summary>
        /// Returns the index just past the last virtual group among the direct children, not the
        /// number of groups. For [G, P, G, L] it returns 3, and with no groups it returns 0, so an
        /// inserted group goes to the front.
        /// </summary>
        public int getGroupCount(SGeoGroup group)
        {
            int count = 0;
            ArrayList arrayList = group.GetChildrenList();
            for (int i = 0; i < arrayList.Count; i++)
            {
                if (arrayList[i] is SBaseGeoData)
                {
                    if (((SBaseGeoData)arrayList[i]).GetType() == ShapeType.VIRTUAL_GROUP)
                    {
                        count = i + 1;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// 请求终端几何信息
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void RequestGeometry(string filePath)
        {
            // Forwards the file path to the viewer; this method itself does not change the tree.
            this.sviewControl.GetNViewer().RequestGeometry(filePath);
        }
        #endregion
    }
}
