namespace Win10UpdatePatch
{
    partial class FormMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnPostFeatureUpdate = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnPrepFeatureUpdate = new System.Windows.Forms.Button();
            this.lblPrepFeatureUpdate = new System.Windows.Forms.Label();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblChgDefaultThemeColor = new System.Windows.Forms.Label();
            this.btnTest2 = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPostFeatureUpdate
            // 
            this.btnPostFeatureUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPostFeatureUpdate.Location = new System.Drawing.Point(12, 65);
            this.btnPostFeatureUpdate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnPostFeatureUpdate.Name = "btnPostFeatureUpdate";
            this.btnPostFeatureUpdate.Size = new System.Drawing.Size(305, 25);
            this.btnPostFeatureUpdate.TabIndex = 2;
            this.btnPostFeatureUpdate.Text = "Post-processing of Feature Update";
            this.btnPostFeatureUpdate.UseVisualStyleBackColor = true;
            this.btnPostFeatureUpdate.Click += new System.EventHandler(this.btnPostFeatureUpdate_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 147);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(329, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoToolTip = true;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(312, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // btnPrepFeatureUpdate
            // 
            this.btnPrepFeatureUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrepFeatureUpdate.Location = new System.Drawing.Point(12, 13);
            this.btnPrepFeatureUpdate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnPrepFeatureUpdate.Name = "btnPrepFeatureUpdate";
            this.btnPrepFeatureUpdate.Size = new System.Drawing.Size(305, 25);
            this.btnPrepFeatureUpdate.TabIndex = 0;
            this.btnPrepFeatureUpdate.Text = "Clear Pause / Preparation for Feature Update";
            this.btnPrepFeatureUpdate.UseVisualStyleBackColor = true;
            this.btnPrepFeatureUpdate.Click += new System.EventHandler(this.btnPrepFeatureUpdate_Click);
            // 
            // lblPrepFeatureUpdate
            // 
            this.lblPrepFeatureUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrepFeatureUpdate.AutoSize = true;
            this.lblPrepFeatureUpdate.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblPrepFeatureUpdate.Location = new System.Drawing.Point(164, 41);
            this.lblPrepFeatureUpdate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.lblPrepFeatureUpdate.Name = "lblPrepFeatureUpdate";
            this.lblPrepFeatureUpdate.Size = new System.Drawing.Size(153, 15);
            this.lblPrepFeatureUpdate.TabIndex = 1;
            this.lblPrepFeatureUpdate.Text = "for Win10CBB1607/SAC1703";
            this.lblPrepFeatureUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(145, 117);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(83, 25);
            this.btnTest.TabIndex = 4;
            this.btnTest.Text = "standard";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblChgDefaultThemeColor
            // 
            this.lblChgDefaultThemeColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChgDefaultThemeColor.AutoSize = true;
            this.lblChgDefaultThemeColor.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblChgDefaultThemeColor.Location = new System.Drawing.Point(113, 94);
            this.lblChgDefaultThemeColor.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.lblChgDefaultThemeColor.Name = "lblChgDefaultThemeColor";
            this.lblChgDefaultThemeColor.Size = new System.Drawing.Size(204, 15);
            this.lblChgDefaultThemeColor.TabIndex = 3;
            this.lblChgDefaultThemeColor.Text = "for Win10SAC1703/1709/1803 or Later";
            this.lblChgDefaultThemeColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTest2
            // 
            this.btnTest2.Location = new System.Drawing.Point(234, 117);
            this.btnTest2.Name = "btnTest2";
            this.btnTest2.Size = new System.Drawing.Size(83, 25);
            this.btnTest2.TabIndex = 6;
            this.btnTest2.Text = "legacy";
            this.btnTest2.UseVisualStyleBackColor = true;
            this.btnTest2.Click += new System.EventHandler(this.btnTest2_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 169);
            this.Controls.Add(this.btnTest2);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.lblPrepFeatureUpdate);
            this.Controls.Add(this.lblChgDefaultThemeColor);
            this.Controls.Add(this.btnPrepFeatureUpdate);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnPostFeatureUpdate);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "APEX3 Win10 UpdatePatch";
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnPostFeatureUpdate;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button btnPrepFeatureUpdate;
        private System.Windows.Forms.Label lblPrepFeatureUpdate;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblChgDefaultThemeColor;
        private System.Windows.Forms.Button btnTest2;
    }
}
