/*
 * Xunit tests of the AnimationDesignerCLI wrappers. Most of them read the AnimationData fixture
 * through ReadFromData and check its values and edits through the wrappers. The tests hand the API
 * object its manager through SetSAManager before using it on a document. Three tests write a file
 * through TempFile and read it back, two as XML through XmlName and one through a second manager.
 */
using System.Collections;
using System.IO;
using AnimationDesignerCLI;
using Xunit;

namespace ElviLio.Tests
{
    public class AnimationDesignerCLITests
    {
        // One action with one path animation (path 7) of three key frames, and a child animation.
        private const string AnimationData =
            "<SimulationAnimation Name='demo'><BehaviorAction ID='1'>" +
            "<Animation Name='move' Target='PLCID:0|1' Path='7' Reverse='1' Span='40' Offset='5' Up='0 0 1'>" +
            "<KeyFrame Tick='0' Value='0'/><KeyFrame Tick='10' Value='1'/><KeyFrame Tick='20' Value='2'/></Animation>" +
            "</BehaviorAction><ChildAnimation ID='4' Name='arm' SAFile='arm.animation' PlcPath='0|c'/></SimulationAnimation>";

        /// <summary>
        /// Every file lands in one subfolder of the temp directory. CreateDirectory does nothing
        /// when the folder exists, and File.Delete does nothing for a missing file; deleting clears
        /// a leftover from an earlier run, so File.Exists and the read-backs see only this run's
        /// output.
        /// </summary>
        private static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "AnimationDesignerCLITests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            File.Delete(file);
            return file;
        }

        /// <summary>
        /// Reads the fixture into the given manager and returns the first path animation
        /// GetPathAnimation(-1) yields, or null if it yields none; the fixture has one, named move.
        /// </summary>
        private static CCLIPathAnimation LoadPathAnimation(CCLISimulationAnimationManager manager)
        {
            manager.ReadFromData(AnimationData);
            foreach (CCLIPathAnimation animation in manager.GetPathAnimation(-1))
            {
                return animation;
            }
            return null;
        }

        [Fact]
        public void SessionChecksRecordingPlaysReversedAndSavesTheSAFile()
        {
            string file = TempFile("session.animation");
            CCLIAnimationAPI api = new CCLIAnimationAPI();
            int records = 0;
            // Counts RecordEvent raises: one is expected from the RecColorWinkMaxTimes call that
            // succeeds and one from FireRecordEvent, giving 1 and then 2.
            api.RecordEvent += e => records++;

            // Without an animation document nothing can be recorded, made or saved.
            Assert.False(api.IsEnableRec());
            Assert.Equal(0, api.RecColorWinkMaxTimes(0.5f));
            Assert.Null(api.GetNewBehaviorAction());
            Assert.True(api.SAFilePathNameIsEmpty());
            Assert.NotEqual(0, api.SaveSAFile());

            CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager();
            api.SetSAManager(manager);
            manager.InitData();
            Assert.NotEqual(0, api.SaveSAFile());
            manager.SetSAFilePath(file);
            // With the name emptied, the saved document's Name is expected to read session, the
            // stem of the file path set just above.
            manager.SetName("");
            manager.InitData();

            Assert.False(api.IsEnableRec());
            // Recording is expected to stay disabled until the recording UI is shown; after that,
            // RecColorWinkMaxTimes returns 1 instead of 0 and raises RecordEvent.
            api.SetShowRecUI(true);
            Assert.True(api.IsEnableRec());
            Assert.Equal(1, api.RecColorWinkMaxTimes(0.5f));
            Assert.Equal(1, records);
            api.FireRecordEvent();
            Assert.Equal(2, records);

            api.SetReversePlay(true);
            Assert.True(api.IsReversePlay());
            Assert.True(manager.GetReversePlay());
            Assert.NotNull(api.GetNewBehaviorAction());

            // With auto-save off, AutoSaveSAFile is expected to return false without writing the
            // file; turning auto-save on makes the same call succeed.
            Assert.False(api.AutoSaveSAFile());
            Assert.False(File.Exists(file));
            api.SetAutoSave(true);
            Assert.True(api.AutoSaveSAFile());
            Assert.False(api.SAFilePathNameIsEmpty());
            Assert.Equal(0, api.SaveSAFile());
            Assert.Equal("session", XmlName(file));
        }

        /// <summary>
        /// Loads a saved file and returns its root Name attribute; a missing file or attribute
        /// throws, which fails the calling test.
        /// </summary>
        private static string XmlName(string file)
        {
            return System.Xml.Linq.XDocument.Load(file).Root.Attribute("Name").Value;
        }

        [Fact]
        public unsafe void EditingRewritesKeyFramesUnlessLocked()
        {
            CCLIPathAnimation animation = LoadPathAnimation(new CCLISimulationAnimationManager());
            Assert.Equal("move", animation.GetName());
            Assert.Equal("PLCID:0|1", animation.GetPath());
            Assert.True(animation.GetTimeLine().IsSame(animation.GetTimeLine()));
            // These read back the fixture's Path='7', Reverse='1' and Up='0 0 1', whose third
            // number is the Z of the up direction.
            Assert.Equal(7, animation.GetPathID());
            Assert.Equal(1, animation.GetReverse());
            Assert.Equal(1, animation.GetUpDirection().Z);

            // The fixture starts with key frames at ticks 0, 10 and 20, and each step works on
            // what the one before left. The copy makes 30 the last tick and deleting it gives 20
            // back. The mirror is expected to report 2 and end at 40, Reversion to report 5, and
            // MirrorImageSingle(10) to report 1 with the last tick at 50.
            animation.CopyKeyFrame(20, 30);
            Assert.Equal(30, animation.GetLastTick());
            animation.DeleteKeyFrames(new ArrayList { 30 });
            Assert.Equal(20, animation.GetLastTick());
            Assert.Equal(2, animation.MirrorImage(false));
            Assert.Equal(40, animation.GetLastTick());
            Assert.Equal(5, animation.Reversion());
            Assert.Equal(1, animation.MirrorImageSingle(10));
            Assert.Equal(50, animation.GetLastTick());
            Assert.Equal(-1, animation.MirrorImageSelect(null));

            animation.SetLoop(true, false);
            Assert.True(animation.GetLoop(false));
            Assert.False(animation.GetLoop(true));

            // Reversion always asks about the step lock; a locked animation keeps its key frames.
            animation.SetLockedStatus(true, true);
            Assert.True(animation.IsLocked(true));
            Assert.False(animation.IsLocked(false));
            Assert.Equal(0, animation.Reversion());
            Assert.Equal(0, animation.MirrorImage(true));
            animation.DeleteKeyFrames(new ArrayList { 0 });
            Assert.Equal(0, animation.GetFirstTick());
            Assert.False(animation.IsCanSlice());
            // Releasing the step lock lets Slice succeed, and the last tick is expected to drop
            // from 50 to 10.
            animation.SetLockedStatus(false, true);
            Assert.True(animation.Slice());
            Assert.Equal(10, animation.GetLastTick());

            // A CLISAnimation made over null is expected to give empty results rather than throw:
            // an empty name, a null time line and action, and -1 from the edits.
            CLISAnimation none = new CLISAnimation(null);
            Assert.Equal("", none.GetName());
            Assert.Null(none.GetTimeLine());
            Assert.Equal(-1, none.Reversion());
            Assert.Equal(-1, none.MirrorImage(false));
            Assert.Null(none.GetBehaviorAction());
        }

        [Fact]
        public void PathAnimationKeyFramesFollowThePathFromTheFirstTick()
        {
            CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager();
            CCLIAnimationAPI api = new CCLIAnimationAPI();
            api.SetSAManager(manager);
            // The auto key frame count of 5 is set before the call below, which is expected to
            // return 3 with three path points passed; its 7 matches the fixture's Path='7'.
            api.SetAutoKeyFrameNum(5);
            CCLIPathAnimation pathAnimation = LoadPathAnimation(manager);

            // The action's current tick is set to the path animation's first tick, 0, before
            // adding. The new key frames are then expected to span ticks 0 to 10 in the execution
            // animation, while the action's last tick over all its animations stays at the
            // fixture's 20.
            pathAnimation.GetBehaviorAction().SetCurrentTick((float)pathAnimation.GetFirstTick());
            CLISAnimation execution = pathAnimation.GetExecuteAnimation();
            ArrayList points = new ArrayList { new CLIAniPoint(), new CLIAniPoint(), new CLIAniPoint() };
            Assert.Equal(3, api.AddCameraPosRotFollowPathKeyFrame(new CLIAniPoint(), points, new ArrayList { new CLIAniQuat() }, 1, new float[2], true, 7, execution, false));
            Assert.Equal(0, execution.GetFirstTick());
            Assert.Equal(10, execution.GetLastTick());
            Assert.Equal(20, pathAnimation.GetBehaviorAction().GetAllAniLastTick());

            // Deleting the path animations keeps the animation that executes them.
            manager.DeletePathAnimation();
            Assert.Empty(manager.GetPathAnimation(-1));
            Assert.True(manager.HasAnimations());
        }

        [Fact]
        public void PathStoreKeepsPathsAndPointsThroughTheSAFile()
        {
            string file = TempFile("paths.animation");
            CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager();
            manager.InitData();
            CCLIAnimationPathManager paths = manager.GetPathManager();
            Assert.False(paths.AddPath(null));

            CCLIAnimationPath path = new CCLIAnimationPath();
            Assert.True(paths.AddPath(path));
            // The ID and name are set after the path joins the store, and GetPath(3) is still
            // expected to return that same object.
            path.SetID(3);
            path.SetName("route");
            path.AddPoint(new CLIAniPoint { X = 1 });
            path.AddPoint(new CLIAniPoint { X = 4 });
            path.AddKnotPoint(new CLIAniPoint { Y = 2 });
            Assert.Same(path, paths.GetPath(3));
            Assert.Null(paths.GetPath(9));
            // Writing the file and reading it into a second manager checks that the two passing
            // points (X 1 and 4) and the knot point (Y 2) come back; index 2 is past the two
            // points and gives null.
            Assert.True(manager.WriteToFile(file));

            CCLISimulationAnimationManager reread = new CCLISimulationAnimationManager();
            Assert.True(reread.ReadFromFile(file));
            CCLIAnimationPath loaded = reread.GetPathManager().GetPath(3);
            Assert.Equal("route", loaded.GetName());
            CCLIPathPassingPoint passing = loaded.GetPassingPoint();
            Assert.Equal(2, passing.GetPointCount());
            Assert.Equal(4, passing.GetPointByIdx(1).X);
            Assert.Null(passing.GetPointByIdx(2));
            Assert.Equal(2, ((CLIAniPoint)loaded.GetKnotPoint().GetPoints()[0]).Y);
            Assert.True(passing.AddPoint(new CLIAniPoint()));
            Assert.False(passing.AddPoint(null));

            // Clearing drops the store: the old path forgets its native path and adding fails.
            manager.ClearPath();
            Assert.Equal(-1, path.GetID());
            Assert.Equal(0, paths.GetPathCount());
            Assert.False(paths.AddPath(new CCLIAnimationPath()));
            Assert.Equal(0, manager.GetPathManager().GetPathCount());
        }

        [Fact]
        public void ChildAnimationIsFoundByPlacementPathAndSavedAlone()
        {
            string file = TempFile("arm.animation");
            CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager();
            CCLIAnimationAPI api = new CCLIAnimationAPI();
            api.SetSAManager(manager);
            // Children are expected to load with the document only while this flag is on; the
            // second read, with it off, finds no child at 0|c.
            manager.SetLoadChildrenAnimationWhenOpen(true);
            manager.ReadFromData(AnimationData);

            // The placement path 0|12, given 16 and the instance type, is expected to become
            // PLCID:0|c. That is the fixture's child PlcPath behind the six-character PLCID:
            // prefix, which Substring(6) strips for the lookup.
            string saPlcPath = api.ConvertPlcPathToSAPlcPath("0|12", 16, CLITargetObjectType.CLI_TOT_INSTANCE);
            Assert.Equal("PLCID:0|c", saPlcPath);
            CCLIProcessManager child = manager.GetAnimationStepManager().GetChildAnimationByPlcPath(saPlcPath.Substring(6));
            Assert.Equal("arm.animation", ((CCLIChildAnimation)child).GetSAFileName());
            Assert.True(child.SaveAs(file));
            Assert.Equal("arm", XmlName(file));

            manager.SetLoadChildrenAnimationWhenOpen(false);
            manager.ReadFromData(AnimationData);
            Assert.Null(manager.GetAnimationStepManager().GetChildAnimationByPlcPath("0|c"));
        }
    }
}
