using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Management.Automation;

namespace Win10UpdatePatch
{
    public partial class FormMain : Form
    {
        private const string taskName = "Win10UpdatePatch";
        private const string destFileName = @"C:\Program Files (x86)\SHIMA SEIKI\Win10UpdatePatch.exe";
        private const string keyNameRoot = @"HKEY_LOCAL_MACHINE";
        private const string LayoutModificationXml = @"C:\\Users\Default\AppData\Local\Microsoft\Windows\Shell\LayoutModification.xml";
        private Win10Version OSVer = Win10Version.NonWin10;
        private DateTime FeatureUpdatePauseLimit = new DateTime(2018, 4, 30);
        private DateTime ReleaseSAC1703 = new DateTime(2017, 7, 11);
        private DateTime ReleaseSAC1709 = new DateTime(2018, 1, 18);
        private DateTime ReleaseSAC1803 = new DateTime(2018, 7, 10);
        private DateTime ReleaseSAC1809 = new DateTime(2019, 3, 28);
        private DateTime ReleaseSAC1903 = new DateTime(2019, 5, 21);
        private bool taskMode = false;
        private int nDeferFeatureUpdatesPeriodinDays = 0;
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetKeyState")]
        static extern short GetKeyState(int nVirtKey);

        public FormMain()
        {
            InitializeComponent();
            OSVer = this.GetWin10Version();
            Trace.WriteLine(Environment.CommandLine);
            foreach (var s in Environment.GetCommandLineArgs())
            {
                Trace.WriteLine(s);
                if (s.ToLower() == "/task")
                {
                    this.taskMode = true;
                }
            }
        }

        private bool SetDeferFeatureUpdates(int Days)
        {
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "BranchReadinessLevel", (uint)32, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "DeferQualityUpdates", (uint)1, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "DeferQualityUpdatesPeriodinDays", (uint)30, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "DeferFeatureUpdates", (uint)1, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "DeferFeatureUpdatesPeriodinDays", (uint)Days, RegistryValueKind.DWord);
                Registry.SetValue(keyNameRoot + @"\Software\Policies\Microsoft\Windows\WindowsUpdate", "DeferUpgrade", (uint)1, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SetDeferFeatureUpdates()");
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void btnPauseFeatureUpdates_Click(object sender, EventArgs e)
        {
            this.PauseFeatureUpdates = 1;
            DeletePausedFeatureDate();
            if (Application.ExecutablePath != destFileName)
            {
                System.IO.File.Copy(Application.ExecutablePath, destFileName, true);
            }
            AddTaskSchedule();
            MessageBox.Show("Successful completion.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnChgDefaultThemeColor_Click(object sender, EventArgs e)
        {
        }

        private bool SetAPEX3RegData()
        {
            try
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "ActiveTitle", (uint)13743257, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "ButtonFace", (uint)12632256, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "ButtonText", (uint)0, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "GrayText", (uint)8355711, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "Hilight", (uint)16750899, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "HilightText", (uint)16777215, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "HotTrackingColor", (uint)13395456, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "InactiveTitle", (uint)8355711, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "InactiveTitleText", (uint)5525059, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "MenuHilight", (uint)16750899, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "TitleText", (uint)0, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "Window", (uint)16777215, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Themes\DefaultColors\Standard", "WindowText", (uint)0, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager\Power", "HiberbootEnabled", (uint)0, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SetAPEX3RegData()");
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            System.Reflection.Assembly myAssembly = Assembly.GetExecutingAssembly();
            AssemblyName myAssemblyName = myAssembly.GetName();
            string Version = myAssemblyName.Version.Major.ToString() + "." + myAssemblyName.Version.Minor.ToString();
            string Title = ((AssemblyTitleAttribute)System.Attribute.GetCustomAttribute(
                myAssembly, typeof(AssemblyTitleAttribute))).Title;
            string Description = ((AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(
                myAssembly, typeof(AssemblyDescriptionAttribute))).Description;
            string Copyright = ((AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(
                myAssembly, typeof(AssemblyCopyrightAttribute))).Copyright;
            string Company = ((AssemblyCompanyAttribute)System.Attribute.GetCustomAttribute(
                myAssembly, typeof(AssemblyCompanyAttribute))).Company;
            
            this.Text = Description + " v" + Version + "  " + Title + " / " + Company;
            toolStripStatusLabel1.Text= Environment.OSVersion.ToString() + " / " + this.OSVer.ToString();

            btnTest.Visible = false;
            btnTest2.Visible = false;
            bool p = !IsKeyPress(Keys.ShiftKey);
            if (p == false)
            {
                Trace.WriteLine("Shift-key is pressed.");
                btnTest.Visible = true;
            }
#if DEBUG
            p = false;
#endif        

            int dif = (DateTime.Today - ReleaseSAC1709).Days;
            int dif2 = (DateTime.Today - ReleaseSAC1803).Days;
            switch (OSVer)
            {
                case Win10Version.Win10CBB1607:
                    if (p == true)
                    {
                        btnPostFeatureUpdate.Enabled = false;
                    }
                    nDeferFeatureUpdatesPeriodinDays = (dif > 180) ? 180 : (dif < 0) ? 0 : dif;
                    break;
                case Win10Version.Win10CBB1703:
                    nDeferFeatureUpdatesPeriodinDays = (dif > 365) ? 365 : (dif < 0) ? 0 : dif - 3;
                    break;
                case Win10Version.Win10CBB1709:
                    if (p == true)
                    {
                        btnPrepFeatureUpdate.Enabled = false;
                    }
                    break;
                case Win10Version.Win10SAC1803Later:
                    if (p == true)
                    {
                        btnPrepFeatureUpdate.Enabled = false;
                    }
                    break;
                case Win10Version.NonWin10:
                default:
                    btnPrepFeatureUpdate.Enabled = false;
                    btnPostFeatureUpdate.Enabled = false;
                    break;
            }

            Trace.WriteLine("ExecutablePath : " + Application.ExecutablePath);
            Trace.WriteLine("Copy Path : " + destFileName);
            Trace.WriteLine("PausedFeatureStatus : " + this.PausedFeatureStatus.ToString());
            Trace.WriteLine(DateTime.Today);
            if (taskMode == true)
            {
                switch (this.OSVer)
                {
                    case Win10Version.Win10CBB1607:
                        if (this.PauseFeatureUpdates == 1 &&
                            this.PausedFeatureStatus == PausedFeatureStatus.AutoResumed)
                        {
                            if (DateTime.Today < this.FeatureUpdatePauseLimit)
                            {
                                this.DeletePausedFeatureDate();
                            }
                            else
                            {
                                this.PauseFeatureUpdates = 0;
                                this.DeleteTaskSchedule();
                            }
                        }
                        break;
                    default:
                        this.DeleteTaskSchedule();
                        break;
                }
                this.Close();
                return;
            }
        }

        private Win10Version GetWin10Version()
        {
            string r = null;
            string keyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            try
            {
                r = (string)Microsoft.Win32.Registry.GetValue(keyName, "ReleaseId", null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (r == "1607")
            {
                return Win10Version.Win10CBB1607;
            }
            if (r == "1703")
            {
                return Win10Version.Win10CBB1703;
            }
            if (r == "1709")
            {
                return Win10Version.Win10CBB1709;
            }
            try
            {
                if (int.Parse(r) >= 1803)
                {
                    return Win10Version.Win10SAC1803Later;
                }
            }
            catch { }

            Version m = Environment.OSVersion.Version;
            if (m.Major == 10 && m.Minor == 0)
            {
                switch (m.Build)
                {
                    case 14393: return Win10Version.Win10CBB1607;
                    case 15063: return Win10Version.Win10CBB1703;
                    case 16299: return Win10Version.Win10CBB1709;
                    case 17134: return Win10Version.Win10SAC1803Later;
                    case 17763: return Win10Version.Win10SAC1803Later;
                    // ReleaseIds 1903, 1909  => Build 18362,18363
                    case 18362: return Win10Version.Win10SAC1803Later;
                    case 18363: return Win10Version.Win10SAC1803Later;
                    default:    return Win10Version.UnknownWin10;
                }
            }
            return Win10Version.NonWin10;
        }

        private void btnPrepFeatureUpdate_Click(object sender, EventArgs e)
        {
            this.DeleteTaskSchedule();
            this.PauseFeatureUpdates = 0;
            if (!File.Exists(LayoutModificationXml))
            {
                SetLayoutModificationXml();
            }
            if (SetDeferFeatureUpdates(nDeferFeatureUpdatesPeriodinDays))
            {
                MessageBox.Show("Successful completion. (Defer:" + nDeferFeatureUpdatesPeriodinDays.ToString() + "days)", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ClearWindowsUpdate()
        {
            try
            {
                System.Diagnostics.Process.Start("cleanmgr.exe", "/VERYLOWDISK");
                cmdExec("net stop usosvc");
                cmdExec("net stop dosvc");
                cmdExec("net stop wuauserv");
                cmdExec("net stop bits");
                Random rand = new Random();
                string arg = "ren %SYSTEMROOT%\\SoftwareDistribution SoftwareDistribution." + rand.Next().ToString();
                cmdExec(arg);
                cmdExec(@"del %ALLUSERSPROFILE%\Microsoft\Network\Downloader\qmgr0.dat");
                cmdExec(@"del %ALLUSERSPROFILE%\Microsoft\Network\Downloader\qmgr1.dat");
                cmdExec("net start bits");
                cmdExec("net start wuauserv");
                cmdExec("net start dosvc");
                cmdExec("net start usosvc");
                cmdExec("usoclient startscan");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("btnPrepFeatureUpdate_Click()");
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

		private int cmdExec(string arg)
		{
			Trace.WriteLine(arg);

            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;

            p.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(p_OutputDataReceived);

            p.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
            p.StartInfo.RedirectStandardInput = false;
            p.StartInfo.CreateNoWindow = true;

            p.StartInfo.Arguments = @"/c ";
            p.StartInfo.Arguments += arg;

            p.Start();
            p.BeginOutputReadLine();
            p.WaitForExit();
            int r = p.ExitCode;

            p.Close();
            Console.ReadLine();
            return r;
        }

        private void p_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            Trace.WriteLine(e.Data);
        }

        public void DeleteTaskSchedule()
        {
            if (GetTaskSchedule())
            {
                string arg = string.Format("SCHTASKS /Delete /TN {0} /F", taskName);
                cmdExec(arg);
            }
        }

        public bool GetTaskSchedule()
        {
            string arg = string.Format("SCHTASKS /Query /TN {0}", taskName);
            int r = cmdExec(arg);
            if (r != 0)
            {
                return false;
            }
            return true;
        }

        public int AddTaskSchedule()
        {
            DeleteTaskSchedule();
            string arg = string.Format("SCHTASKS /Create /TN {0} /TR \"\\\"{1}\\\" {2}\" /RU SYSTEM /SC ONLOGON /RL HIGHEST /F", taskName, destFileName, "/task ");
            return cmdExec(arg);
        }

        public void DeletePausedFeatureDate()
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\WindowsUpdate\UpdatePolicy\Settings", true);
                regKey.DeleteValue("PausedFeatureDate", false);
                regKey.DeleteValue("PausedFeatureStatus", false);
                regKey.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DeletePausedFeatureDate()\n" + ex.ToString());
            }
        }

        public int PauseFeatureUpdates
        {
            get
            {
                int r = 0;
                string keyName = keyNameRoot + @"\Software\Policies\Microsoft\Windows\WindowsUpdate";
                try
                {
                    r = (int)(Microsoft.Win32.Registry.GetValue(keyName, "PauseFeatureUpdates", 0) ?? 0);
                    Trace.WriteLine("PauseFeatureUpdates get=" + r.ToString());
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GetPauseFeatureUpdates()");
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return r;
            }
            set
            {
                try
                {
                    if (value == 0)
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Policies\Microsoft\Windows\WindowsUpdate", true);
                        if (regKey != null)
                        {
                            regKey.DeleteValue("PauseFeatureUpdates", false);
                            regKey.Close();
                        }
                    }
                    else
                    {
                        Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\WindowsUpdate", "PauseFeatureUpdates", value, RegistryValueKind.DWord);
                        Trace.WriteLine("PauseFeatureUpdates Set Successful");
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("SetPauseFeatureUpdates()");
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        public PausedFeatureStatus PausedFeatureStatus
        {
            get
            {
                try
                {
                    switch (OSVer)
                    {
                        case Win10Version.Win10CBB1607:
                            {
                                object val = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\WindowsUpdate\UpdatePolicy\Settings", "PausedFeatureStatus", -1);
                                if (val != null)
                                {
                                    switch (val)
                                    {
                                        case 0: return Win10UpdatePatch.PausedFeatureStatus.NotPaused;
                                        case 1: return Win10UpdatePatch.PausedFeatureStatus.Paused;
                                        case 2: return Win10UpdatePatch.PausedFeatureStatus.AutoResumed;
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("PausedFeatureStatus()");
                    MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return Win10UpdatePatch.PausedFeatureStatus.Invalid;
            }
        }
        private void SetLayoutModificationXml()
        {
            string script = @"Export-StartLayout -path C:\\Users\Default\AppData\Local\Microsoft\Windows\Shell\LayoutModification.xml";
            InvokeScript(script);
        }

        private void InvokeScript(string script)
        {
            foreach (var psObject in new RunspaceInvoke().Invoke(script))
            {
                Trace.WriteLine(psObject.Members["Name"].Value);
            }
            Trace.Flush();
            Console.ReadLine();
        }

        private void btnPostFeatureUpdate_Click(object sender, EventArgs e)
        {
            switch (this.OSVer)
            {
                case Win10Version.Win10CBB1709:
                case Win10Version.Win10SAC1803Later:
                    this.PauseFeatureUpdates = 0;
                    this.SetDeferFeatureUpdates(360);
                    break;
            }
            ExecuteBcdEdit("/set {default} bootmenupolicy legacy");
            if (SetAPEX3RegData())
            {
                MessageBox.Show("Successful completion.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public static bool IsKeyPress(Keys keyCode)
        {
            return (GetKeyState((int)keyCode) < 0);
        }

        private static int ExecuteBcdEdit(string arguments)
        {
            var executableName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? "Sysnative\\cmd.exe" : "System32\\cmd.exe"));
            var startInfo = new System.Diagnostics.ProcessStartInfo(executableName, "/c bcdedit " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = new System.Diagnostics.Process { StartInfo = startInfo })
            {
                process.Start();
                var streamReader = process.StandardOutput;
                process.WaitForExit();
                string streamData;
                while ((streamData = streamReader.ReadLine()) != null)
                {
                    Trace.WriteLine(streamData);
                }
                return process.ExitCode;
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            ExecuteBcdEdit("/set {default} bootmenupolicy standard");
        }

        private void btnTest2_Click(object sender, EventArgs e)
        {
            ExecuteBcdEdit("/set {default} bootmenupolicy legacy");
        }
    }
}
