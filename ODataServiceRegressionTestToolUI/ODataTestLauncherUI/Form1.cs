/*
 * Lists test configuration files from the TestConfigs folder and starts the console test engine on
 * the chosen one. It also opens configs, results, the result folder, the error log and the user
 * guide through the shell or named programs. Every path is built from the current directory, not
 * the executable's folder. Each Execute click adds its process to TestEngineConsoles and starts
 * timer1; each tick drops one exited process, reloads the result list and stops the timer once the
 * list is empty. The result list holds FileInfo objects so a double-click can reach the full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ODataTestLauncherUI
{
    public partial class Form1 : Form
    {
        private String TestConfigFolderName = "TestConfigs";
        /// <summary>
        /// Initialized before the constructor body runs, so the RefreshUI call there can already
        /// read it.
        /// </summary>
        private DirectoryInfo TestResultFolder = new System.IO.DirectoryInfo
            (Path.Combine(Environment.CurrentDirectory, "TestResults"));
        private List<System.Diagnostics.Process> TestEngineConsoles = new List<System.Diagnostics.Process>();

        public Form1()
        {
            InitializeComponent();
            this.RefreshUI();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            string path = Path.Combine(Environment.CurrentDirectory, TestConfigFolderName);
            DirectoryInfo di = new DirectoryInfo(path);
            // Only the file names go into the combo box; edit and view rebuild the full path from
            // TestConfigFolderName.
            foreach(FileInfo fi in di.GetFiles("*TestConfig.xml"))
            {
                this.cmbTestConfigList.Items.Add(fi.Name);
            }
        }

        private void btnEditConfigFile_Click(object sender, EventArgs e)
        {
            String path = Path.Combine(Environment.CurrentDirectory, this.TestConfigFolderName, this.cmbTestConfigList.Text);
            System.Diagnostics.Process.Start("Notepad.exe", path);
        }

        private void btnViewConfiguration_Click(object sender, EventArgs e)
        {
            String path = Path.Combine(Environment.CurrentDirectory, this.TestConfigFolderName, this.cmbTestConfigList.Text);
            System.Diagnostics.Process.Start("iexplore.exe", path);
        }

        private void btnExecuteTest_Click(object sender, EventArgs e)
        {
            // Uses Text rather than the selection, so a typed name or the designer default also
            // runs.
            if (!String.IsNullOrEmpty(this.cmbTestConfigList.Text))
            {
                String path = Path.Combine(Environment.CurrentDirectory, "ODataServiceRegressionTestToolConsole.exe");
                // Only the file name is passed as the argument, for example
                // Northwind.Public.TestConfig.xml, not its full path.
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(path, this.cmbTestConfigList.Text);
                this.TestEngineConsoles.Add(process);
                this.timer1.Start();
            }
            else
            {
                MessageBox.Show("Please Select a Test Script");
            }
        }
        private void btnBrowseResult_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Path.Combine(Environment.CurrentDirectory, "TestResults"));

        }

        private void RefreshUI()
        {
            this.lbResultFiles.Items.Clear();

            // Before the first run there is no result folder, and so nothing to list.
            if (!Directory.Exists(this.TestResultFolder.FullName))
            {
                return;
            }
            foreach (FileInfo f in this.TestResultFolder.GetFiles("*TestResult*", SearchOption.TopDirectoryOnly))
            {
                this.lbResultFiles.Items.Add(f);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            foreach (System.Diagnostics.Process p in this.TestEngineConsoles)
            {
                if (p.HasExited)
                {
                    this.RefreshUI();
                    // Break once it is removed, because changing the list during foreach would
                    // throw; if two engines exit together, the second is removed on the next tick.
                    this.TestEngineConsoles.Remove(p);
                    p.Dispose();
                    break;
                }
            }
            if (this.TestEngineConsoles.Count == 0)
            {
                this.timer1.Stop();
                this.lblStatus.Text = "Finished/Ready";
            }
            else
            {
                this.lblStatus.Text = "Excuting Test   :" + DateTime.Now;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            String path = Path.Combine(Environment.CurrentDirectory, "Docs", "UserGuide.docx");
            System.Diagnostics.Process.Start(path);
        }

        private void lbResultFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            FileInfo selected = this.lbResultFiles.SelectedItem as FileInfo;
            if (selected == null)
            {
                return;
            }
            String path = selected.FullName;
            // ToUpper makes the check case-insensitive, so a.xml and A.XML both open in iexplore;
            // any other extension opens with its shell association.
            if (path.ToUpper().EndsWith(".XML"))
            {
                System.Diagnostics.Process.Start("iexplore.exe", path);
            }
            else
            {
                System.Diagnostics.Process.Start(path);
            }
        }

        private void btnErrorLog_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("Error.log");
        }
    }
}
