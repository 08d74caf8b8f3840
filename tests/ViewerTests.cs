/*
 * Drives the Viewer as a host view control would. A one-triangle STL is written to a temp file and
 * opened with a wait on OpenFileFinishEvent, because the read ends on another thread. The triangle
 * is then framed in a 100 by 100 view, so screen pixels map to known model points. Each test
 * covers one area: load callbacks and read state, picking and selection, camera turns and
 * projection, measures, saving, opening from a zip, from memory and from a served URL, and
 * walking. The shared setup runs in a fixed order: RendererInit, RendererResize, open, then
 * FocusScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CloudService;
using ElviLio.Base;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// M3DCLI.Viewer over the engine stand-in, driven as SViewControl drives it.
    /// </summary>
    public unsafe class ViewerTests
    {
        /// <summary>A one-triangle STL file: its box runs from 0, 0, 0 to 2, 4, 0.</summary>
        private static string TriangleFile()
        {
            // A fresh GUID name gives each call its own file, so tests that run in parallel do not
            // share one.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stl");
            // Vertices 0,0,0, 2,0,0 and 0,4,0 give a box of size 2, 4, 0, which the size checks
            // throughout compare against.
            File.WriteAllText(path, "solid t\nfacet normal 0 0 1\nouter loop\nvertex 0 0 0\nvertex 2 0 0\nvertex 0 4 0\nendloop\nendfacet\nendsolid t\n");
            return path;
        }

        /// <summary>Opens path and waits for the read end, which the engine sends from its reader thread.</summary>
        internal static void Open(Viewer viewer, string path)
        {
            // The handler is attached before OpenFile so an end raised before Wait still sets the
            // event; Wait fails the test after 10 seconds.
            using (ManualResetEventSlim end = new ManualResetEventSlim())
            {
                Viewer.OpenFileFinishEventHandler ended = state => end.Set();
                viewer.OpenFileFinishEvent += ended;
                viewer.OpenFile(path);
                Assert.True(end.Wait(10000));
                // Detached before the event is disposed, so a later open on the same viewer does
                // not set a disposed event.
                viewer.OpenFileFinishEvent -= ended;
            }
        }

        /// <summary>A 100 x 100 view of the triangle, seen from +Z, its centre 1, 2, 0 under the view's centre.</summary>
        internal static Viewer OpenedViewer(out string path)
        {
            path = TriangleFile();
            Viewer viewer = new Viewer();
            // The view is sized before the open so FocusScene frames the loaded box in 100 by 100
            // pixels.
            viewer.RendererInit();
            viewer.RendererResize(100, 100);
            Open(viewer, path);
            viewer.FocusScene();
            return viewer;
        }

        private static void AssertAt(Vector3 v, float x, float y, float z)
        {
            // Each coordinate is compared to three decimal places.
            Assert.Equal(x, v.m_x, 3);
            Assert.Equal(y, v.m_y, 3);
            Assert.Equal(z, v.m_z, 3);
        }

        [Fact]
        public void OpeningAFileGivesTheTopModelAndTheLoadCallbacks()
        {
            Viewer viewer = new Viewer();
            List<string> raised = new List<string>();
            viewer.GetCallbackManager().SceneLoadEvent += (m, data) => raised.Add("scene:" + data);
            viewer.GetCallbackManager().BomLoadedEvent += (m, data) => raised.Add("bom:" + data.Trim());
            viewer.OpenFileFinishEvent += state => raised.Add("end:" + state);
            string path = TriangleFile();
            string name = Path.GetFileNameWithoutExtension(path);
            Open(viewer, path);

            SModel part = (SModel)viewer.GetTopModel().GetChildren()[0];
            // Order is scene, then BOM, then the end state 0; the BOM text pairs the top entry and
            // the part's path each with the file name, tab-separated.
            Assert.Equal(new[] { "scene:" + name, "bom:M3D|MAIN|PATH|0\t" + name + "\n" + part.GetPath() + "\t" + name, "end:0" }, raised.ToArray());
            // State 0 is a successful read, so this does not throw.
            viewer.CheckReadState(0);
            Assert.Equal(name, viewer.GetTopModel().GetName());
            Assert.Equal(path, viewer.GetCurFilePath());
            // A finished read reports 100 percent.
            Assert.Equal(100f, viewer.GetReadPercent());
            AssertAt(viewer.GetSceneBox().Size(), 2, 4, 0);

            // a missing file ends the read with a failed state, which CheckReadState throws on
            raised.Clear();
            string missing = Path.Combine(Path.GetTempPath(), "missing.stl");
            Open(viewer, missing);
            Assert.Equal("end:-1", raised[0]);
            // The exception message carries the path that failed to open.
            Exception e = Assert.Throws<Exception>(() => viewer.CheckReadState(-1));
            Assert.Contains(missing, e.Message);
            viewer.CloseFile();
            // CloseFile drops the loaded model tree.
            Assert.Null(viewer.GetTopModel());
        }

        [Fact]
        public void SelectingAndPickingHitTheModelsBoxes()
        {
            string path;
            Viewer viewer = OpenedViewer(out path);
            SModel part = (SModel)viewer.GetTopModel().GetChildren()[0];
            // The centre pixel lies over the triangle's box, so the part's id is returned.
            Assert.Equal(part.GetID(), viewer.SelectShape(50, 50, 0, 0));
            // With the second argument true the pick is limited to the model; at the corner it
            // gives null, while false still gives a point.
            AssertAt(viewer.GetPickPosition(new Vector2(50, 50), true), 1, 2, 0);
            // A frame over the whole view takes in the part.
            Assert.Contains(part.GetID(), viewer.FrameSelectShape(0, 0, 100, 100, 0, 0, 0).ToArray());

            // the view's corner misses the triangle's box
            Assert.Equal(0UL, viewer.SelectShape(0, 0, 0, 0));
            Assert.Null(viewer.GetPickPosition(0, 0, true));
            Assert.NotNull(viewer.GetPickPosition(0, 0, false));
            Assert.Empty(viewer.FrameSelectShape(0, 0, 10, 10, 0, 0, 0));

            // the selected model is moved in the view plane and then put back as it was loaded
            viewer.AddSelectorModel(part);
            Assert.True(part.IsSelected());
            // With the third OperaMove argument 2 the drag moves the selection: 10 pixels to the
            // right shift it along +X.
            viewer.OperaDown(new float[] { 50, 50 }, 1);
            viewer.OperaMove(new float[] { 60, 50 }, 1, 2);
            Assert.True(part.GetWorldPosition().m_x > 0.1f);
            // Puts the selection back at its loaded position, the origin.
            viewer.RestoreSelectedModle();
            AssertAt(part.GetWorldPosition(), 0, 0, 0);
            viewer.ClearSelectorModel();
            Assert.False(part.IsSelected());
        }

        [Fact]
        public void CameraTurnsZoomsAndRestores()
        {
            string path;
            Viewer viewer = OpenedViewer(out path);
            Vector3 position = new Vector3(), zoom = new Vector3();
            Quaternion rotation = new Quaternion();
            // Fills the passed objects in place, which is why they are reused for each read.
            viewer.GetCameraState(position, rotation, zoom);
            float distance = position.m_z;
            // After framing, the camera sits over the centre 1, 2 at some distance along +Z.
            AssertAt(position, 1, 2, distance);

            // 180 pixels at half a degree each turn the camera a quarter round the scene's centre
            viewer.OperaDown(new float[] { 50, 50 }, 1);
            viewer.OperaMove(new float[] { 230, 50 }, 1, 1);
            viewer.OperaUp(new float[] { 230, 50 }, 1);
            viewer.GetCameraState(position, rotation, zoom);
            // A quarter turn about the vertical through 1, 2, 0 carries the camera from z =
            // distance to x = 1 - distance, with z back at 0.
            AssertAt(position, 1 - distance, 2, 0);
            // a move with no pointer down is dropped
            viewer.OperaMove(new float[] { 50, 50 }, 1, 1);
            viewer.GetCameraState(position, rotation, zoom);
            AssertAt(position, 1 - distance, 2, 0);

            // Returns the camera to its framed state.
            viewer.RestoreView(false);
            viewer.GetCameraState(position, rotation, zoom);
            AssertAt(position, 1, 2, distance);
            // The rotation read last is passed back unchanged, with the camera moved to 1, 2, 20.
            viewer.SetCameraState(new Vector3(1, 2, 20), rotation, new Vector3(2, 2, 2), false);
            viewer.SetCameraProjectionType(0);
            viewer.RendererResize(200, 100);
            Vector2 size = viewer.GetCameraOrthoSize();
            // Type 0 with a 200 by 100 view gives an ortho size twice as wide as it is high,
            // following the view's aspect.
            Assert.Equal(2 * size.m_y, size.m_x, 3);
            Assert.Equal(0, viewer.GetCameraProjectionType());
            viewer.SetPerspective(4);
            viewer.GetCameraState(position, rotation, zoom);
            // Only checks that the call moves the camera up past y = 2.
            Assert.True(position.m_y > 2);
        }

        [Fact]
        public void MeasuresAreTakenBetweenPickedPoints()
        {
            string path;
            Viewer viewer = OpenedViewer(out path);
            // a point on the surface under the view's centre, and the mesh corner nearest to 0.1, 0.2
            uint onSurface = viewer.SelectTempShape(50, 50, -1, 0);
            uint corner = viewer.SelectTempShape(31.4f, 87.2f, -2, 0);
            // An SMeasureAngle is given the point-to-point distance type here.
            SMeasureAngle measure = new SMeasureAngle();
            measure.SetView(viewer);
            measure.SetMeasureType(SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
            measure.SetFirstShape(onSurface);
            measure.SetSecondShape(corner);
            Assert.True(measure.CreateTempMeasure());
            // From the surface point 1, 2, 0 to the corner 0, 0, 0: sqrt(1 + 4) ≈ 2.236, shown as
            // "2.24".
            Assert.Equal("2.24", measure.GetMeasureValue());
            Assert.Contains("<Text>2.24</Text>", viewer.GetMeasureDistanceXmlValue((int)measure.GetID()));
            // the measure's text sits at 0.5, 1, 0, where the notes' pick finds it
            Assert.Equal((uint)measure.GetID(), viewer.SelectTempShape(39.7f, 70.7f, 50, 0));

            // no point off the model; the removed point, an unknown id, has no measure
            Assert.Equal(0u, viewer.SelectTempShape(0, 0, -1, 0));
            // Once the corner is removed the measure cannot be rebuilt.
            viewer.RemoveShape(corner);
            Assert.False(measure.CreateTempMeasure());
            Assert.Null(viewer.GetMeasureDistanceXmlValue(int.MaxValue));
        }

        [Fact]
        public void TheSceneIsSavedAsStlAndSvlx()
        {
            string path;
            Viewer viewer = OpenedViewer(out path);
            string stl = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stl");
            string svlx = Path.ChangeExtension(stl, ".svlx");
            // Both saves return 0 on success; a viewer with no scene returns -1.
            Assert.Equal(0, viewer.SaveAllToSTL(path, stl));
            Assert.Equal(0, viewer.SaveAllToSVLX(path, svlx));

            Viewer reopened = new Viewer();
            Open(reopened, stl);
            AssertAt(reopened.GetSceneBox().Size(), 2, 4, 0);
            List<string> hotSpots = new List<string>();
            reopened.GetCallbackManager().HotSpotLoadedEvent += (m, data) => hotSpots.Add(data);
            // The same viewer opens the SVLX after the STL, and the box matches again.
            Open(reopened, svlx);
            AssertAt(reopened.GetSceneBox().Size(), 2, 4, 0);
            // The saved SVLX holds a .bom entry.
            Assert.NotNull(reopened.GetSVLXFileItem(".bom"));
            // Raises HotSpotLoadedEvent once and sets GetIsHotSpotLoad.
            reopened.RequestHotSpot("");
            Assert.Equal(new[] { "" }, hotSpots.ToArray());
            Assert.True(reopened.GetIsHotSpotLoad());

            // with no scene there is nothing to save
            Assert.Equal(-1, new Viewer().SaveAllToSTL("", stl));
        }

        [Fact]
        public void AnSvlxOpensOffTheCallingThreadAndKeepsItsModelWhenTheReadCloses()
        {
            // As SViewControl.OpenFile drives AsynReader: the mesh-loaded handler is on before the
            // open and closes the read (AsynLoad); the model-loaded listener comes on only after the
            // open returns. The caller holds a lock until then, which the handler waits for.
            string stl = TriangleFile();
            string svlx = Path.ChangeExtension(stl, ".svlx");
            // An archive with the STL at its root, saved under an .svlx name, is opened as an
            // SVLX.
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(stl, "");
                zip.Save(svlx);
            }
            Viewer viewer = new Viewer();
            object opening = new object();
            Action modelLoaded = null;
            int loadedOn = 0, ends = 0;
            ManualResetEventSlim ended = new ManualResetEventSlim();
            // The empty lock blocks until the opening thread leaves its lock after assigning
            // modelLoaded. If the handler ran on the calling thread, the lock would re-enter at
            // once, modelLoaded would still be null and loadedOn would stay 0.
            viewer.GetCallbackManager().MeshLoadedEvent += (m, data, lod, ok) =>
            {
                lock (opening)
                {
                }
                // Closes the read from inside the handler; the checks below show the model stays
                // and the end fires once.
                viewer.AsynReadCloseFile();
                if (modelLoaded != null)
                {
                    modelLoaded();
                }
            };
            viewer.OpenFileFinishEvent += state => { ends++; ended.Set(); };
            lock (opening)
            {
                viewer.OpenFile(svlx);
                // Assigned after OpenFile returns but still under the lock, as the host does.
                modelLoaded = () => loadedOn = Thread.CurrentThread.ManagedThreadId;
            }
            Assert.True(ended.Wait(10000));
            Assert.NotEqual(0, loadedOn);
            // The model-loaded callback ran on a thread other than the test's.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, loadedOn);
            Assert.Equal(1, ends);
            AssertAt(viewer.GetSceneBox().Size(), 2, 4, 0);
        }

        [Fact]
        public void BytesOpenedInMemoryGiveATopModelWithItsPart()
        {
            // AsynReader.AsynLoad counts the top model's parts after SModelManager's in-memory open.
            byte[] data = File.ReadAllBytes(TriangleFile());
            Viewer viewer = new Viewer();
            // Pins the array so the pointer stays valid for the call; the top model is read
            // straight after it with no wait.
            fixed (byte* p = &data[0])
            {
                viewer.OpenFile((sbyte*)p, data.Length);
            }
            SModel top = viewer.GetTopModel();
            Assert.Equal(1, top.GetChildren().Count);
            // The part's Y length of 4 matches the triangle's span from 0 to 4.
            Assert.Equal(4f, ((SModel)top.GetChildren()[0]).GetWorldBoudingBox().GetYLength(), 3);
        }

        [Fact]
        public void AUrlServedByTheCloudServiceOpens()
        {
            string dir = Path.Combine(Path.GetTempPath(), "url" + Guid.NewGuid().ToString("N"));
            // The server serves files from dir and is disposed at the end of the block.
            using (CloudServer server = new CloudServer(dir))
            {
                server.Start();
                string md5 = "0123456789abcdef0123456789abcdef";
                // The file is stored under its md5 name in the files folder, and the record gives
                // its display name.
                File.Copy(TriangleFile(), Path.Combine(dir, "files", md5));
                server.State.Files.Add(new FileRecord { Md5 = md5, FileName = "gear.stl" });
                Viewer viewer = new Viewer();
                // The top model takes its name from the URL's file name without the extension.
                Open(viewer, server.Url + "files/" + md5 + "/gear.stl");
                Assert.Equal("gear", viewer.GetTopModel().GetName());
                AssertAt(viewer.GetSceneBox().Size(), 2, 4, 0);
                // the path the viewer gives after a remote load is that of the local copy
                Assert.True(File.Exists(viewer.GetCurFilePath()));
            }
        }

        [Fact]
        public void WalkingStartsWithZeroAndStopsWithOne()
        {
            string path;
            Viewer viewer = OpenedViewer(out path);
            // A new viewer starts in ViewMode.
            Assert.Equal(SViewControlModelTypes.ViewMode, viewer.GetWalkThrough());
            Vector3 start = new Vector3(), position = new Vector3(), zoom = new Vector3();
            Quaternion rotation = new Quaternion();
            viewer.GetCameraState(start, rotation, zoom);
            Action drag = () =>
            {
                viewer.OperaDown(new float[] { 50, 50 }, 1);
                viewer.OperaMove(new float[] { 230, 50 }, 1, 1);
                viewer.OperaUp(new float[] { 230, 50 }, 1);
            };

            // walking, a drag turns the camera about itself; in the plain view, about the scene
            viewer.SetWalkThrough(SViewControlModelTypes.Walkthrough);
            drag();
            viewer.GetCameraState(position, rotation, zoom);
            // While walking, a drag turns the camera about itself, so its position is unchanged.
            AssertAt(position, start.m_x, start.m_y, start.m_z);
            viewer.SetWalkThrough(SViewControlModelTypes.ViewMode);
            drag();
            viewer.GetCameraState(position, rotation, zoom);
            // In ViewMode the same drag orbits the scene, so z moves.
            Assert.NotEqual(start.m_z, position.m_z, 1);
        }

        [Fact]
        public void UpIndexFourIsPlusZ()
        {
            // SViewControl.SetDefaultModelDirection hands on the walk-through panel's index
            // (0..5: +X, -X, +Y, -Y, +Z, -Z); walking up follows it.
            string path;
            Viewer viewer = OpenedViewer(out path);
            Vector3 start = new Vector3(), position = new Vector3(), zoom = new Vector3();
            Quaternion rotation = new Quaternion();
            viewer.GetCameraState(start, rotation, zoom);
            // Index 4 is +Z, so MoveUpAndDown by 2 raises the camera by 2 along Z.
            SWalkthroughHandler.SetUpDirection(viewer, 4);
            SWalkthroughHandler.MoveUpAndDown(viewer, 2);
            viewer.GetCameraState(position, rotation, zoom);
            AssertAt(position, start.m_x, start.m_y, start.m_z + 2);
        }
    }
}
