/*
 * Tests the undo manager and its recorder using a small object that lives in a list. Each test
 * opens a record on the recorder and notes creates, deletes and edits around the real changes. It
 * then ends the record, drives Undo and Redo on the manager, and checks the list, the object's
 * name, the step counts and names, and the RestoreEvent sequence. Item supplies the restore
 * callbacks the manager calls, so recorded steps act on the test's own list and field. The
 * recorder calls follow a fixed order: BeginRecord, then EditObject before a change but
 * CreateObject or DeleteObject after it, then EndRecord.
 */
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;
using Xunit;

namespace ElviLio.Tests
{
    public class UnDoCLITests
    {
        /// <summary>An undoable object like SHotSpot: a name, and a list it lives in.</summary>
        private class Item : CLIUnDoObject
        {
            /// <summary>
            /// Starts at "A" and is the only property the edit snapshot tracks.
            /// </summary>
            public string Name = "A";

            /// <summary>
            /// Undoing a create takes the object out of its parent list; the parent must be a
            /// List&lt;Item&gt; or the cast throws.
            /// </summary>
            public override void UnDoCreateRestore(object cliObject, object cliParentObject)
            {
                ((List<Item>)cliParentObject).Remove((Item)cliObject);
            }

            /// <summary>
            /// Undoing a delete appends the object to the end of the list, not at its former index.
            /// </summary>
            public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
            {
                ((List<Item>)cliParentObject).Add((Item)cliObject);
            }

            /// <summary>
            /// Snapshot taken when EditObject is called, so it holds the name before the change.
            /// </summary>
            public override Dictionary<string, string> UnDoRecordPrePropertyValues()
            {
                return new Dictionary<string, string> { { "Name", Name } };
            }

            /// <summary>
            /// Keeps only the entries whose recorded value differs from the current Name, so an
            /// edit that ends on the same name gives an empty dictionary.
            /// </summary>
            public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> pre)
            {
                return pre.Where(kv => kv.Value != Name).ToDictionary(kv => kv.Key, kv => kv.Value);
            }

            /// <summary>
            /// Swaps stored and current values: with "A" stored and Name "B", Name becomes "A" and
            /// the dictionary now holds "B", so the same call serves undo and the redo after it.
            /// </summary>
            public override void UnDoEditRestore(ref Dictionary<string, string> changed)
            {
                string stored = changed["Name"];
                changed["Name"] = Name;
                Name = stored;
            }
        }

        /// <summary>
        /// Returns a live list that fills as RestoreEvent is raised; it must be subscribed before
        /// Undo or Redo to see their events.
        /// </summary>
        private static List<RestoreEventArgs> Events(CLIUnDoManager manager)
        {
            List<RestoreEventArgs> events = new List<RestoreEventArgs>();
            manager.RestoreEvent += (sender, e) => events.Add(e);
            return events;
        }

        [Fact]
        public void CreateIsUndoneAndRedone()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            List<RestoreEventArgs> events = Events(manager);
            int endRecords = 0;
            manager.EndRecordEvent += m => endRecords++;
            List<Item> list = new List<Item>();
            Item item = new Item();
            CLIUnDoRecorder recorder = manager.GetCLIUnDoRecorder();

            recorder.BeginRecord("Create");
            Assert.True(recorder.IsRecording());
            list.Add(item);
            // Recorded after the add, because undoing it removes the item; the object type passed
            // here comes back on the restore data.
            recorder.CreateObject(item, list, CLIObjectType.SMeasureObject, CLIObjectType.UnKnow);
            recorder.EndRecord(true);
            Assert.Equal(1, endRecords);
            Assert.Equal(1, manager.GetUndoCount());
            Assert.Equal("Create", manager.GetUndoStepName(0));

            manager.Undo();
            Assert.Empty(list);
            // One undo raises three events in order; the second carries the step's restore data
            // and the third the list-level operation.
            Assert.Equal("CLICHANGEVALUE_BEFORE,CLICHANGEVALUE_AFTER,UndoAndRedo", string.Join(",", events.Select(e => e.RestoreEvent)));
            CLIRestoreOperationData data = events[1].OperationDataA.Single();
            Assert.Same(item, data.SObject);
            Assert.Same(list, data.ParentSObject);
            Assert.Equal(CLIObjectType.SMeasureObject, data.ObjectType);
            Assert.Equal(CLIOperationType.CLIINSERT, data.OperationType);
            Assert.Equal(CLIOperationType.Delete, events[2].OperationDataA.Single().OperationType);
            Assert.Equal(0, manager.GetUndoCount());
            Assert.Equal(1, manager.GetRedoCount());
            Assert.Equal("Create", manager.GetRedoStepName(0));

            // Cleared so indexes 1 and 2 refer to the redo's own events.
            events.Clear();
            manager.Redo();
            Assert.Same(item, list.Single());
            Assert.Equal(CLIOperationType.CLIDELETE, events[1].OperationDataA.Single().OperationType);
            Assert.Equal(CLIOperationType.Add, events[2].OperationDataA.Single().OperationType);
            Assert.Equal(1, manager.GetUndoCount());
            Assert.Equal(0, manager.GetRedoCount());
        }

        [Fact]
        public void DeleteAndEditAreUndoneAndRedone()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            List<RestoreEventArgs> events = Events(manager);
            CLIUnDoRecorder recorder = manager.GetCLIUnDoRecorder();
            Item item = new Item();
            List<Item> list = new List<Item> { item };

            recorder.BeginRecord("Edit and delete");
            // Must come before the rename, since it snapshots the current name.
            recorder.EditObject(item);
            item.Name = "B";
            list.Remove(item);
            recorder.DeleteObject(item, list);
            recorder.EndRecord(true);

            // Restored last first: the item comes back, then gets its old name.
            manager.Undo();
            // events[1] is the CLICHANGEVALUE_AFTER event, whose data lists the later delete
            // before the earlier edit.
            Assert.Equal("CLIDELETE,CLICHANGEVALUE", string.Join(",", events[1].OperationDataA.Select(d => d.OperationType)));
            Assert.Same(item, list.Single());
            Assert.Equal("A", item.Name);

            manager.Redo();
            Assert.Empty(list);
            Assert.Equal("B", item.Name);

            // A second undo after the redo restores "A" again, because UnDoEditRestore left "A" in
            // the dictionary on the redo.
            manager.Undo();
            Assert.Equal("A", item.Name);
        }

        [Fact]
        public void UnchangedEditsAndEmptyRecordsLeaveNoStep()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            int endRecords = 0;
            manager.EndRecordEvent += m => endRecords++;
            CLIUnDoRecorder recorder = manager.GetCLIUnDoRecorder();
            Item item = new Item();

            // Outside a record nothing is recorded.
            recorder.CreateObject(item, null);
            // The name is not changed, so the change check returns nothing and EndRecord adds no
            // step, though EndRecordEvent still fires once.
            recorder.BeginRecord("Rename to the same name");
            recorder.EditObject(item);
            recorder.EndRecord(true);
            Assert.Equal(1, endRecords);
            Assert.Equal(0, manager.GetUndoCount());
        }

        [Fact]
        public void AbortedRecordIsUndoneAtOnce()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            CLIUnDoRecorder recorder = manager.GetCLIUnDoRecorder();
            Item item = new Item();

            recorder.BeginRecord("Rename");
            recorder.EditObject(item);
            item.Name = "B";
            // Ending with false undoes the record's changes at once instead of keeping a step.
            recorder.EndRecord(false);
            Assert.Equal("A", item.Name);
            Assert.False(recorder.IsRecording());
            Assert.Equal(0, manager.GetUndoCount());
        }

        [Fact]
        public void NewRecordDropsRedoAndClearDropsAll()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            CLIUnDoRecorder recorder = manager.GetCLIUnDoRecorder();
            Item item = new Item();
            // Two steps: "Rename 0" sets "N0" and "Rename 1" sets "N1".
            for (int i = 0; i < 2; i++)
            {
                recorder.BeginRecord("Rename " + i);
                recorder.EditObject(item);
                item.Name = "N" + i;
                recorder.EndRecord(true);
            }
            // Moves "Rename 1" to the redo stack and puts the name back to "N0".
            manager.Undo();
            recorder.BeginRecord("Rename again");
            recorder.EditObject(item);
            item.Name = "C";
            recorder.EndRecord(true);
            Assert.Equal(0, manager.GetRedoCount());
            // Index 0 is the oldest step; "Rename 1" is gone because the new record dropped the
            // redo stack.
            Assert.Equal(new[] { "Rename 0", "Rename again" }, new[] { manager.GetUndoStepName(0), manager.GetUndoStepName(1) });

            int endRecords = 0;
            manager.EndRecordEvent += m => endRecords++;
            // Clear raises EndRecordEvent once and empties the stacks, so the Undo below leaves
            // "C" in place.
            manager.Clear();
            Assert.Equal(1, endRecords);
            Assert.Equal(0, manager.GetUndoCount());
            manager.Undo();
            Assert.Equal("C", item.Name);

            // Dispose frees the native manager with its steps; a second Dispose does nothing.
            recorder.BeginRecord("Rename");
            recorder.EditObject(item);
            item.Name = "D";
            recorder.EndRecord(true);
            manager.Dispose();
            manager.Dispose();
        }

        [Fact]
        public void UndoAndRedoWithNothingRecordedDoNothing()
        {
            CLIUnDoManager manager = new CLIUnDoManager();
            List<RestoreEventArgs> events = Events(manager);
            // With both stacks empty neither call raises any RestoreEvent.
            manager.Undo();
            manager.Redo();
            Assert.Empty(events);
            Assert.Equal(0, manager.GetUndoCount());
            Assert.Equal(0, manager.GetRedoCount());
        }
    }
}
