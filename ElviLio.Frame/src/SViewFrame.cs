/*
 * Exposes a 3D model viewer to a host through this WPF user control, working almost entirely
 * through the viewControl member and its managers. Host-facing methods take comma-separated id
 * lists or JSON text and return comma-joined ids or JSON, so a host can move notes, hotspots,
 * model views and gesture notes in and out as strings. Private Load* methods each read one kind of
 * side data (hotspots, geometry, section planes, lights, measures, annotations, groups) for the
 * model at viewControl.ReadFilePath, so that path must be set before they run. Most methods catch
 * every exception and return an error message, an empty string or null, or do nothing.
 * Transparency changes reuse a matching material, edit an unshared one in place, or clone a shared
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using System.Windows.Controls.Ribbon;


using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    /// <summary>
    /// SView三维模型浏览器容器类，用控件的形式添加给宿主；（WPF）
    /// </summary>

    public partial class SViewFrame : UserControl
    {
        /// <summary>
        /// WPF pack URI naming the SViewFrame assembly's component root, used as a base for
        /// addressing resources packed into that assembly.
        /// </summary>
        public const string SViewFrameUrl = "pack://application:,,,/SViewFrame;Component";
        AssemblyTreeViewModel _AssemblyTree = null;
        public String[] readPaths;
        public ReadProgressUI poressBarControl;
        private Progressbar porgessBar = null;
        public SViewFrameParameter _sviewFrameParameter = null;
        public string assemblyZipPath;

        public ElviLio.SViewUser.SViewUserParameter _sViewUserParameter;

        private ElviLio.Frame.Lisener.PropertyLisener _pageListener;
        public bool _isAssemblyConvert = false;

        public System.Windows.Threading.DispatcherTimer timer;
        private Point targetPoint;
        
        /// <summary>
        /// Stores the host form so that GetOCXFrom returns the same reference later.
        /// </summary>
        public void SetOCXFrom(OcxForm from)
        {
            OcxFrom = from;
        }
        public OcxForm GetOCXFrom()
        {
            return OcxFrom;
        }

        /// <summary>
        /// Parses annotation JSON through SNoteReader, redraws the view, then reports the creation
        /// id of every note the reader produced. For example, notes with ids 5 and 9 give "5,9",
        /// and JSON yielding no notes gives "". If anything throws, the exception message is
        /// returned in place of the id list, so a caller has to tell the two apart by content.
        /// </summary>
        public string LoadNoteFromString(string jsonString)
        {
            try
            {
                ElviLio.Base.Extern.SNoteReader noteReader = new ElviLio.Base.Extern.SNoteReader(viewControl);                
                noteReader.CreateAnnotationFromJSONString(jsonString);
                viewControl.Refresh();

                // The first id is written without a separator and each later one is prefixed with
                // a comma, so the result never starts or ends with a comma.
                string output = "";
                for (int i = 0; i < noteReader.readerNoteList.Count; i++)
                {
                    M3DCLI.SAnnotation a = noteReader.readerNoteList[i];
                    string value = a.GetCreateID().ToString();
                    if (i == 0)
                    {
                        output = value;
                    }
                    else
                    {
                        output = output + "," + value;
                    }
                }
                return output;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Serialises notes to JSON. The literal "All" exports every note in NoteManager; any other
        /// text is read as comma-separated numeric ids. On any exception, including a non-numeric
        /// id, the message text is returned instead of JSON.
        /// </summary>
        public string GetNoteJsonString(string noteIDs)
        {
            try
            {
                string json = "";
                // 批注写对象
                ElviLio.Base.Extern.SNoteWriter noteWriter = new ElviLio.Base.Extern.SNoteWriter(viewControl.NoteManager, viewControl.ReadFilePath);

                List<M3DCLI.SAnnotation> annotations = new List<M3DCLI.SAnnotation>();
                if(noteIDs.Equals("All"))
                {
                    annotations = viewControl.NoteManager.GetAnnotationList();
                }
                else
                {
                    // A regex split on a plain comma gives the same pieces as a literal split:
                    // "3,,7," becomes "3", "", "7", "". The empty pieces are skipped below, so
                    // only ids 3 and 7 are looked up.
                    string[] ids = System.Text.RegularExpressions.Regex.Split(noteIDs, ",");
                    foreach (string id in ids)
                    {
                        if (string.IsNullOrEmpty(id))
                            continue;

                        // Ids are parsed as unsigned 64-bit values. Text such as "abc" or "-1"
                        // makes Convert.ToUInt64 throw, and the catch below turns that into the
                        // returned message.
                        M3DCLI.SAnnotation note = viewControl.NoteManager.GetNote(Convert.ToUInt64(id));
                        annotations.Add(note);
                    }
                }
                
                json = noteWriter.GetNotesJSONString(annotations);              
                return json;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// 存储模型
        /// </summary>
        /// <returns></returns>
        public int SaveFile()
        {
            // Returns -1 when no model file is open. Otherwise it writes over the file at
            // ReadFilePath and returns 0 once Writer() returns. Exceptions from the writer are not
            // caught here and reach the caller.
            int iRet = 0;
            if (viewControl.ReadFilePath == null) return -1;
            // 保存
            ElviLio.Base.IO.FileWriter writer = new ElviLio.Base.IO.FileWriter(viewControl, viewControl.ReadFilePath, 0);
            writer.IsDesignerSave = false;
            writer.Writer();

            return iRet;
        }

        /// <summary>
        /// Reads the hotspot data stored for the open file into SHotSpotManager, then gives each
        /// hotspot a screen marker. Each marker is an image at the hotspot's saved position using
        /// red-ad.png at size 0.5, added to the temporary model set, with scaling and rotation
        /// turned off and drawn on top. Every hotspot's ID is then replaced with its image's ID,
        /// the same kind of id that CreateHostSpot and LoadHotSpotFromJson hand back. All failures
        /// are swallowed, leaving whatever was loaded before the error.
        /// </summary>
        private void LoadHotspot()
        {
            try
            {
                ElviLio.Base.SViewControl view = viewControl;
                string file = viewControl.ReadFilePath;
                if (view == null) return;

                ElviLio.SViewExtension.HotSpot.SHotSpotReader read = new ElviLio.SViewExtension.HotSpot.SHotSpotReader(view.SHotSpotManager, view.ReadFilePath);
                read.ReadHotspotFile();


                var hotSpotlist = view.SHotSpotManager.GetAllHotSpotList();

                foreach (var hotspot in hotSpotlist)
                {
                    M3DCLI.SImage hotspotImage = view.ModelManager.CreateImage();
                    // Stored positions are converted to float because Vector3 takes
                    // single-precision components.
                    SyriNex.Vector3 pos = new SyriNex.Vector3((float)hotspot.posX, (float)hotspot.posY, (float)hotspot.posZ);
                    // The marker picture is resolved against the application's base directory, so
                    // data\pic must ship next to the executable.
                    string path = AppDomain.CurrentDomain.BaseDirectory + @"data\pic\red-ad.png";
                    hotspotImage.SetImagePath(path);
                    hotspotImage.SetImageSize(pos, new SyriNex.Vector2(0.5f, 0.5f));
                    string name = "hotspot" + hotspotImage.GetID().ToString();
                    hotspotImage.SetName(name);
                    view.ModelManager.AddToTemp(hotspotImage);

                    hotspotImage.SetAllowScall(false);
                    hotspotImage.SetAllowRotate(false);
                    hotspotImage.SetInTopShow(true);
                    hotspot.hotspotImage = hotspotImage;
                    hotspot.ID = hotspotImage.GetID();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Places a hotspot at the model point under screen coordinates x and y. It creates a
        /// hotspot.png marker there at size 1 and records the current camera state in the hotspot:
        /// position, rotation quaternion, zoom and projection type. It then registers the hotspot
        /// with SHotSpotManager and returns its id as text. If anything throws, it returns ""
        /// rather than an id.
        /// </summary>
        public string CreateHostSpot(float x, float y, string name)
        {
            try
            {
                SyriNex.Vector3 pos = viewControl.GetNViewer().GetPickPosition(x, y, true);
                string path = AppDomain.CurrentDomain.BaseDirectory + @"data\pic\hotspot.png";
                M3DCLI.SImage hotspotImage = viewControl.ModelManager.CreateImage();
                hotspotImage.SetImagePath(path);
                hotspotImage.SetImageSize(pos, new SyriNex.Vector2(1, 1));
                string imageName = "hotspot" + hotspotImage.GetID().ToString();
                hotspotImage.SetName(imageName);
                viewControl.ModelManager.AddToTemp(hotspotImage);


                hotspotImage.SetAllowScall(false);
                hotspotImage.SetAllowRotate(false);
                hotspotImage.SetInTopShow(true);
                ElviLio.SViewExtension.HotSpot.SHotSpot hotspot = new ElviLio.SViewExtension.HotSpot.SHotSpot();
                hotspot.name = name;
                hotspot.hotspotImage = hotspotImage;
                // The hotspot's ID is taken from the marker image, which ties later id lookups to
                // the image created just above.
                hotspot.ID = hotspotImage.GetID();
                hotspot.posX = pos.m_x;
                hotspot.posY = pos.m_y;
                hotspot.posZ = pos.m_z;

                SyriNex.Vector3 posCamera = new SyriNex.Vector3();
                SyriNex.Vector3 zoomCamera = new SyriNex.Vector3();
                SyriNex.Quaternion rotationCamera = new SyriNex.Quaternion();
                // The three camera objects are created empty and only read after this call, so
                // GetCameraStates is expected to fill them in place.
                viewControl.GetCameraStates(posCamera, rotationCamera, zoomCamera);

                hotspot.cameraPositionX = posCamera.m_x;
                hotspot.cameraPositionY = posCamera.m_y;
                hotspot.cameraPositionZ = posCamera.m_z;

                hotspot.cameraRotationX = rotationCamera.m_x;
                hotspot.cameraRotationY = rotationCamera.m_y;
                hotspot.cameraRotationZ = rotationCamera.m_z;
                hotspot.cameraRotationW = rotationCamera.m_w;

                hotspot.cameraZoomX = zoomCamera.m_x;
                hotspot.cameraZoomY = zoomCamera.m_y;
                hotspot.cameraZoomZ = zoomCamera.m_z;

                hotspot.cameraProjectionType = viewControl.GetCameraProjectionType();

                viewControl.SHotSpotManager.AddHotspot(hotspot);

                return hotspot.GetID().ToString();
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Replaces a hotspot's marker picture. An unknown id yields null, and the ?. operator then
        /// skips the call. A path that does not exist on disk leaves the current picture unchanged.
        /// </summary>
        public void SetHotSpotImage(int id, string imagePath)
        {
            var hotspot = viewControl.SHotSpotManager.GetHotspot(id);
            if (System.IO.File.Exists(imagePath))
            {
                hotspot?.hotspotImage.SetImagePath(imagePath);
            }
        }


        /// <summary>
        /// Returns false and removes nothing when the id is unknown or the hotspot has no marker
        /// image. Otherwise the marker is taken out of the temporary model set first, then the
        /// hotspot record is deleted, and true is returned.
        /// </summary>
        public bool DeleteHostSpot(int id)
        {
            var hotspot = viewControl.SHotSpotManager.GetHotspot(id);
            if (hotspot?.hotspotImage != null)
            {
                viewControl.ModelManager.DeleteFromTemp(hotspot.hotspotImage);
                viewControl.SHotSpotManager.DeleteHotspot(hotspot);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exports hotspots as JSON using the same "All" or comma-separated id convention as
        /// GetNoteJsonString. Here ids are parsed as 32-bit signed integers, and any exception
        /// makes the method return null rather than a message.
        /// </summary>
        public string GetHotSpotJsonString(string hotSpotId)
        {
            try
            {
                string json = "";
                // 热点写对象
                var hotspotWriter = new ElviLio.SViewExtension.HotSpot.SHotspotWriter(viewControl.SHotSpotManager, viewControl.ReadFilePath, viewControl.ReadFilePath);

                List<ElviLio.SViewExtension.HotSpot.SHotSpot> hotSpots = new List<ElviLio.SViewExtension.HotSpot.SHotSpot>();
                if (hotSpotId.Equals("All"))
                {
                    hotSpots = viewControl.SHotSpotManager.GetAllHotSpotList();
                }
                else
                {
                    string[] ids = System.Text.RegularExpressions.Regex.Split(hotSpotId, ",");
                    foreach (string id in ids)
                    {
                        if (string.IsNullOrEmpty(id))
                            continue;

                        var hotSpot = viewControl.SHotSpotManager.GetHotspot(Convert.ToInt32(id));
                        hotSpots.Add(hotSpot);
                    }
                }

                json = hotspotWriter.GetHotSpotJson(hotSpots);
                return json;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds hotspots from JSON and then creates a marker for each one in the same way as
        /// CreateHostSpot, using hotspot.png at size 1. The reader gets an empty file path because
        /// its data comes from jsonString rather than from a file. Each hotspot's ID is overwritten
        /// with its marker image's ID before the ids are listed. Two hotspots whose images get ids
        /// 12 and 13 return "12,13". On failure the exception message is returned.
        /// </summary>
        public string LoadHotSpotFromJson(string jsonString)
        {
            try
            {
                ElviLio.SViewExtension.HotSpot.SHotSpotReader read = new ElviLio.SViewExtension.HotSpot.SHotSpotReader(viewControl.SHotSpotManager, "");
                read.CreateHotSpotFromJson(jsonString);
                viewControl.Refresh();


                foreach (var hotspot in read.hotSpotList)
                {
                    M3DCLI.SImage hotspotImage = viewControl.ModelManager.CreateImage();
                    SyriNex.Vector3 pos = new SyriNex.Vector3((float)hotspot.posX, (float)hotspot.posY, (float)hotspot.posZ);
                    string path = AppDomain.CurrentDomain.BaseDirectory + @"data\pic\hotspot.png";
                    hotspotImage.SetImagePath(path);
                    hotspotImage.SetImageSize(pos, new SyriNex.Vector2(1, 1));
                    string name = "hotspot" + hotspotImage.GetID().ToString();
                    hotspotImage.SetName(name);
                    viewControl.ModelManager.AddToTemp(hotspotImage);

                    hotspotImage.SetAllowScall(false);
                    hotspotImage.SetAllowRotate(false);
                    hotspotImage.SetInTopShow(true);
                    hotspot.hotspotImage = hotspotImage;
                    hotspot.ID = hotspotImage.GetID();
                }
                // 记录生成ID
                string output = "";
                for (int i = 0; i < read.hotSpotList.Count; i++)
                {
                    ElviLio.SViewExtension.HotSpot.SHotSpot a = read.hotSpotList[i];
                    string value = a.GetID().ToString();
                    if (i == 0)
                    {
                        output = value;
                    }
                    else
                    {
                        output = output + "," + value;
                    }
                }
                return output;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 加载几何模型
        /// </summary>
        private void LoadGeometry()
        {
            ElviLio.Base.SViewControl view = viewControl;

            if (view == null || viewControl.ReadFilePath == null)
                return;

            try
            {
                // 读取几何模型文件
                ElviLio.Base.GeometryModel.GeometryReader reader = new ElviLio.Base.GeometryModel.GeometryReader(view.GetGeometryModelManager(), viewControl.ReadFilePath);
                reader.ReadGeometryFile();

                // 显示图元
                viewControl.Refresh();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 加载剖切
        /// </summary>
        private void LoadSectionPlane()
        {
            ElviLio.Base.SViewControl view = viewControl;
            if (view == null) return;

            try
            {
                ElviLio.Base.Extern.SectionReader sectionReader = new ElviLio.Base.Extern.SectionReader(view);
                sectionReader.ReadsectionFile();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the light data for the open file into LightManager. Every light in
        /// LightManager.Lights is then hidden, so lights start out invisible after a load,
        /// including any that were already present. Errors are swallowed.
        /// </summary>
        private void LoadLight()
        {
            ElviLio.Base.SViewControl view = viewControl;
            try
            {
                string file = viewControl.ReadFilePath;
                if (view == null) return;

                ElviLio.Base.Extern.SLightReader lightReader = new ElviLio.Base.Extern.SLightReader(view.LightManager, view.ReadFilePath);
                lightReader.ReadLightFile();

                var lightList = view.LightManager.Lights;
                foreach (var light in lightList)
                {
                    light.SetVisible(false);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// 将当前顶层模型存储到*svlx文件中
        /// </summary>
        /// <returns></returns>
        private bool SaveTopAssembleToSVLXFile(string strFilePath)
        {
            bool isSaveModel = false;
            if (viewControl == null)
                return isSaveModel;
            // 保存
            ElviLio.Base.IO.FileWriter writer = new ElviLio.Base.IO.FileWriter(viewControl, strFilePath, 0);
            writer.IsDesignerSave = false;
            writer.Writer();
            isSaveModel = true;

            return isSaveModel;
        }

        /// <summary>
        /// Adds each model view's preview image to an existing .svlx archive. The check is done
        /// only by extension and is case-sensitive, so "model.SVLX" returns without changes. The
        /// method also does nothing if the viewer's temp ViewImages folder does not exist. Archive
        /// errors are swallowed.
        /// </summary>
        private void SaveViewImagesToSVLXFile(string filePath)
        {
            #region 处理view预览图
            // The extension is the text after the last dot. For "C:\m.svlx" (length 9, last dot at
            // index 4) this is Substring(5, 4), which gives "svlx". A path with no dot gives
            // LastIndexOf -1, and the whole path is compared.
            string fileExtention = filePath.Substring(filePath.LastIndexOf('.') + 1,
                                                   filePath.Length - filePath.LastIndexOf('.') - 1);
            if ("svlx" != fileExtention)
                return;

            string folderpath = "";
            folderpath = viewControl.GetSViewTempPath();

            string imgFolderPath = folderpath + "\\ViewImages";

            if (!System.IO.Directory.Exists(imgFolderPath))
            {
                return;
            }

            try
            {
                // The archive at filePath is opened with UTF-8 entry names, updated, and written
                // back in place by Save().
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(filePath, System.Text.Encoding.UTF8))
                {
                    M3DCLI.SModel topModel = viewControl?.GetTopModel();
                    System.Collections.ArrayList modelViewList = topModel?.GetModelViewList();
                    if (modelViewList != null && modelViewList.Count > 0)
                    {
                        // ArrayList.ToArray(Type) returns a typed array, which is then cast to
                        // SModelView[].
                        M3DCLI.SModelView[] modelViews = modelViewList.ToArray(typeof(M3DCLI.SModelView)) as M3DCLI.SModelView[];
                        foreach (var modelView in modelViews)
                        {
                            // Preview images are expected to be named View_<view id>.png. Views
                            // without a matching file are skipped, so missing previews do not stop
                            // the others.
                            string imagePath = imgFolderPath + @"\View_" + modelView.GetID().ToString() + ".png";

                            if (!System.IO.File.Exists(imagePath))
                            {
                                continue;
                            }
                            // UpdateFile adds the image under the ViewImages directory of the
                            // archive or replaces an entry with the same name.
                            zip.UpdateFile(imagePath, "./ViewImages");
                        }
                    }

                    zip.Save();
                }

            }
            catch (Exception ex)
            {
            }
            #endregion
        }

        /// <summary>
        /// 加载测量
        /// </summary>
        private void LoadMeasure()
        {
            // Reads measures for the current view. All errors are swallowed.
            try
            {
                ElviLio.Base.Native.MeasureReader mr = new ElviLio.Base.Native.MeasureReader(viewControl);
                mr.ReadMeasureFile(false);
            }
            catch
            { 
            }
        }

        /// <summary>
        /// 加载批注
        /// </summary>
        private void LoadAnnotation()
        {
            try
            {
                string file = viewControl.ReadFilePath;
                if (viewControl == null) return;

                ElviLio.Base.Extern.SAnnotationReader r = new ElviLio.Base.Extern.SAnnotationReader(viewControl);
                r.ReadAnnotationFile();
            }
            catch
            { 
            }
        }

        // 加载分组
        private void LoadGroup()
        {
            if (viewControl == null)
                return;
            try
            {
                string readFilePath = viewControl.ReadFilePath;

                ElviLio.Base.Group.SGroupManager gmanager = viewControl.GroupManager;
                // 加载前先清空list
                gmanager.ClearGroupArray();

                // 读文件
                ElviLio.Base.Group.SGroupReader g = new ElviLio.Base.Group.SGroupReader(viewControl, gmanager, readFilePath);
                g.ReadGroupFile();

                // 加载完成，刷新分组列表
                groupViewList.LoadGroupList();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Targets a fixed Temp folder under the user's Documents folder (SpecialFolder.Personal),
        /// despite the variable name. The whole folder is deleted recursively only when it has at
        /// least one subfolder; a folder holding only files is kept. Errors are swallowed.
        /// </summary>
        private void ClearModelViewTemp()
        {
            try
            {
                string desktop = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                desktop += @"\HoteamSoft\SView\Temp";
                if (System.IO.Directory.Exists(desktop))
                {
                    System.IO.DirectoryInfo direction = new System.IO.DirectoryInfo(desktop);
                    if (direction.GetDirectories().Length != 0)
                    {
                        System.IO.Directory.Delete(desktop, true);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Applies one named viewer setting from string input. Unknown names are ignored. Values
        /// are parsed with Convert, so malformed text, such as "yes" for a boolean, throws to the
        /// caller.
        /// </summary>
        public void SetParameter(string name, string value)
        {
            switch (name)
            {
                case "DrawMode":
                    viewControl.SetDrawMode(Convert.ToInt32(value));
                    break;
                // ShowBox ignores the value argument and always sets draw mode 7.
                case "ShowBox":
                    // 选择模型时，显示线框包围盒  8 为0
                    viewControl.SetDrawMode(7);
                    break;
                case "MultiSelect":
                    viewControl.SetMulFrameSelect(Convert.ToBoolean(value));
                    break;
                case "UpDirection":
                    viewControl.SetModelUpDirection(Convert.ToInt32(value));
                    break;
                case "AutoSelectRotateCenter":
                    viewControl.IsDesignatedRotation = Convert.ToBoolean(value);
                    break;

            }
        }

        /// <summary>
        /// Returns the SVL paths of the currently selected shapes joined by commas, for example
        /// "p1,p2", or "" when nothing is selected.
        /// </summary>
        public string GetSelectedModelsId()
        {
            string ids = "";
            // 返回两个id 模型层次的路径；
            for (int i = 0; i < viewControl.Selector.GetShapes().Count; i++)
            {
                // ,间隔先客户端
                M3DCLI.SShape shape = viewControl.Selector.GetShapes()[i];
                string path = shape.GetSVLPath();
                if (i == 0)
                {
                    ids = path;
                }
                else
                    ids = ids + "," + path;
            }
            return ids;
        }

        /// <summary>
        /// Registers a MoveControlSelectionListener on the selector and then switches the viewer
        /// into drag-move operation. The dragger axis comes from type parsed as an integer, so
        /// non-numeric text throws after the listener has already been added.
        /// </summary>
        public void OpenSelectedMoveCommand(string type)
        {
            MoveControlSelectionListener listener = new MoveControlSelectionListener(this);
            if (listener != null)
            {
                viewControl.Selector.AddListener(listener);
            }
            // 拖动操作
            viewControl.SetWalkThrough(3);// 拖动操作  =2 旋转  =3
            viewControl.SetOperaType(1);
            viewControl.SetDraggerTransAxis(Convert.ToInt32(type));

        }

        /// <summary>
        /// Sets a shape's transparency without affecting other shapes. The shape's colour gets
        /// alpha as its alpha channel. If the shape has no material, an existing material with the
        /// same colour and alpha is reused when one exists; otherwise a new Phong material is
        /// created. If the shape has a material, one of the branches below runs, chosen by the
        /// material type.
        /// </summary>
        public void SetSingleModelTransparent(M3DCLI.SModel _shape, float alpha)
        {
            ElviLio.Base.SViewControl view = viewControl;

            SyriNex.Color color = _shape.GetColor();
            color.m_a = alpha;

            M3DCLI.SMaterial shapeMaterial = view.ResourceManager.GetMaterial(_shape);
            if (shapeMaterial == null)
            {
                // 同色同透明度的材质
                M3DCLI.SMaterial sameMaterial = null;
                bool isExisted = view.ResourceManager.IsMaterialExisted(ref sameMaterial, color, alpha);
                if (isExisted)
                {
                    _shape.SetMaterial(sameMaterial);
                }
                else
                {
                    // A GUID suffix keeps the new material's name distinct from every other
                    // material name in the ResourceManager.
                    string name = "material_phong_" + Guid.NewGuid().ToString();
                    M3DCLI.SPhongMaterial newMaterial = view.ResourceManager.GetOrCreateMaterial(name, M3DCLI.SMaterial.MaterialType_Phong) as M3DCLI.SPhongMaterial;

                    newMaterial.SetDiffuseColor(color);
                    newMaterial.SetOpacity(alpha);
                    _shape.SetMaterial(newMaterial);
                }
            }
            else
            {
                bool isExisted = false;
                bool isMaterialUsed = false;
                // The three branches cast to Phong, physics and MatCap materials respectively, and
                // each follows the same steps. Any other type value leaves the shape unchanged.
                switch (shapeMaterial.GetMaterialType())
                {
                    case 1:
                        M3DCLI.SPhongMaterial origionPhaseMaterial = shapeMaterial as M3DCLI.SPhongMaterial;

                        string tempMaterialName2 = "material_phong_" + Guid.NewGuid().ToString();
                        // A temporary clone carrying the new colour and opacity serves only as a
                        // probe to ask the ResourceManager whether an equivalent material already
                        // exists.
                        M3DCLI.SPhongMaterial tempPhaseMaterial = view.ResourceManager.GetOrCreateMaterial(tempMaterialName2, M3DCLI.SMaterial.MaterialType_Phong) as M3DCLI.SPhongMaterial;
                        tempPhaseMaterial.clone(origionPhaseMaterial);
                        tempPhaseMaterial.SetDiffuseColor(color);
                        tempPhaseMaterial.SetOpacity(alpha);

                        // 存在同构件，且材质的属性相同
                        M3DCLI.SMaterial sameMaterial2 = null;
                        isExisted = view.ResourceManager.IsMaterialExisted(ref sameMaterial2, tempPhaseMaterial, tempMaterialName2);
                        // The probe is removed right after the lookup and before any branch
                        // assigns a material, so it never stays in the resource manager or ends up
                        // on the shape.
                        view.ResourceManager.RemoveMaterial(tempMaterialName2);
                        if (isExisted)
                        {
                            _shape.SetMaterial(sameMaterial2);
                        }
                        else
                        {
                            M3DCLI.SModel model = view.GetTopModel();
                            // When the current material is also used by other parts of the top
                            // model, editing it would change their colour too. In that case a
                            // fresh clone gets the new colour, and only this shape is switched to
                            // it.
                            isMaterialUsed = view.ResourceManager.IsMaterialUsed(model, shapeMaterial, _shape);
                            if (isMaterialUsed)
                            {
                                // 材质被使用 创建新材质
                                string name = "material_phong_" + Guid.NewGuid().ToString();
                                M3DCLI.SPhongMaterial newMaterial = view.ResourceManager.GetOrCreateMaterial(name, M3DCLI.SMaterial.MaterialType_Phong) as M3DCLI.SPhongMaterial;
                                newMaterial.clone(origionPhaseMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                _shape.SetMaterial(newMaterial);
                            }
                            else
                            {
                                (shapeMaterial as M3DCLI.SPhongMaterial).SetDiffuseColor(color);
                                (shapeMaterial as M3DCLI.SPhongMaterial).SetOpacity(alpha);
                                _shape.SetMaterial(shapeMaterial);
                            }
                        }
                        break;
                    case 2:
                        M3DCLI.SPhysicsMaterial origionPhysicsMaterial = shapeMaterial as M3DCLI.SPhysicsMaterial;
                        string tempMaterialName3 = "material_pbr_" + Guid.NewGuid().ToString();
                        M3DCLI.SPhysicsMaterial tempPhysicsMaterial = view.ResourceManager.GetOrCreateMaterial(tempMaterialName3, M3DCLI.SMaterial.MaterialType_Pbr) as M3DCLI.SPhysicsMaterial;
                        tempPhysicsMaterial.clone(origionPhysicsMaterial);
                        tempPhysicsMaterial.SetDiffuseColor(color);
                        tempPhysicsMaterial.SetOpacity(alpha);

                        // 存在同构件，且材质的属性相同
                        M3DCLI.SMaterial sameMaterial3 = null;
                        isExisted = view.ResourceManager.IsMaterialExisted(ref sameMaterial3, tempPhysicsMaterial, tempMaterialName3);
                        view.ResourceManager.RemoveMaterial(tempMaterialName3);
                        if (isExisted)
                        {
                            _shape.SetMaterial(sameMaterial3);
                        }
                        else
                        {
                            M3DCLI.SModel model = view.GetTopModel();
                            isMaterialUsed = view.ResourceManager.IsMaterialUsed(model, shapeMaterial, _shape);
                            if (isMaterialUsed)
                            {
                                // 材质被使用 创建新材质
                                string name = "material_pbr_" + Guid.NewGuid().ToString();
                                M3DCLI.SPhysicsMaterial newMaterial = view.ResourceManager.GetOrCreateMaterial(name, M3DCLI.SMaterial.MaterialType_Pbr) as M3DCLI.SPhysicsMaterial;
                                newMaterial.clone(origionPhysicsMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                _shape.SetMaterial(newMaterial);
                            }
                            else
                            {
                                (shapeMaterial as M3DCLI.SPhysicsMaterial).SetDiffuseColor(color);
                                (shapeMaterial as M3DCLI.SPhysicsMaterial).SetOpacity(alpha);
                                _shape.SetMaterial(shapeMaterial);
                            }
                        }
                        break;
                    case 4:
                        M3DCLI.SMatCapMaterial origionMatCapMaterial = shapeMaterial as M3DCLI.SMatCapMaterial;
                        string tempMaterialName4 = "material_pbr_" + Guid.NewGuid().ToString();
                        M3DCLI.SMatCapMaterial tempMatCapMaterial = view.ResourceManager.GetOrCreateMaterial(tempMaterialName4, M3DCLI.SMaterial.MaterialType_MatCap) as M3DCLI.SMatCapMaterial;
                        tempMatCapMaterial.clone(origionMatCapMaterial);
                        tempMatCapMaterial.SetDiffuseColor(color);
                        tempMatCapMaterial.SetOpacity(alpha);

                        // 存在同构件，且材质的属性相同
                        M3DCLI.SMaterial sameMaterial4 = null;
                        isExisted = view.ResourceManager.IsMaterialExisted(ref sameMaterial4, tempMatCapMaterial, tempMaterialName4);
                        view.ResourceManager.RemoveMaterial(tempMaterialName4);
                        if (isExisted)
                        {
                            _shape.SetMaterial(sameMaterial4);
                        }
                        else
                        {
                            M3DCLI.SModel model = view.GetTopModel();
                            isMaterialUsed = view.ResourceManager.IsMaterialUsed(model, shapeMaterial, _shape);
                            if (isMaterialUsed)
                            {
                                // 材质被使用 创建新材质
                                string name = "material_matcap_" + Guid.NewGuid().ToString();
                                M3DCLI.SMatCapMaterial newMaterial = view.ResourceManager.GetOrCreateMaterial(name, M3DCLI.SMaterial.MaterialType_MatCap) as M3DCLI.SMatCapMaterial;
                                newMaterial.clone(origionMatCapMaterial);
                                newMaterial.SetDiffuseColor(color);
                                newMaterial.SetOpacity(alpha);
                                _shape.SetMaterial(newMaterial);
                            }
                            else
                            {
                                (shapeMaterial as M3DCLI.SMatCapMaterial).SetDiffuseColor(color);
                                (shapeMaterial as M3DCLI.SMatCapMaterial).SetOpacity(alpha);
                                _shape.SetMaterial(shapeMaterial);
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// 设置模型透明
        /// </summary>
        /// <param name="models"></param>
        /// <param name="alpha"></param>
        public void SetModelAlpha(M3DCLI.SModel models, float alpha)
        {
            SetSingleModelTransparent(models, alpha);
        }

        /// <summary>
        /// Exports model views as text, using the same "All" or comma-separated id convention with
        /// 32-bit integer ids. IsSaveOther is turned off before the text is produced. On any
        /// exception the method returns null.
        /// </summary>
        public string GetModleViewJsonString(string modelViewIds)
        {
            try
            {
                string json = "";
                // 模型视图写对象
                var modelviewWriter = new ElviLio.Base.ModelView.SModelViewWriter(viewControl.ModelViewManager, viewControl.ReadFilePath);

                List<M3DCLI.SModelView> modelViews = new List<M3DCLI.SModelView>();
                
                if (modelViewIds.Equals("All"))
                {
                    modelViews = viewControl.ModelViewManager.GetViews();
                }
                else
                {
                    string[] ids = System.Text.RegularExpressions.Regex.Split(modelViewIds, ",");
                    foreach (string id in ids)
                    {
                        if (string.IsNullOrEmpty(id))
                            continue;

                        M3DCLI.SModelView modelView = viewControl.ModelViewManager.GetView(Convert.ToInt32(id));
                        modelViews.Add(modelView);
                    }

                }

                modelviewWriter.IsSaveOther = false;
                json = modelviewWriter.GetModelViewText(modelViews);
                return json;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Decodes model views from JSON and returns the keys of the reader's dictionary joined by
        /// commas, for example "4,7". This method has no try/catch, so parse errors reach the
        /// caller.
        /// </summary>
        public string CreateModelViewFromJson(string jsonString)
        {
            ElviLio.Base.ModelView.SModelViewReader read = new ElviLio.Base.ModelView.SModelViewReader(viewControl.ModelViewManager, viewControl.ReadFilePath);
            read.DecodeModelViewFromJson(jsonString);

            // 记录生成ID
            string output = "";
            List<ulong> keyList = read.modelViewDictionary.Keys.ToList<ulong>();
            for (int i = 0; i < keyList.Count; i++)
            {
                string value = keyList[i].ToString();
                if (i == 0)
                {
                    output = value;
                }
                else
                {
                    output = output + "," + value;
                }
            }
            return output;
        }

        /// <summary>
        /// Looks up the view in the top model and makes it current before asking the viewer to show
        /// it, with or without animation, and then redraws.
        /// </summary>
        public void ShowModelView(int modelViewId, bool bAnimationPlay)
        {
            M3DCLI.SModelView modelView = viewControl.GetTopModel().GetModleView(modelViewId);

            viewControl.SetCurrentModelView(modelView);
            viewControl.ShowModelView(modelViewId, bAnimationPlay);

            viewControl.Refresh();
        }

        /// <summary>
        /// Wraps the top model in an AssembleModel, passing null as the second argument, and
        /// serialises it to JSON. Any failure returns "".
        /// </summary>
        public string GetBoomJsonString()
        {
            try
            {
                string json = "";
                AssembleModel assembly = new AssembleModel(viewControl.GetTopModel(), null);
                json = JSONHelper.GetJson<AssembleModel>(assembly);
                return json;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the raw value of key from the first path that resolves to a model; later paths
        /// are ignored. It returns null when svlPaths is empty or no path resolves, and a null
        /// svlPaths throws.
        /// </summary>
        public string GetPropertyJson(string svlPaths, string key)
        {
            if (svlPaths.Length > 0)
            {
                // 返回两个id 模型层次的路径；
                string[] paths = System.Text.RegularExpressions.Regex.Split(svlPaths, ",");
                foreach (string path in paths)
                {
                    M3DCLI.SModel model = viewControl.GetModelBySVLPath(path);
                    if (model != null)
                    {
                        string value = model.GetPropertyByKey(key);
                        return value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Serialises every property of the first resolved model that has a properties object.
        /// Paths that do not resolve, or models without properties, are skipped. It returns null
        /// when nothing qualifies.
        /// </summary>
        public string GetPropertiesJson(string svlPaths)
        {
            if (svlPaths.Length > 0)
            {
                // 返回两个id 模型层次的路径；
                string[] paths = System.Text.RegularExpressions.Regex.Split(svlPaths, ",");
                foreach (string path in paths)
                {
                    M3DCLI.SModel model = viewControl.GetModelBySVLPath(path);
                    M3DCLI.SProperties prop = model != null ? model.GetProperties() : null;
                    if (prop != null)
                    {
                        Dictionary<string, string> propDic = prop.GetAllProperties();
                        string json = JSONHelper.SerializeDictionaryToJsonString<string, string>(propDic);
                        return json;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads scene data for the open file. It returns early when there is no view or no file,
        /// and swallows read errors.
        /// </summary>
        public void LoadScene()
        {
            if (viewControl == null || viewControl.ReadFilePath == null)
                return;

            try
            {
                ElviLio.Base.Extern.SceneReader sr = new ElviLio.Base.Extern.SceneReader(viewControl);
                sr.ReadSceneFile();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Looks up a measure by its GUID text and returns JSON only when that measure is a 3D
        /// gesture note. An unknown id, or a measure of another kind, gives "".
        /// </summary>
        public string GetThreeDGestureNoteJsonString(string id)
        {
            ElviLio.Base.NoteCommand.ThreeDGesturesNoteWriter writer = new ElviLio.Base.NoteCommand.ThreeDGesturesNoteWriter(viewControl);
            M3DCLI.SMeasure note = viewControl.GetMeasureManager().GetMeasureByGUId(id);
            string jsonstring = "";
            if (note != null)
            {
                if (note is M3DCLI.SThreeDGestureNote)
                {
                    jsonstring = writer.ThreeDGestureToJson(note as M3DCLI.SThreeDGestureNote).ToString();
                }
            }
            return jsonstring;
        }

        /// <summary>
        /// Serialises the given measures as gesture-note JSON. An empty list gives "", and a null
        /// list throws on Count.
        /// </summary>
        public string GetThreeDGestureNoteJsonString(List<M3DCLI.SMeasure> notelist)
        {
            ElviLio.Base.NoteCommand.ThreeDGesturesNoteWriter writer = new ElviLio.Base.NoteCommand.ThreeDGesturesNoteWriter(viewControl);
            string jsonstring = "";
            if (notelist.Count > 0)
            {
                jsonstring = writer.GetNotesJSONString(notelist).ToString();
            }
            return jsonstring;
        }

        /// <summary>
        /// Creates a gesture note from JSON and returns its GUID as text. The note is found as the
        /// last entry of GetMeasures(), so the id is correct only if the reader appends the new
        /// note at the end. Last() throws when no measures exist, and null is returned when the
        /// last measure is not a gesture note.
        /// </summary>
        public string CreateThreeDGestureNoteFromJson(string jsonString)
        {
            ElviLio.Base.NoteCommand.ThreeDGesturesNoteReader notereader = new ElviLio.Base.NoteCommand.ThreeDGesturesNoteReader(viewControl);
            notereader.CreateThreeDGesturenoteFromJSONString(jsonString);
            M3DCLI.SMeasure note = viewControl.GetMeasureManager().GetMeasures().Last();
            viewControl.Refresh();

            if (note != null)
            {
                if (note is M3DCLI.SThreeDGestureNote)
                {
                    return note.GetGUID().ToString();
                }
            }
            return null;
        }

    }
}
