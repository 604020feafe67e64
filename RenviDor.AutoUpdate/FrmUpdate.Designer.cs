namespace RenviDor.AutoUpdate
{
    partial class FrmUpdate
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_cancel = new System.Windows.Forms.Button();
            this.pbr_currentFile = new System.Windows.Forms.ProgressBar();
            this.pbr_total = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbl_stat = new System.Windows.Forms.Label();
            this.bk_run = new System.ComponentModel.BackgroundWorker();
            this.btn_reUpdate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(351, 142);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 0;
            this.btn_cancel.Text = "取消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // pbr_currentFile
            // 
            this.pbr_currentFile.Location = new System.Drawing.Point(7, 30);
            this.pbr_currentFile.Name = "pbr_currentFile";
            this.pbr_currentFile.Size = new System.Drawing.Size(419, 23);
            this.pbr_currentFile.TabIndex = 1;
            // 
            // pbr_total
            // 
            this.pbr_total.Location = new System.Drawing.Point(7, 81);
            this.pbr_total.Name = "pbr_total";
            this.pbr_total.Size = new System.Drawing.Size(419, 23);
            this.pbr_total.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "当前文件进度:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "总本更新进度:";
            // 
            // lbl_stat
            // 
            this.lbl_stat.Location = new System.Drawing.Point(6, 108);
            this.lbl_stat.Name = "lbl_stat";
            this.lbl_stat.Size = new System.Drawing.Size(420, 26);
            this.lbl_stat.TabIndex = 3;
            this.lbl_stat.Text = "[1/10]:正在下载文件milo.data.dll.";
            // 
            // bk_run
            // 
            this.bk_run.WorkerReportsProgress = true;
            this.bk_run.WorkerSupportsCancellation = true;
            this.bk_run.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bk_run_DoWork);
            this.bk_run.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bk_run_ProgressChanged);
            this.bk_run.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bk_run_RunWorkerCompleted);
            // 
            // btn_reUpdate
            // 
            this.btn_reUpdate.Location = new System.Drawing.Point(266, 142);
            this.btn_reUpdate.Name = "btn_reUpdate";
            this.btn_reUpdate.Size = new System.Drawing.Size(75, 23);
            this.btn_reUpdate.TabIndex = 4;
            this.btn_reUpdate.Text = "重新更新";
            this.btn_reUpdate.UseVisualStyleBackColor = true;
            this.btn_reUpdate.Visible = false;
            this.btn_reUpdate.Click += new System.EventHandler(this.btn_reUpdate_Click);
            // 
            // FrmUpdate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(434, 181);
            this.ControlBox = false;
            this.Controls.Add(this.btn_reUpdate);
            this.Controls.Add(this.lbl_stat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbr_total);
            this.Controls.Add(this.pbr_currentFile);
            this.Controls.Add(this.btn_cancel);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUpdate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件升级中...";
            this.Load += new System.EventHandler(this.FrmUpdate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.ProgressBar pbr_currentFile;
        private System.Windows.Forms.ProgressBar pbr_total;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbl_stat;
        private System.ComponentModel.BackgroundWorker bk_run;
        private System.Windows.Forms.Button btn_reUpdate;

    }
}
