using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ODataTestLauncherUI;
using Xunit;

namespace ODataServiceRegressionTestTool.Tests
{
    /// <summary>
    /// The launcher's window, made on a thread of its own in a folder laid out as the output folder (run under xvfb-run).
    /// </summary>
    [Collection("stand-in")]
    public class LauncherUITests
    {
        private readonly StandInService service;

        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own empty
        /// folder.
        /// </summary>
        private readonly ToolFolder folder = new ToolFolder();

        public LauncherUITests(StandInService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Reads a private instance field of Form1 by name; a misspelled name makes GetField return
        /// null, so the call throws instead of returning a control.
        /// </summary>
        private static T Control<T>(Form1 form, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Polls every 50 ms and pumps the message loop with DoEvents so the form's handlers keep
        /// running meanwhile; after 120 s it returns without failing, leaving the caller's
        /// assertion to report the timeout.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 120)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private void WithForm(Action<Form1> test)
        {
            ExceptionDispatchInfo failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Set before the form is built, since the tests expect the form to list
                    // TestConfigs and TestResults from the current directory; the setting is
                    // process-wide.
                    Environment.CurrentDirectory = folder.Path;
                    using (Form1 form = new Form1())
                    {
                        form.Show();
                        Application.DoEvents();
                        test(form);
                    }
                }
                catch (Exception ex)
                {
                    // Capturing keeps the original stack trace, so an assertion failing inside the
                    // test body reports where it failed.
                    failure = ExceptionDispatchInfo.Capture(ex);
                }
            });
            // Windows Forms needs a single-threaded apartment, and the state must be set before
            // Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Rethrown after Join on the test thread, so xUnit sees failures raised on the form's
            // thread.
            failure?.Throw();
        }

        [Fact]
        public void StartListsTheConfigsAndTheResults()
        {
            // before the first run there is no result folder: the window still opens, with no results
            Directory.Delete(folder.Combine("TestResults"));
            WithForm(form => Assert.Empty(Control<CheckedListBox>(form, "lbResultFiles").Items));
            Directory.CreateDirectory(folder.Combine("TestResults"));

            folder.WriteConfig("First", service.Root, string.Empty);
            folder.WriteConfig("Second", service.Root, string.Empty);
            // This file lacks the .TestConfig.xml suffix, and the assertion below expects only the
            // two configs to be listed.
            File.WriteAllText(folder.Combine("TestConfigs/notes.xml"), "<notes />");
            File.WriteAllText(folder.Combine("TestResults/First.TestResult.20260101T000000.xml"), "<TestResults />");

            WithForm(form =>
            {
                // Sorted before comparing, so the test does not depend on the order in which the
                // form fills the list.
                Assert.Equal(new[] { "First.TestConfig.xml", "Second.TestConfig.xml" },
                    Control<ComboBox>(form, "cmbTestConfigList").Items.Cast<string>().OrderBy(name => name));
                Assert.Equal(new[] { "First.TestResult.20260101T000000.xml" },
                    Control<CheckedListBox>(form, "lbResultFiles").Items.Cast<FileInfo>().Select(file => file.Name));
            });
        }

        [Fact]
        public void ExecuteRunsTheConsoleAndListsItsResultOnceItExits()
        {
            // Restricts the run to the Shippers entity set and turns on the Top test alongside
            // EndPointTest.
            string config = folder.WriteConfig("Launch", service.Root, "<Top>true</Top>", "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\"");

            WithForm(form =>
            {
                Control<ComboBox>(form, "cmbTestConfigList").Text = config;
                Control<Button>(form, "btnExecuteTest").PerformClick();
                Label status = Control<Label>(form, "lblStatus");
                // The status label reading "Finished/Ready" is taken as the sign that the console
                // has exited and the result list is refreshed.
                WaitFor(() => status.Text == "Finished/Ready");

                Assert.Equal("Finished/Ready", status.Text);
                Assert.Contains(Control<CheckedListBox>(form, "lbResultFiles").Items.Cast<FileInfo>(),
                    file => file.Name.StartsWith("Launch.TestResult.") && file.Name.EndsWith(".xml"));
            });
        }

        [Fact]
        public void EditViewAndResultOpenTheChosenFileInTheirPrograms()
        {
            string config = folder.WriteConfig("Open", service.Root, string.Empty);
            string result = folder.Combine("TestResults/Open.TestResult.20260101T000000.xml");
            File.WriteAllText(result, "<TestResults />");

            WithForm(form =>
            {
                Control<ComboBox>(form, "cmbTestConfigList").Text = config;
                Control<Button>(form, "btnEditConfigFile").PerformClick();
                Control<Button>(form, "btnViewConfiguration").PerformClick();
                Control<CheckedListBox>(form, "lbResultFiles").SelectedIndex = 0;
                // The handler is called directly with null sender and event args; it works from
                // the SelectedIndex set just above.
                typeof(Form1).GetMethod("lbResultFiles_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
            });

            string configPath = Path.Combine(folder.Path, "TestConfigs", config);
            string notepad = folder.Combine("Notepad.exe.log"), iexplore = folder.Combine("iexplore.exe.log");
            // Waits after the form is closed for both logs, with two lines in the iexplore log:
            // one for the viewed config and one for the result file.
            WaitFor(() => File.Exists(notepad) && File.Exists(iexplore) && File.ReadAllLines(iexplore).Length == 2);
            Assert.Equal("Notepad.exe asked to open: " + configPath, File.ReadAllText(notepad).Trim());
            // Both sides are sorted, so the order in which the two open requests were logged does
            // not matter.
            Assert.Equal(new[] { configPath, result }.Select(path => "iexplore.exe asked to open: " + path).OrderBy(line => line),
                File.ReadAllLines(iexplore).OrderBy(line => line));
        }
    }
}
