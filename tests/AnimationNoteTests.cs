/*
 * Tests that read an animation document into the CLI step managers and check how its processes,
 * steps and actions become player rows, then check a text note's shown text against its stored
 * value and when the note counts as made here. The first test parses the constant document, walks
 * process managers by index and wraps each process in step objects. The second test makes a note
 * on a fresh viewer, edits it, then creates it.
 */
using AnimationDesignerCLI;
using M3DCLI;
using Xunit;

namespace ElviLio.Tests
{
    public unsafe class AnimationNoteTests
    {
        // Process 1 with two steps (the first described, playing action 1) and child process 2 with one step.
        private const string AnimationData =
            "<SimulationAnimation Name='demo'><BehaviorAction ID='1'>" +
            "<Animation Name='move' Target='PLCID:0|1'><KeyFrame Tick='0' Value='0'/><KeyFrame Tick='20' Value='2'/></Animation>" +
            "</BehaviorAction><ProcessManager ID='1' Name='assemble'>" +
            "<Process ID='0' Name='loosen' Description='Loosen the bolts' BehaviorAction='1'/><Process ID='1' Name='lift'/>" +
            "<ProcessManager ID='2' Name='arm'><Process ID='0' Name='turn'/></ProcessManager></ProcessManager></SimulationAnimation>";

        [Fact]
        public void PlayerTaskRowsComeFromTheDocumentsProcessesAndSteps()
        {
            CCLISimulationAnimationManager manager = new CCLISimulationAnimationManager();
            // ReadFromData must succeed before the step manager holds anything, and every later
            // lookup depends on this parse.
            Assert.True(manager.ReadFromData(AnimationData));
            CCLIAnimationStepManager stepManager = manager.GetAnimationStepManager();
            Assert.Equal(1, stepManager.GetProcessManagerCount());
            // Index 1 is past the single top-level process manager, so the lookup returns null
            // instead of throwing.
            Assert.Null(stepManager.GetCLIProcessManagerByIndex(1));
            CCLIProcessManager process = stepManager.GetCLIProcessManagerByIndex(0);
            Assert.Equal("assemble", new SAnimationProcess(process).GetName());
            Assert.Equal(2, process.GetProcessCount());
            // Only two Process elements sit directly under manager 1, and the nested manager's
            // step is not counted, so index 2 is out of range.
            Assert.Null(process.GetProcessByIndex(2));

            SAnimationStep first = new SAnimationStep(process.GetProcessByIndex(0));
            SAnimationStep second = new SAnimationStep(process.GetProcessByIndex(1));
            Assert.Equal("Loosen the bolts", first.GetStepInfo());
            // A step's process id is its owning manager's ID attribute, 1 here, not the step's own
            // ID of 0.
            Assert.Equal(1, first.GetProcessId());
            // A step without a Description attribute yields an empty string, not null.
            Assert.Equal("", second.GetStepInfo());
            // The player seeks by the tick of a step's action; a step without one has none.
            CLISBehaviorAction action = first.GetCLIProcess().GetBehaviorAction();
            // The action's last tick is taken from its keyframes: with keyframes at ticks 0 and 20
            // it is 20.
            Assert.Equal(20, action.GetAllAniLastTick());
            Assert.Null(second.GetCLIProcess().GetBehaviorAction());
            SAnimationStep childStep = new SAnimationStep(process.GetChildProcessManagerByIndex(0).GetProcessByIndex(0));
            Assert.Equal(0, childStep.GetId());
            // The child step's own ID is 0, while its process id comes from the nested manager's
            // ID, 2.
            Assert.Equal(2, childStep.GetProcessId());
        }

        [Fact]
        public void TextNoteShowsEditedTextAndIsOwnOnlyWhenMadeHere()
        {
            Viewer viewer = new Viewer();
            STextNote note = new STextNote();
            note.SetView(viewer);
            Assert.True(note.CreateMeasure());
            // A note read or received is not own: the panel shows its author before the text.
            Assert.False(note.GetIsOwnCreate());
            note.SetText("check bolt");
            // EditText takes the author-prefixed value: GetText keeps the plain text set before,
            // while the measure value holds the whole prefixed string.
            note.EditText("anna:check bolt");
            Assert.Equal("check bolt", note.GetText());
            Assert.Equal("anna:check bolt", note.GetMeasureValue());
            // Create marks the note as made here, so GetIsOwnCreate reads true only after this
            // call.
            Assert.True(note.Create());
            Assert.True(note.GetIsOwnCreate());
        }
    }
}
