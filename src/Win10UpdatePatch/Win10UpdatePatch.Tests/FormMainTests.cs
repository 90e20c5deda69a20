/*
 * Drives FormMain through its window, buttons and public members, then checks the registry values,
 * boot store text, layout file and task files it leaves behind. The constructor wipes the HKLM
 * SOFTWARE and SYSTEM trees, the tasks folder, the boot store file and the layout file, so each
 * test starts empty. Parallel runs are turned off for the assembly because every test shares that
 * one registry and folder. Create writes ReleaseId before building the form, Open also shows it so
 * its buttons can be clicked, and RunTask starts a second process that reads the same registry and
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Win10UpdatePatch.Tests
{
    // Runs on the stand-in machine (stubs/machine): the current folder holds the tasks, the boot store
    // and the layout file, and MONO_REGISTRY_PATH the registry.
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE, like every subkey given to SetValue and GetValue.
        /// </summary>
        private const string Policy = @"Software\Policies\Microsoft\Windows\WindowsUpdate";
        private const string Settings = @"SOFTWARE\Microsoft\WindowsUpdate\UpdatePolicy\Settings";
        /// <summary>
        /// The prep step writes a layout here only when no file exists yet.
        /// </summary>
        private const string LayoutModificationXml = @"C:\\Users\Default\AppData\Local\Microsoft\Windows\Shell\LayoutModification.xml";
        /// <summary>
        /// Set by Create, so Dispose can release whatever form the test made.
        /// </summary>
        private FormMain form;

        public FormMainTests()
        {
            // MACHINE must name the folder; the relative paths below and the form's own files
            // resolve against it, so this runs first.
            Environment.CurrentDirectory = Environment.GetEnvironmentVariable("MACHINE");
            // False means a missing tree is not an error, so a clean registry passes.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.DeleteSubKeyTree("SYSTEM", false);
            if (Directory.Exists("tasks"))
            {
                Directory.Delete("tasks", true);
            }
            // File.Delete does nothing when the file is absent, so no existence check is needed.
            File.Delete("bcd");
            File.Delete(LayoutModificationXml);
        }

        public void Dispose()
        {
            // Null when a test never called Create or failed before it.
            if (form != null)
            {
                form.Dispose();
            }
        }

        private static void SetValue(string subKey, string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
                // Flush so the value reaches the backing store before the separate task process
                // reads it.
                key.Flush();
            }
        }

        private static object GetValue(string subKey, string name)
        {
            // Registry.GetValue gives null both for a missing key and a missing value, which is
            // how the tests check that a value was deleted.
            return Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + subKey, name, null);
        }

        private static string BootStore()
        {
            // An empty string means nothing was written to the boot store.
            return File.Exists("bcd") ? File.ReadAllText("bcd") : "";
        }

        private FormMain Create(string releaseId)
        {
            // A null releaseId leaves the value unset, the case the version theory expects to show
            // as NonWin10.
            if (releaseId != null)
            {
                SetValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", releaseId);
            }
            form = new FormMain();
            return form;
        }

        private FormMain Open(string releaseId)
        {
            // Show makes the buttons visible; PerformClick does nothing on a control that cannot
            // be selected.
            Create(releaseId).Show();
            return form;
        }

        private Button Button(string name)
        {
            return (Button)form.Controls[name];
        }

        // Clicks the button and closes the message box it ends in; true when there was one.
        private bool Click(string name)
        {
            bool messageShown = false;
            // The click ends in a modal box, so PerformClick returns only once the box closes;
            // this timer ticks inside the box's message loop and closes it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The box is found by carrying the main form's caption while not being the
                    // form itself.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Text == form.Text);
                    if (box != null)
                    {
                        messageShown = true;
                        box.Close();
                    }
                };
                timer.Start();
                // If no box appears, PerformClick returns at once, the timer is disposed and
                // messageShown stays false.
                Button(name).PerformClick();
            }
            return messageShown;
        }

        // Starts the program with /task, as the scheduled task does.
        private static int RunTask()
        {
            // The assembly path is quoted so spaces in it survive; UseShellExecute must be false
            // to start mono directly.
            var startInfo = new ProcessStartInfo("mono", "\"" + typeof(FormMain).Assembly.Location + "\" /task") { UseShellExecute = false };
            using (Process task = Process.Start(startInfo))
            {
                // A task that runs past 60 seconds fails the test here instead of hanging the run.
                Assert.True(task.WaitForExit(60000));
                return task.ExitCode;
            }
        }

        /// <summary>
        /// Prep is enabled only on 1607 and 1703, post from 1703 on; 2004 falls under
        /// 1803-and-later, and a non-numeric or missing ReleaseId gives NonWin10.
        /// </summary>
        [Theory]
        [InlineData("1607", "Win10CBB1607", true, false)]
        [InlineData("1703", "Win10CBB1703", true, true)]
        [InlineData("1709", "Win10CBB1709", false, true)]
        [InlineData("2004", "Win10SAC1803Later", false, true)]
        [InlineData("abc", "NonWin10", false, false)]
        [InlineData(null, "NonWin10", false, false)]
        public void StartShowsVersionAndGatesButtons(string releaseId, string version, bool prep, bool post)
        {
            Open(releaseId);
            Assert.Equal("APEX3 Win10 UpdatePatch v1.0  Win10UpdatePatch / SHIMA SEIKI", form.Text);
            Assert.EndsWith(" / " + version, ((StatusStrip)form.Controls["statusStrip1"]).Items[0].Text);
            Assert.Equal(prep, Button("btnPrepFeatureUpdate").Enabled);
            Assert.Equal(post, Button("btnPostFeatureUpdate").Enabled);
            Assert.False(Button("btnTest").Visible);
        }

        [Fact]
        public void PrepOn1607ClearsPauseAndTaskExportsLayoutAndDefers180Days()
        {
            // The task and pause are set first so the test can see prep remove both.
            Open("1607").AddTaskSchedule();
            form.PauseFeatureUpdates = 1;
            Assert.True(Click("btnPrepFeatureUpdate"));
            Assert.False(form.GetTaskSchedule());
            Assert.Null(GetValue(Policy, "PauseFeatureUpdates"));
            // With no layout file present, prep exports the start layout, whose root element is
            // checked here.
            Assert.Contains("LayoutModificationTemplate", File.ReadAllText(LayoutModificationXml));
            // 1607 defers 180 days; the 1703 test below expects 365 and post on 1709 expects 360.
            Assert.Equal(180, GetValue(Policy, "DeferFeatureUpdatesPeriodinDays"));
            Assert.Equal(32, GetValue(Policy, "BranchReadinessLevel"));
            Assert.Equal(1, GetValue(Policy, "DeferQualityUpdates"));
            Assert.Equal(30, GetValue(Policy, "DeferQualityUpdatesPeriodinDays"));
            Assert.Equal(1, GetValue(Policy, "DeferFeatureUpdates"));
            Assert.Equal(1, GetValue(Policy, "DeferUpgrade"));
        }

        [Fact]
        public void PrepOn1703Defers365DaysAndKeepsAnExistingLayout()
        {
            // An existing layout must survive prep unchanged.
            File.WriteAllText(LayoutModificationXml, "kept");
            Open("1703");
            Assert.True(Click("btnPrepFeatureUpdate"));
            Assert.Equal(365, GetValue(Policy, "DeferFeatureUpdatesPeriodinDays"));
            Assert.Equal("kept", File.ReadAllText(LayoutModificationXml));
        }

        [Fact]
        public void PostOn1709ClearsPauseDefers360DaysSetsLegacyBootMenuAndColours()
        {
            Open("1709").PauseFeatureUpdates = 1;
            Assert.True(Click("btnPostFeatureUpdate"));
            Assert.Null(GetValue(Policy, "PauseFeatureUpdates"));
            Assert.Equal(360, GetValue(Policy, "DeferFeatureUpdatesPeriodinDays"));
            // Post sets the legacy boot menu; the test button below sets standard.
            Assert.Equal("{default} bootmenupolicy legacy\n", BootStore());
            Assert.Equal(13743257, GetValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "ActiveTitle"));
            Assert.Equal(0, GetValue(@"SYSTEM\CurrentControlSet\Control\Session Manager\Power", "HiberbootEnabled"));
        }

        [Fact]
        public void PostOn1703WritesNoDeferral()
        {
            Open("1703");
            Assert.True(Click("btnPostFeatureUpdate"));
            // On 1703, post writes no deferral but still changes the boot menu.
            Assert.Null(GetValue(Policy, "DeferFeatureUpdatesPeriodinDays"));
            Assert.Equal("{default} bootmenupolicy legacy\n", BootStore());
        }

        [Fact]
        public void ShiftAtStartShowsStandardAndLiftsGating()
        {
            // Shift is held for about two seconds by another process; the one-second sleep makes
            // sure it is down when the form starts, and waiting lets it be released before the
            // asserts.
            using (Process shift = Process.Start("xdotool", "keydown shift sleep 2 keyup shift"))
            {
                Thread.Sleep(1000);
                Open("1709");
                shift.WaitForExit();
            }
            Assert.True(Button("btnTest").Visible);
            Assert.True(Button("btnPrepFeatureUpdate").Enabled);
            Click("btnTest");
            Assert.Equal("{default} bootmenupolicy standard\n", BootStore());
        }

        [Fact]
        public void TaskOn1607AfterAutoResumeClearsPauseAndDeletesTask()
        {
            // Create without Show: the form is used only for its task helpers, while the work runs
            // in the /task process.
            Create("1607").AddTaskSchedule();
            SetValue(Policy, "PauseFeatureUpdates", 1);
            // Status 2 reads as AutoResumed on 1607, per the status theory, which is the case
            // where the task clears the pause.
            SetValue(Settings, "PausedFeatureStatus", 2);
            Assert.Equal(0, RunTask());
            Assert.Null(GetValue(Policy, "PauseFeatureUpdates"));
            Assert.False(form.GetTaskSchedule());
        }

        [Fact]
        public void TaskOn1709DeletesTaskAndLeavesPause()
        {
            Create("1709").AddTaskSchedule();
            SetValue(Policy, "PauseFeatureUpdates", 1);
            // On 1709 the task deletes itself but leaves the pause alone.
            Assert.Equal(0, RunTask());
            Assert.Equal(1, GetValue(Policy, "PauseFeatureUpdates"));
            Assert.False(form.GetTaskSchedule());
        }

        /// <summary>
        /// Only on 1607 do 0, 1 and 2 map to a state; 3, and any value on another release, give
        /// Invalid.
        /// </summary>
        [Theory]
        [InlineData("1607", 0, PausedFeatureStatus.NotPaused)]
        [InlineData("1607", 1, PausedFeatureStatus.Paused)]
        [InlineData("1607", 2, PausedFeatureStatus.AutoResumed)]
        [InlineData("1607", 3, PausedFeatureStatus.Invalid)]
        [InlineData("1709", 2, PausedFeatureStatus.Invalid)]
        public void PausedFeatureStatusFollowsTheSettingOn1607Only(string releaseId, int value, PausedFeatureStatus status)
        {
            SetValue(Settings, "PausedFeatureStatus", value);
            Assert.Equal(status, Create(releaseId).PausedFeatureStatus);
        }

        [Fact]
        public void TaskScheduleAndPausedDateCalls()
        {
            Create("1607").AddTaskSchedule();
            Assert.True(form.GetTaskSchedule());
            // The task file holds the quoted program path followed by /task.
            Assert.Equal("\"C:\\Program Files (x86)\\SHIMA SEIKI\\Win10UpdatePatch.exe\" /task \n", File.ReadAllText("tasks/Win10UpdatePatch"));
            form.DeleteTaskSchedule();
            Assert.False(form.GetTaskSchedule());
            SetValue(Settings, "PausedFeatureDate", "2018-04-01");
            SetValue(Settings, "PausedFeatureStatus", 1);
            // Deleting the paused date also removes PausedFeatureStatus.
            form.DeletePausedFeatureDate();
            Assert.Null(GetValue(Settings, "PausedFeatureDate"));
            Assert.Null(GetValue(Settings, "PausedFeatureStatus"));
        }
    }
}
