namespace RenviDor.AutoUpdate
{
    partial class FrmAsk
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAsk));
            this.label1 = new System.Windows.Forms.Label();
            this.btn_updateLater = new System.Windows.Forms.Button();
            this.btn_update = new System.Windows.Forms.Button();
            this.lnk_showLog = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(281, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "软件检测到一个新版本,请选择是否更新至最新版本?";
            // 
            // btn_updateLater
            // 
            this.btn_updateLater.Location = new System.Drawing.Point(285, 60);
            this.btn_updateLater.Name = "btn_updateLater";
            this.btn_updateLater.Size = new System.Drawing.Size(75, 23);
            this.btn_updateLater.TabIndex = 1;
            this.btn_updateLater.Text = "下次再说";
            this.btn_updateLater.UseVisualStyleBackColor = true;
            this.btn_updateLater.Click += new System.EventHandler(this.btn_updateLater_Click);
            // 
            // btn_update
            // 
            this.btn_update.Location = new System.Drawing.Point(204, 60);
            this.btn_update.Name = "btn_update";
            this.btn_update.Size = new System.Drawing.Size(75, 23);
            this.btn_update.TabIndex = 1;
            this.btn_update.Text = "立即更新";
            this.btn_update.UseVisualStyleBackColor = true;
            this.btn_update.Click += new System.EventHandler(this.btn_update_Click);
            // 
            // lnk_showLog
            // 
            this.lnk_showLog.AutoSize = true;
            this.lnk_showLog.Location = new System.Drawing.Point(4, 60);
            this.lnk_showLog.Name = "lnk_showLog";
            this.lnk_showLog.Size = new System.Drawing.Size(80, 17);
            this.lnk_showLog.TabIndex = 2;
            this.lnk_showLog.TabStop = true;
            this.lnk_showLog.Text = "查看更新日志";
            this.lnk_showLog.Visible = false;
            // 
            // FrmAsk
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(369, 97);
            this.Controls.Add(this.lnk_showLog);
            this.Controls.Add(this.btn_update);
            this.Controls.Add(this.btn_updateLater);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAsk";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件更新";
            this.Load += new System.EventHandler(this.FrmAsk_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_updateLater;
        private System.Windows.Forms.Button btn_update;
        private System.Windows.Forms.LinkLabel lnk_showLog;
    }
}
