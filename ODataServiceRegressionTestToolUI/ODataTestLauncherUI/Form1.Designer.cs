namespace ODataTestLauncherUI
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
          this.cmbTestConfigList = new System.Windows.Forms.ComboBox();
          this.btnEditConfigFile = new System.Windows.Forms.Button();
          this.btnExecuteTest = new System.Windows.Forms.Button();
          this.label1 = new System.Windows.Forms.Label();
          this.btnViewConfiguration = new System.Windows.Forms.Button();
          this.btnBrowseResult = new System.Windows.Forms.Button();
          this.btnHelp = new System.Windows.Forms.Button();
          this.lbResultFiles = new System.Windows.Forms.CheckedListBox();
          this.label2 = new System.Windows.Forms.Label();
          this.timer1 = new System.Windows.Forms.Timer(this.components);
          this.lblStatus = new System.Windows.Forms.Label();
          this.btnErrorLog = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // cmbTestConfigList
          // 
          this.cmbTestConfigList.FormattingEnabled = true;
          this.cmbTestConfigList.Location = new System.Drawing.Point(12, 26);
          this.cmbTestConfigList.Name = "cmbTestConfigList";
          this.cmbTestConfigList.Size = new System.Drawing.Size(560, 21);
          this.cmbTestConfigList.TabIndex = 0;
          this.cmbTestConfigList.Text = "Northwind.Public.TestConfig.xml";
          // 
          // btnEditConfigFile
          // 
          this.btnEditConfigFile.Location = new System.Drawing.Point(578, 143);
          this.btnEditConfigFile.Name = "btnEditConfigFile";
          this.btnEditConfigFile.Size = new System.Drawing.Size(118, 24);
          this.btnEditConfigFile.TabIndex = 1;
          this.btnEditConfigFile.Text = "Edit Configuration";
          this.btnEditConfigFile.UseVisualStyleBackColor = true;
          this.btnEditConfigFile.Click += new System.EventHandler(this.btnEditConfigFile_Click);
          // 
          // btnExecuteTest
          // 
          this.btnExecuteTest.Location = new System.Drawing.Point(578, 26);
          this.btnExecuteTest.Name = "btnExecuteTest";
          this.btnExecuteTest.Size = new System.Drawing.Size(118, 24);
          this.btnExecuteTest.TabIndex = 2;
          this.btnExecuteTest.Text = "Execute";
          this.btnExecuteTest.UseVisualStyleBackColor = true;
          this.btnExecuteTest.Click += new System.EventHandler(this.btnExecuteTest_Click);
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Location = new System.Drawing.Point(13, 7);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(145, 13);
          this.label1.TabIndex = 3;
          this.label1.Text = "Select Test Configuration File";
          // 
          // btnViewConfiguration
          // 
          this.btnViewConfiguration.Location = new System.Drawing.Point(578, 113);
          this.btnViewConfiguration.Name = "btnViewConfiguration";
          this.btnViewConfiguration.Size = new System.Drawing.Size(118, 24);
          this.btnViewConfiguration.TabIndex = 4;
          this.btnViewConfiguration.Text = "ViewConfiguration";
          this.btnViewConfiguration.UseVisualStyleBackColor = true;
          this.btnViewConfiguration.Click += new System.EventHandler(this.btnViewConfiguration_Click);
          // 
          // btnBrowseResult
          // 
          this.btnBrowseResult.Location = new System.Drawing.Point(578, 83);
          this.btnBrowseResult.Name = "btnBrowseResult";
          this.btnBrowseResult.Size = new System.Drawing.Size(118, 24);
          this.btnBrowseResult.TabIndex = 5;
          this.btnBrowseResult.Text = "Open Result Folder";
          this.btnBrowseResult.UseVisualStyleBackColor = true;
          this.btnBrowseResult.Click += new System.EventHandler(this.btnBrowseResult_Click);
          // 
          // btnHelp
          // 
          this.btnHelp.Location = new System.Drawing.Point(578, 213);
          this.btnHelp.Name = "btnHelp";
          this.btnHelp.Size = new System.Drawing.Size(118, 24);
          this.btnHelp.TabIndex = 6;
          this.btnHelp.Text = "Help";
          this.btnHelp.UseVisualStyleBackColor = true;
          this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
          // 
          // lbResultFiles
          // 
          this.lbResultFiles.FormattingEnabled = true;
          this.lbResultFiles.Location = new System.Drawing.Point(12, 83);
          this.lbResultFiles.Name = "lbResultFiles";
          this.lbResultFiles.Size = new System.Drawing.Size(560, 154);
          this.lbResultFiles.TabIndex = 7;
          this.lbResultFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbResultFiles_MouseDoubleClick);
          // 
          // label2
          // 
          this.label2.AutoSize = true;
          this.label2.Location = new System.Drawing.Point(12, 58);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(56, 13);
          this.label2.TabIndex = 8;
          this.label2.Text = "Result List";
          // 
          // timer1
          // 
          this.timer1.Interval = 1000;
          this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
          // 
          // lblStatus
          // 
          this.lblStatus.AutoSize = true;
          this.lblStatus.Location = new System.Drawing.Point(9, 246);
          this.lblStatus.Name = "lblStatus";
          this.lblStatus.Size = new System.Drawing.Size(56, 13);
          this.lblStatus.TabIndex = 9;
          this.lblStatus.Text = "Result List";
          // 
          // btnErrorLog
          // 
          this.btnErrorLog.Location = new System.Drawing.Point(578, 183);
          this.btnErrorLog.Name = "btnErrorLog";
          this.btnErrorLog.Size = new System.Drawing.Size(118, 24);
          this.btnErrorLog.TabIndex = 10;
          this.btnErrorLog.Text = "Error Log";
          this.btnErrorLog.UseVisualStyleBackColor = true;
          this.btnErrorLog.Click += new System.EventHandler(this.btnErrorLog_Click);
          // 
          // Form1
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(705, 268);
          this.Controls.Add(this.btnErrorLog);
          this.Controls.Add(this.lblStatus);
          this.Controls.Add(this.label2);
          this.Controls.Add(this.lbResultFiles);
          this.Controls.Add(this.btnHelp);
          this.Controls.Add(this.btnBrowseResult);
          this.Controls.Add(this.btnViewConfiguration);
          this.Controls.Add(this.label1);
          this.Controls.Add(this.btnExecuteTest);
          this.Controls.Add(this.btnEditConfigFile);
          this.Controls.Add(this.cmbTestConfigList);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.HelpButton = true;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.Name = "Form1";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.Text = "ODataServiceRegressionTestToolUI";
          this.Load += new System.EventHandler(this.Form1_Load);
          this.ResumeLayout(false);
          this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbTestConfigList;
        private System.Windows.Forms.Button btnEditConfigFile;
        private System.Windows.Forms.Button btnExecuteTest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnViewConfiguration;
        private System.Windows.Forms.Button btnBrowseResult;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.CheckedListBox lbResultFiles;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnErrorLog;
    }
}
