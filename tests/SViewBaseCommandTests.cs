/*
 * Tests for the command base classes and for the language dictionaries. RecordingCommand writes
 * the event notifications it subscribes to and its own OnExecute and Close overrides into one
 * list, so a test can check how they interleave, while Listener records only the event kinds an
 * outside subscriber gets. AsyncCommand signals and notes its thread so the test can wait for
 * background work. RepoDir finds the solution folder from the test binaries and is also used by
 * ResourceTests; the dictionary test scans each part's sources for literal lookup keys and checks
 * them against that part's lang files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using ElviLio.Base;
using Xunit;

namespace ElviLio.Tests
{
    public class SViewBaseCommandTests
    {
        /// <summary>
        /// The handler is added in the constructor, before any other subscriber, so every event the
        /// command raises lands in Seen in order, mixed with the "OnExecute" and "Close" entries
        /// the overrides add.
        /// </summary>
        private class RecordingCommand : SCommand
        {
            public readonly List<string> Seen = new List<string>();

            public RecordingCommand()
            {
                AddEventHandler((cmd, args) => Seen.Add(args.CommandEvent.ToString()));
            }

            public override void OnExecute()
            {
                Seen.Add("OnExecute");
            }

            public override void Close()
            {
                Seen.Add("Close");
                base.Close();
            }
        }

        private class Listener : ISCommandListener
        {
            public readonly List<SCommandEvent> Events = new List<SCommandEvent>();

            public void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
            {
                Events.Add(commandEventArgs.CommandEvent);
            }
        }

        [Fact]
        public void ExecuteAndCloseTellTheLifeCycleOnce()
        {
            var command = new RecordingCommand();
            var listener = new Listener();
            command.AddEventHandler(listener.SCommandEventHandler);

            // Close is called twice on purpose: the expected lists show the second call still
            // reaches the override but raises no further event.
            command.Execute();
            Assert.True(command.IsRunning());
            command.Close();
            command.Close();

            // Trace: Execute raises SCommand_Begin and Invoke, runs OnExecute, then raises
            // Happened; the first Close logs "Close" before base.Close raises SCommand_End; the
            // second logs only "Close".
            Assert.Equal(new[] { "SCommand_Begin", "Invoke", "OnExecute", "Happened", "Close", "SCommand_End", "Close" }, command.Seen);
            // The outside listener, subscribed after construction, sees the same four events once
            // each, without the override entries.
            Assert.Equal(new[] { SCommandEvent.SCommand_Begin, SCommandEvent.Invoke, SCommandEvent.Happened, SCommandEvent.SCommand_End },
                listener.Events.ToArray());
            Assert.False(command.IsRunning());
        }

        private class AsyncCommand : SAsyncCommand
        {
            /// <summary>
            /// Execute may return before the work runs, so the work sets this event and the test
            /// waits on it instead of checking right away.
            /// </summary>
            public readonly ManualResetEventSlim Ran = new ManualResetEventSlim();
            public int Thread;

            protected override void OnAsyncExecute(string[] args)
            {
                Thread = System.Threading.Thread.CurrentThread.ManagedThreadId;
                Ran.Set();
            }
        }

        [Fact]
        public void AsyncCommandRunsItsWorkOffTheCallingThread()
        {
            var command = new AsyncCommand();
            command.Execute();
            // The five-second timeout makes work that never runs fail the test rather than block
            // it forever.
            Assert.True(command.Ran.Wait(5000));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, command.Thread);
        }

        /// <summary>
        /// Walks up from the test binaries' folder until one holds ElviLio.sln. TrimEnd is needed
        /// because BaseDirectory ends with a separator, and GetDirectoryName of "a/b/" returns
        /// "a/b" without moving up. If no ancestor holds the file, GetDirectoryName of the root
        /// returns null and Path.Combine throws ArgumentNullException.
        /// </summary>
        internal static string RepoDir()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ElviLio.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        // Each part's own dictionaries hold every key it looks up in the application's resources
        // (FindResource throws on a missing key); SViewBase, the frame, the user part, the cloud plug-in.
        [Fact]
        public void LanguageDictionariesHoldEveryKeyEachPartLooksUp()
        {
            foreach (string part in new[] { "ElviLio.Base", "ElviLio.Frame", "ElviLio.SViewUser", "ElviLio" })
            {
                string baseDir = Path.Combine(RepoDir(), part);
                var used = new HashSet<string>();
                foreach (string file in Directory.GetFiles(Path.Combine(baseDir, "src"), "*.cs", SearchOption.AllDirectories))
                {
                    // Only literal keys are caught, e.g. FindString("Save") or
                    // Application.Current.FindResource("Save") both give "Save"; keys built at run
                    // time are not checked.
                    foreach (Match m in Regex.Matches(File.ReadAllText(file), "(?:FindString|Current\\.FindResource)\\(\"([^\"]+)\"\\)"))
                    {
                        used.Add(m.Groups[1].Value);
                    }
                }
                XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
                foreach (string lang in new[] { "en_US", "zh_CN" })
                {
                    // Keys are the x:Key attributes of the root's direct children; a child without
                    // one gives a null entry.
                    var keys = XDocument.Load(Path.Combine(baseDir, "lang", lang + ".xaml")).Root.Elements()
                        .Select(e => (string)e.Attribute(x + "Key")).ToList();
                    // Prefixing each missing key with the part name makes the failure message say
                    // which part lacks it.
                    Assert.Empty(used.Except(keys).Select(k => part + ": " + k));
                    // A key listed twice makes the count differ from the distinct count.
                    Assert.Equal(keys.Count, keys.Distinct().Count());
                }
            }
        }
    }
}
