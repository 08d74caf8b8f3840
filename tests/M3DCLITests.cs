/*
 * Tests for the M3DCLI wrappers over the native 3D engine: the model tree and its transforms,
 * display state, LOD levels, model views, materials, lights, measures and annotations, sketch
 * geometry, paths, section planes, HUD models, cameras, navigation handlers, load callbacks,
 * licensing, and wrappers with no native object. A shared model manager on a blank viewer creates
 * most of the models the tests build on. Tests that need real geometry open a one-triangle STL
 * file through OpenedViewer, and their size checks follow from that triangle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using M3DCLI;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The M3DCLI wrappers over the engine stand-in, driven as SViewBase drives them.
    /// </summary>
    public unsafe class M3DCLITests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own manager on its own
        /// viewer.
        /// </summary>
        private readonly CLIModelManager models = new CLIModelManager(new Viewer());

        /// <summary>A viewer whose scene the engine opened from a one-triangle STL file.</summary>
        private static Viewer OpenedViewer(out string stlPath)
        {
            // A random file name keeps tests that run at the same time from writing to the same
            // file.
            stlPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stl");
            // One facet with vertices (0,0,0), (2,0,0) and (0,4,0), so its box is 2 long in x and
            // 4 in y; the bounding-box checks rely on this.
            File.WriteAllText(stlPath, "solid t\nfacet normal 0 0 1\nouter loop\nvertex 0 0 0\nvertex 2 0 0\nvertex 0 4 0\nendloop\nendfacet\nendsolid t\n");
            Viewer viewer = new Viewer();
            ViewerTests.Open(viewer, stlPath);
            return viewer;
        }

        /// <summary>
        /// Builds a placement from a default matrix with its translation set to (x, y, z).
        /// </summary>
        private static SyriNex.Matrix3x4 Translation(float x, float y, float z)
        {
            SyriNex.Matrix3x4 m = new SyriNex.Matrix3x4();
            m.SetTranslation(new SyriNex.Vector3(x, y, z));
            return m;
        }

        /// <summary>
        /// Compares each coordinate to four decimal places, so float rounding after matrix products
        /// does not fail a test.
        /// </summary>
        private static void AssertAt(SyriNex.Vector3 v, float x, float y, float z)
        {
            Assert.Equal(x, v.m_x, 4);
            Assert.Equal(y, v.m_y, 4);
            Assert.Equal(z, v.m_z, 4);
        }

        [Fact]
        public void ModelTreeKeepsParentsIndexesAndProperties()
        {
            SModel root = models.CreateModel(), a = models.CreateModel(), b = models.CreateModel();
            // MoveTo returns true when the model is reparented; a lands at index 0 under root and
            // b at index 1.
            Assert.True(models.MoveTo(a, root));
            Assert.True(models.MoveTo(b, root));
            Assert.Same(root, a.GetParent());
            Assert.Equal(1, root.GetIndex(b));
            // Having children makes root an assembly.
            Assert.True(root.IsAssembly());
            // a model can't go below its own sub-model
            Assert.False(models.MoveTo(root, a));
            // Moving b under a takes it out of root, so root no longer finds it and GetIndex gives
            // -1.
            Assert.True(models.MoveTo(b, a));
            Assert.Equal(-1, root.GetIndex(b));
            // A model's path is its parent's path, then '|' and its own id.
            Assert.Equal(a.GetPath() + "|" + b.GetID(), b.GetPath());

            Assert.True(models.ReName(a, "wheel"));
            Assert.Equal("wheel", a.GetName());
            SProperties properties = a.GetProperties();
            properties.AddProperty("material", "steel");
            // GetProperties returns the same object each time, so properties added to it stay on
            // the model.
            Assert.Same(properties, a.GetProperties());
            Assert.Equal("steel", a.GetPropertyByKey("material"));
        }

        [Fact]
        public void TransformsComposeDownTheTree()
        {
            SModel parent = models.CreateModel(), child = models.CreateModel();
            models.MoveTo(child, parent);
            parent.SetWorldTransform(Translation(10, 0, 0));
            // With the parent at x=10, a world position of (12,3,0) becomes a local translation of
            // 12-10=2, so the child sits at (2,3,0) in the parent's frame.
            child.SetWorldPosition(12, 3, 0);
            // the child keeps its world place in the parent's frame
            AssertAt(child.GetPlcMatrix().Translation(), 2, 3, 0);
            parent.SetWorldPosition(20, 0, 0);
            // Moving the parent to x=20 carries the child along: 20 + 2 = 22 in world.
            AssertAt(child.GetWorldPosition(), 22, 3, 0);

            parent.SetOrigPlcMatrix(Translation(1, 0, 0));
            child.SetOrigPlcMatrix(Translation(0, 2, 0));
            // The original world matrix composes the original placements: the parent's (1,0,0) and
            // then the child's (0,2,0) give (1,2,0).
            AssertAt(child.GetOrigWldMartirx().Translation(), 1, 2, 0);

            // turning the model keeps it in place: x maps to y around (2, 3, 0)
            child.SetModelRotation(new SyriNex.Quaternion(90, new SyriNex.Vector3(0, 0, 1)));
            // After a 90° turn about z, the local point (1,0,0) maps through the child's placement
            // to (2,3,0) + (0,1,0) = (2,4,0).
            AssertAt(child.GetPlcMatrix().Multiply(Translation(1, 0, 0)).Translation(), 2, 4, 0);
            // The turn leaves the child's origin where it was, at (22,3,0).
            AssertAt(child.GetWorldPosition(), 22, 3, 0);

            // a child taken off its parent no longer composes the parent's placement
            parent.RemoveChild(child);
            Assert.Null(child.GetParent());
            // Without the parent, only the child's own original placement remains: (0,2,0).
            AssertAt(child.GetOrigWldMartirx().Translation(), 0, 2, 0);
        }

        [Fact]
        public void DisplayStateReachesTheSubModels()
        {
            string stl;
            Viewer viewer = OpenedViewer(out stl);
            SModel top = viewer.GetTopModel();
            // AddTo loads the file as a new child of top and names it after the file without its
            // extension.
            SModel part = models.AddTo(stl, top);
            Assert.Equal(Path.GetFileNameWithoutExtension(stl), part.GetName());

            // The second argument passes the flag down to sub-models, so the part becomes
            // unselectable too.
            top.Selectable(false, true);
            Assert.False(part.Selectable());
            // With false, the draw mode is set on top only, and the part keeps its draw mode of 0.
            top.SetDrawMode(2, false);
            Assert.Equal(2, top.GetDrawMode());
            Assert.Equal(0, part.GetDrawMode());
            part.SetOriginTransparency(0.25f);
            Assert.Equal(0.25f, part.GetOriginTransparency());

            part.SetInitColor(new SyriNex.Color(1, 0, 0, 1));
            part.SetColor(new SyriNex.Color(0, 1, 0, 1));
            part.SetAlpha(0.5f);
            // Restore goes back to the initial colour and full alpha, dropping SetColor and
            // SetAlpha: red channel 1 and alpha 1.
            part.Restore();
            Assert.Equal(1f, part.GetColor().m_r);
            Assert.Equal(1f, part.GetAlpha());

            // texture coordinates are made once, again after the draw data is dropped
            Assert.True(part.GenTextureCoords(false));
            // A second call without forcing returns false because the coordinates already exist.
            Assert.False(part.GenTextureCoords(false));
            part.ClearDrawData();
            // Clearing the draw data removes the coordinates, so generating them succeeds again.
            Assert.True(part.GenTextureCoords(false));

            part.SetWorldPosition(0, 10, 0);
            // Top's triangle spans y from 0 to 4 and the part moved to y=10 spans 10 to 14, so
            // top's box is 14 long in y.
            Assert.Equal(14f, top.GetWorldBoudingBox().GetYLength(), 4);
            part.SetVisible(false);
            // Hiding the part leaves only visible geometry in the world box, 4 long, while the
            // total box still counts the hidden part, 14 long.
            Assert.Equal(4f, top.GetWorldBoudingBox().GetYLength(), 4);
            Assert.Equal(14f, top.GetTotalWorldBoundingBox().GetYLength(), 4);
        }

        [Fact]
        public void LodLevelsLockSwitchAndMove()
        {
            SModel model = models.CreateModel();
            List<int> switched = new List<int>();
            // Records each level the event reports, in order.
            model.LodSwithed += (m, level) => switched.Add(level);
            Assert.False(model.HasLodData());
            model.AddLod();
            model.AddLod();
            SLodData third = model.AddLod();
            Assert.NotNull(third);
            Assert.Equal(3, model.GetLods().Count);
            // Adding LODs leaves the active level at 0.
            Assert.Equal(0, model.GetActLevel());

            // Locking at level 2 also makes 2 the active level.
            model.LockAt(2);
            Assert.True(model.IsLocked());
            Assert.Equal(2, model.GetLockLevel());
            Assert.Equal(2, model.GetActLevel());
            // Moving the locked level from 2 to 0 carries the lock with it.
            model.MoveTo(2, 0);
            Assert.Equal(0, model.GetLockLevel());
            model.UnLock();
            Assert.False(model.IsLocked());
            // A lock level of -1 means no level is locked.
            Assert.Equal(-1, model.GetLockLevel());

            model.DeleteLod(1);
            model.InsertLod(0);
            // Deleting one of three levels and inserting one leaves three.
            Assert.Equal(3, model.GetLodCount());
            // Three switch events were raised over the whole test, with levels 0, 2 and 0 in that
            // order.
            Assert.Equal(new[] { 0, 2, 0 }, switched.ToArray());
        }

        [Fact]
        public void ModelViewsKeepTheirSettingsAndOrder()
        {
            string stl;
            Viewer viewer = OpenedViewer(out stl);
            SModel top = viewer.GetTopModel();
            SModelView first = new SModelView((int)SModelViewType.UserView, "front");
            SModelView second = new SModelView((int)SModelViewType.DefaultView, "back");
            first.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW);
            first.AddNoteId(7);
            first.AddSignId(8);
            first.AddSectionPlaneId(9);
            first.SetUpCamera(true);
            Assert.Equal("front", first.GetName());
            Assert.Equal(SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW, first.GetSvlUseType());
            Assert.Equal(new object[] { 7 }, first.GetNoteList().ToArray());
            Assert.Equal(new object[] { 9 }, first.GetSectionList().ToArray());
            Assert.True(first.GetUpDataCameraState());
            Assert.Equal(1, first.GetCameraProjectionType());

            top.InsertModelView(0, first);
            top.InsertModelView(1, second);
            // After first is moved relative to second, second is at index 0.
            top.MoveModelView(first.GetID(), second.GetID());
            ArrayList views = top.GetModelViewList();
            Assert.Equal(second.GetID(), ((SModelView)views[0]).GetID());

            second.SetViewer(viewer);
            // Delete works once the viewer is set: it removes the view from top's list and resets
            // its id to 0.
            Assert.True(second.Delete());
            Assert.Single(top.GetModelViewList());
            Assert.Equal(0, second.GetID());
        }

        [Fact]
        public void MaterialsCloneCompareAndTakeMaps()
        {
            CLIResourceManager resources = new CLIResourceManager();
            // CreateMaterial returns the subclass that matches the type constant, so the cast
            // holds.
            SPhongMaterial phong = (SPhongMaterial)resources.CreateMaterial(SMaterial.MaterialType_Phong);
            string image = Path.GetTempFileName();
            // The texture file holds only three arbitrary bytes, yet UpdateImageData still reports
            // true.
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            STexture texture = resources.CreateTexture(image);
            phong.SetShininess(30);
            phong.SetDiffuseColor(new SyriNex.Color(0, 0, 1, 1));
            phong.SetDiffuseMap(texture);
            Assert.Equal(30f, phong.GetShininess());
            // The diffuse map compares equal to the texture's native object.
            Assert.True(phong.GetDiffuseMap().Equals(texture.GetNative()));
            Assert.True(texture.UpdateImageData());

            // The copy constructor makes a separate native material with the same values, so
            // changing the copy's shininess leaves the source at 30.
            SPhongMaterial copy = new SPhongMaterial(phong);
            Assert.True(copy.GetNatvie() != phong.GetNatvie());
            Assert.Equal(1f, copy.GetDiffuseColor().m_b);
            Assert.Equal(30f, copy.GetShininess());
            copy.SetShininess(5);
            Assert.Equal(30f, phong.GetShininess());

            SPhysicsMaterial pbr = (SPhysicsMaterial)resources.CreateMaterial(SMaterial.MaterialType_Pbr);
            pbr.SetUseClearCoat(true);
            pbr.SetRougthnessFactor(0.3f);
            Assert.True(pbr.GetUseClearCoat());
            Assert.Equal(0.3f, pbr.GetRougthnessFactor());
            // Comparing a PBR material with a Phong one gives false.
            Assert.False(pbr.Compare(phong));

            SMatCapMaterial matCap = (SMatCapMaterial)resources.CreateMaterial(SMaterial.MaterialType_MatCap);
            matCap.SetMatCapMap(texture);
            // Setting null clears the map; the getter then returns a wrapper around a null native
            // texture rather than null itself.
            matCap.SetMatCapMap(null);
            Assert.True(matCap.GetMatCapMap().GetNative() == null);

            SModel model = models.CreateModel();
            // The call is only checked not to throw.
            model.SetMaterial(phong, true);
        }

        [Fact]
        public void LightsKeepTheirSettingsAndLeaveTheManagerCleared()
        {
            Viewer viewer = new Viewer();
            SLight light = new SLight(models.CreateModel().GetModel());
            CLILightManager lights = new CLILightManager(viewer);
            lights.AddLight(light);
            light.SetIntensity(0.5f);
            // With an argument IsTurnOn sets the state, and without one it reads it.
            light.IsTurnOn(false);
            light.SetCastShadow(true);
            light.SetLightID(42);
            light.SetShowAllSign(true);
            Assert.Equal(0.5f, light.GetIntensity());
            Assert.False(light.IsTurnOn());
            Assert.True(light.CastShadow());
            Assert.Equal(42UL, light.GetLightID());
            // SetShowAllSign(true) reads back through GetShowSimpleSign as true.
            Assert.True(light.GetShowSimpleSign());

            // RemoveLight drops the light's native model, after which the getters return defaults
            // such as an intensity of 0.
            lights.RemoveLight(light);
            Assert.True(light.GetModel() == null);
            Assert.Equal(0f, light.GetIntensity());
        }

        /// <summary>
        /// Builds a path from flat x, y, z triples, so the argument count must be a multiple of 3.
        /// </summary>
        private static SPath Curve(params float[] xyz)
        {
            SPath path = new SPath();
            for (int i = 0; i < xyz.Length; i += 3)
            {
                path.AddPoint(new SyriNex.Vector3(xyz[i], xyz[i + 1], xyz[i + 2]), null);
            }
            return path;
        }

        [Fact]
        public void MeasuresAreComputedFromTheirShapes()
        {
            Viewer viewer = new Viewer();
            SPath flat = Curve(0, 0, 0, 1, 0, 0), rising = Curve(0, 0, 0, 1, 1, 0);
            SMeasureAngle angle = new SMeasureAngle();
            angle.SetView(viewer);
            angle.SetMeasureType(SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
            angle.SetFirstShape((uint)flat.GetID());
            angle.SetSecondShape((uint)rising.GetID());
            // A line along x and a line towards (1,1,0) meet at 45°: the text value has two
            // decimals and the XML value has none.
            Assert.True(angle.CreateTempMeasure());
            Assert.StartsWith("45.00", angle.GetMeasureValue());
            Assert.Contains("<Value>45</Value>", angle.GetMeasureAngleXmlValue());
            // Index 1 is the second side, which ends at the rising curve's end point (1,1,0).
            SLine side = (SLine)angle.GetLines()[1];
            AssertAt(side.GetEndPoint(), 1, 1, 0);
            side.SetStyle(2);
            Assert.Equal(2, side.GetStyle());
            angle.SetCreateID(77);
            Assert.Equal(77UL, angle.GetCreateID());

            SMeasureDiametre diameter = new SMeasureDiametre();
            diameter.SetView(viewer);
            diameter.SetMeasureType(SMeasure.MEASURE_TYPE_DIAMETRE);
            // Four points at radius 2 around the origin give a diameter of 4, shown as "4.00".
            diameter.SetShape((uint)Curve(2, 0, 0, 0, 2, 0, -2, 0, 0, 0, -2, 0).GetID());
            Assert.True(diameter.CreateTempMeasure());
            Assert.Equal("4.00", diameter.GetMeasureValue());

            // The id is taken before Delete so that the viewer can be asked about it afterwards.
            int id = (int)angle.GetID();
            // Delete on this temporary measure returns false but still drops the native object,
            // and the viewer then has no XML for its id.
            Assert.False(angle.Delete());
            Assert.True(angle.GetMeasureObj() == null);
            Assert.Null(viewer.GetMeasureDistanceXmlValue(id));
            // a shape that is not round has no diameter
            diameter.SetShape((uint)flat.GetID());
            // A two-point straight path is not round, so no diameter measure is made.
            Assert.False(diameter.CreateTempMeasure());
        }

        [Fact]
        public void AnnotationFlagsGoThroughTheNativeLibrary()
        {
            Viewer viewer = new Viewer();
            SMeasure note = new SMeasure();
            note.SetView(viewer);
            note.SetMeasureType(SMeasure.MEASURE_TEXT_NOTE);
            Assert.True(note.CreateMeasure());
            SAnnotation annotation = new SAnnotation();
            annotation.SetView(viewer);
            // The annotation wraps the same native object as the note, so a flag set through one
            // reads back through the other, as NeedClip does on the note.
            annotation.SetNativeNoteObj((M3D.Annotation*)note.GetMeasureObj());

            annotation.SetHaveLenderLine(true);
            annotation.SetFixed(true);
            annotation.SetNeedClip(true);
            annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_ORDER);
            annotation.SetCreateID(5);
            Assert.True(annotation.GetHaveLenderLine());
            // The envelope flag was never set, so it stays false.
            Assert.False(annotation.GetHaveEnvelope());
            Assert.True(annotation.GetFixed());
            Assert.True(annotation.GetNeedClip());
            Assert.True(note.GetNeedClip());
            Assert.Equal(5UL, annotation.GetCreateID());
            annotation.SetText("check bolt");
            // ModifyInfo pushes the set text into the native note, and the note's measure value
            // then shows it.
            Assert.True(annotation.ModifyInfo());
            Assert.Equal("check bolt", note.GetMeasureValue());

            // Delete clears the native object; the flags then read false and the viewer drops the
            // note's XML.
            Assert.True(annotation.Delete());
            Assert.True(annotation.GetNoteObj() == null);
            Assert.False(annotation.GetNeedClip());
            Assert.Null(viewer.GetMeasureDistanceXmlValue((int)note.GetID()));
        }

        [Fact]
        public void SketchGeometryIsFoundByIdUntilRemoved()
        {
            CLIGeometryManager geometry = new CLIGeometryManager(new Viewer());
            SPoint point = new SPoint();
            point.SetName("marker");
            point.SetSize(2);
            point.SetStyle(1);
            geometry.AddPoint(point);
            // FindPoint returns a wrapper with the stored name and size, and style 1 comes back as
            // draw type 1.
            SPoint found = geometry.FindPoint(point.GetID());
            Assert.Equal("marker", found.GetName());
            Assert.Equal(2f, found.GetSize());
            Assert.Equal(1, found.GetDrawType());
            // GetType here is the shape's own method returning a ShapeType, not the .NET type.
            Assert.Equal(ShapeType.SHAPETYPE_POINT, found.GetType());
            geometry.RemovePoint(point);
            Assert.Null(geometry.FindPoint(point.GetID()));

            ScanBody body = geometry.CreateScanBody();
            geometry.AddScanBody(body);
            Assert.Equal(body.GetID(), geometry.FindScanBody(body.GetID()).GetID());
            // Clearing removes every scan body, so the earlier id is no longer found.
            geometry.ClearnScanBody();
            Assert.Null(geometry.FindScanBody(body.GetID()));

            SGeoGroup group = new SGeoGroup();
            group.addChildren(point);
            // A group reports VIRTUAL_GROUP and finds the point it was given.
            Assert.Equal(ShapeType.VIRTUAL_GROUP, group.GetType());
            Assert.True(group.findChild(point));
        }

        [Fact]
        public void PathsKeepTheirPointsAndCreateIds()
        {
            SPathManager paths = new SPathManager(new Viewer());
            SPath path = new SPath();
            path.SetCreateID(12);
            path.AddPoint(new SyriNex.Vector3(1, 2, 3), new SyriNex.Vector3());
            path.AddPoint(new SyriNex.Vector3(4, 5, 6), new SyriNex.Vector3());
            path.AddMakeCurveLineCB(id => { });
            paths.AddPath(path);
            Assert.Equal(1, paths.GetPathCount());

            SPath found = paths.FindPathByIdx(0);
            Assert.Equal(2, found.GetPointCount());
            AssertAt(found.GetPointAt(1), 4, 5, 6);
            AssertAt(found.GetFirstPos(), 1, 2, 3);
            // An index past the last point returns null.
            Assert.Null(found.GetPointAt(2));
            Assert.NotNull(paths.FindPath(path.GetID()));

            paths.RemovePath(path);
            Assert.Equal(0, paths.GetPathCount());
            // Removing a path resets its create id to UInt64.MaxValue.
            Assert.Equal(UInt64.MaxValue, path.GetCreateID());
        }

        [Fact]
        public void ThreePlaneSectionFollowsItsFlags()
        {
            CLISectionManager sections = new CLISectionManager(new Viewer());
            // XZ is disabled before the three planes are opened, so plane 1 stays hidden while the
            // XY plane at index 0 shows.
            sections.SetEnableXZ(false);
            sections.OpenThreePlaneSection();
            SSectionPlane xy = sections.GetSectionPlane(0);
            Assert.True(xy.Visible());
            Assert.False(sections.GetSectionPlane(1).Visible());
            sections.SetShowCappingPlane(false);
            // Switching capping off reaches planes the manager already holds.
            Assert.False(xy.GetShowCappingPlane());
            xy.SetCreateId(3);
            Assert.Equal(3UL, sections.GetSectionPlane(0).GetCreateId());

            sections.ShowAxisDragger();
            // Dragger index 2 exists and index 3 does not, so only the first call returns true.
            Assert.True(sections.SetDraggerVisiable(2, false));
            Assert.False(sections.SetDraggerVisiable(3, false));
            Assert.True(sections.RemovePlane(xy));
            // A plane that was already removed can't be removed again.
            Assert.False(sections.RemovePlane(xy));
            sections.CloseAllSectionPlanes();
            // After all planes are closed, the wrapper at index 0 holds no native plane.
            Assert.True(sections.GetSectionPlane(0).GetSectionPlane() == null);
        }

        [Fact]
        public void HudModelIsClearedWhenRemoved()
        {
            CLIScreenUILayerManager huds = new CLIScreenUILayerManager(new Viewer());
            SModel hud = models.CreateModel();
            huds.AddHud(hud);
            huds.BindBoxDragger(hud, 1);
            huds.RemoveHud(hud);
            // Removing a HUD clears the model's native object, even with a box dragger bound to
            // it.
            Assert.True(hud.GetModel() == null);
        }

        [Fact]
        public void CameraListStartsWithTheDefaultCamera()
        {
            CLICameraManager cameras = new CLICameraManager(new Viewer());
            // A new camera manager already lists one camera, the default one.
            Assert.Single(cameras.GetAllCamera());
            SCamera camera = new SCamera(models.CreateModel().GetModel());
            cameras.AddCamera(camera);
            cameras.AddCamera(camera);
            // Adding the same camera twice counts it once: the default plus this one makes 2.
            Assert.Equal(2, cameras.GetAllCamera().Count);
        }

        [Fact]
        public void NavigationSettingsReachTheView()
        {
            Viewer viewer = new Viewer();
            SWalkthroughHandler.SetCameraFov(viewer, 60);
            Assert.Equal(60f, SWalkthroughHandler.GetCameraFov(viewer));
            // A null viewer gives a field of view of 0 instead of throwing.
            Assert.Equal(0f, SWalkthroughHandler.GetCameraFov(null));
            SWalkthroughHandler.SetBirdEye(viewer, true, 1, 2);
            SWalkthroughHandler.SetBirdEye(viewer, false, 1, 2);
            ViewNatives.SetMouseSensitivity(viewer, 2);
            ViewNatives.SetOribitMode(viewer, true);

            SModel model = models.CreateModel();
            model.SetSelected(true);
            string stl;
            Viewer opened = OpenedViewer(out stl);
            SModel top = opened.GetTopModel();
            top.SetSelected(true);
            // Axis 1 moves along y, so a move value of 3 puts the selected top model at (0,3,0).
            SDraggerHandler.SetAxis(opened, 1);
            SDraggerHandler.SetMoveValue(opened, 3);
            AssertAt(top.GetWorldPosition(), 0, 3, 0);
            SDraggerHandler.ResetDragInfo(opened);
            SDraggerHandler.SetMoveValue(opened, 1);
            // After ResetDragInfo, the next value counts from the current place, so 1 more gives
            // y=4 rather than 1.
            AssertAt(top.GetWorldPosition(), 0, 4, 0);
        }

        [Fact]
        public void LoadCallbacksRaiseTheEventsWithTheirData()
        {
            Viewer viewer = new Viewer();
            CLICallbackManager callbacks = new CLICallbackManager(viewer.GetView());
            List<string> raised = new List<string>();
            callbacks.BeginLoadEvent += (m, type) => raised.Add("begin:" + type);
            callbacks.SceneLoadEvent += (m, data) => raised.Add("scene:" + data);
            callbacks.MeshLoadedEvent += (m, data, lod, ok) => raised.Add("mesh:" + data + ":" + ok);
            // The handlers are attached before Init hooks the native callbacks, so the load below
            // raises them in the order begin, scene, mesh.
            callbacks.Init();
            string stl = Path.Combine(Path.GetTempPath(), "gear.stl");
            File.WriteAllText(stl, "solid gear\nendsolid gear\n");
            ViewerTests.Open(viewer, stl);
            // The scene and mesh events carry the file's name without its extension, gear; the
            // begin event carries "open".
            Assert.Equal(new[] { "begin:open", "scene:gear", "mesh:gear:True" }, raised.ToArray());
            callbacks.Clear();
            // Clearing a second time is allowed.
            callbacks.Clear();
        }

        [Fact]
        public void LicenceIsAlwaysRefused()
        {
            SLicenseManager.SetLicense("ABCD-EFGH-IJKL");
            SLicenseManager.SetMacs(new[] { "00:11:22:33:44:55" });
            // Authorization is refused and this key's end date is empty.
            Assert.False(SLicenseManager.GetObtainAuthorization());
            Assert.Equal("", SLicenseManager.GetEndDateTime("ABCD-EFGH-IJKL"));
        }

        [Fact]
        public void SvlIdOffsetFollowsTheIdsGiven()
        {
            SModel model = models.CreateModel();
            // The SVL id offset is at least as large as the ids handed out so far, including this
            // model's.
            Assert.True(SIDCreator.GetSVLIDOffset() >= (int)model.GetID());
            SReduction reduction = new SReduction();
            // A new reduction starts at step 0.
            Assert.Equal(0, reduction.GetReductionStep());
            reduction.Clear();
        }

        [Fact]
        public void WrappersWithoutNativeObjectsFallBackToDefaults()
        {
            // A wrapper around null ignores the added child, and its getters fall back to null, 1,
            // -1, an empty list or 0.
            SModel empty = new SModel(null);
            empty.AddChild(models.CreateModel());
            Assert.Null(empty.GetChildren());
            Assert.Null(empty.GetWorldTransform());
            Assert.Equal(1f, empty.GetOriginTransparency());
            Assert.Equal(-1, empty.GetActLevel());
            Assert.Empty(empty.GetLods());
            Assert.Null(empty.AddLod());
            Assert.Equal(0UL, empty.GetID());
            // A wrapper without a native model can't be moved.
            Assert.False(models.MoveTo(empty, models.CreateModel()));
            Assert.Equal(SModelViewSvlUseType.VIEW_USAGE_UNKNOWN, new SModelView().GetSvlUseType());
            Assert.Equal(0UL, new SSectionPlane(null).GetCreateId());
            Assert.Equal(0UL, new SAnnotation().GetCreateID());

            // unknown ids
            SMeasureDiametre diameter = new SMeasureDiametre();
            diameter.SetView(new Viewer());
            // An id that names no shape makes CreateTempMeasure fail; an unknown point id and a
            // missing file likewise give null below.
            diameter.SetShape(uint.MaxValue);
            Assert.False(diameter.CreateTempMeasure());
            Assert.Null(new CLIGeometryManager(new Viewer()).FindPoint(ulong.MaxValue));
            Assert.Null(models.AddTo(Path.Combine(Path.GetTempPath(), "missing.stl"), models.CreateModel()));
        }
    }
}
