using System;
using System.Windows.Forms;

namespace RenviDor.AutoUpdate
{
    public partial class FrmAsk : Form
    {
        public FrmAsk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 对话框启动时是否必须更新
        /// </summary>
        public bool MustUpdate { get; set; }

        /// <summary>
        /// 下次再说
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_updateLater_Click(object sender, EventArgs e)
        {
            // Leaves DialogResult unset; a dialog closed this way reports Cancel.
            this.Close();
        }

        /// <summary>
        /// 和启动方式相关UI设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmAsk_Load(object sender, EventArgs e)
        {
            // Read on Load, so set MustUpdate before showing; when true the later button is
            // disabled and the user cannot skip the update.
            this.btn_updateLater.Enabled = !this.MustUpdate;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_update_Click(object sender, EventArgs e)
        {
            // Only this button returns OK, marking the user's choice to update.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
