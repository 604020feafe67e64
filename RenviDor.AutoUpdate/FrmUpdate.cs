/*
 * Runs the update on a background worker as soon as the form loads. Each listed file is downloaded
 * from ServerPath/files into update_tmp under the startup directory. Then every download is
 * checked against its MD5, and each file is moved over the installed copy. Last, the server's
 * update.xml replaces the local one. The worker talks to the UI only through ReportProgress, whose
 * percentage argument is used as a channel code. On success the program restarts itself; on error
 * a retry button appears.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RenviDor.AutoUpdate
{
    public partial class FrmUpdate : Form
    {
        public FrmUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 服务器路径
        /// </summary>
        public string ServerPath { get; set; }

        public Project Project { get; set; }

        /// <summary>
        /// Loading starts the worker at once, so ServerPath and Project must be set before the form
        /// is shown.
        /// </summary>
        private void FrmUpdate_Load(object sender, EventArgs e)
        {
            this.bk_run.RunWorkerAsync();
        }

        /// <summary>
        /// This only requests cancellation. The worker sees it after the current download or MD5
        /// check. The copy pass has no such check.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.bk_run.CancelAsync();
            this.Close();
        }

        private void bk_run_DoWork(object sender, DoWorkEventArgs e)
        {
            this.Init();
            int i = 0, p = 0;
            for (; i < this.Project.Files.Count; i++)
            {
                var file = this.Project.Files[i];
                // Overall percent before file i is handled. With 8 files, i = 3 gives 37.5, which
                // Convert.ToInt32 rounds to 38. The bar restarts from 0 in each pass.
                p = Convert.ToInt32((double)i / this.Project.Files.Count * 100);
                this.bk_run.ReportProgress(0, p);
                this.DownFile(file);
                if (this.bk_run.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                this.bk_run.ReportProgress(1, string.Format("[{0}/{1}]正在下载文件:{2}", (i + 1), this.Project.Files.Count, file.Name));
            }

            // Checking starts only after every download, so a failed check throws before any
            // installed file is touched.
            for (i = 0; i < this.Project.Files.Count; i++)
            {
                var file = this.Project.Files[i];
                p = Convert.ToInt32((double)i / this.Project.Files.Count * 100);
                this.bk_run.ReportProgress(0, p);
                this.CheckMd5(file);
                if (this.bk_run.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                this.bk_run.ReportProgress(1, string.Format("[{0}/{1}]正在校验文件:{2}", (i + 1), this.Project.Files.Count, file.Name));
            }

            this.bk_run.ReportProgress(1, "复制文件中.");
            for (i = 0; i < this.Project.Files.Count; i++)
            {
                var file = this.Project.Files[i];
                p = Convert.ToInt32((double)i / this.Project.Files.Count * 100);
                this.bk_run.ReportProgress(0, p);
                this.MoveFiles(file);

                this.bk_run.ReportProgress(1, string.Format("[{0}/{1}]正在复制文件:{2}", (i + 1), this.Project.Files.Count, file.Name));
            }

            // The local update.xml is overwritten only after all files are moved.
            // HttpUpdate.FindUpdateFiles compares against this copy on the next start.
            this.UpdateConfig();
        }

        #region 更新--私有方法

        private void Init()
        {
            bk_run.ReportProgress(1, "正在初始化更新环境.");
            var tmp = Application.StartupPath + "\\update_tmp\\";
            // Each run, including a retry from btn_reUpdate, starts with an empty temp folder.
            if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
        }

        /// <summary>
        /// 校验下载文件的MD5
        /// </summary>
        private void CheckMd5(ProjectFile file)
        {
            var path = GetPathInside(Application.StartupPath + "\\update_tmp\\", file.Name);
            if (!File.Exists(path)) throw new Exception(string.Format("文件{0}不存在,请重新下载.", file.Name));

            var md5FromLocalFile = Utils.GetFileMD5Hash(path);

            // This is an ordinal comparison, so the listed MD5 must be the uppercase hex text that
            // Utils.GetFileMD5Hash returns.
            if (file.MD5 != md5FromLocalFile) throw new Exception(string.Format("文件{0}校验失败,请重新下载.", file.Name));
        }


        private void DownFile(ProjectFile file)
        {
            using (WebClient client = new WebClient())
            {
                var remoteFile = ServerPath + "/files/" + file.Name;
                // file.Name may contain subfolders. The directory is created before downloading
                // into it.
                var localPath = GetPathInside(Application.StartupPath + "\\update_tmp\\", file.Name);

                var fileDirectory = System.IO.Path.GetDirectoryName(localPath);
                if (!Directory.Exists(fileDirectory)) Directory.CreateDirectory(fileDirectory);

                client.Encoding = Encoding.UTF8;
                // The download is asynchronous, but the loop below blocks the worker in 100 ms
                // steps until it ends, so files arrive one at a time. A cancel request is passed
                // to the client.
                client.DownloadFileAsync(new Uri(remoteFile), localPath);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                while (client.IsBusy)
                {
                    if (this.bk_run.CancellationPending) client.CancelAsync();
                    Thread.Sleep(100);
                }
            }
        }

        private void UpdateConfig()
        {
            using (WebClient client = new WebClient())
            {
                var remoteFile = ServerPath + "/update.xml";
                var localPath = Application.StartupPath + "\\update.xml";
                client.DownloadFile(remoteFile, localPath);
            }
        }

        /// <summary>
        /// An installed file is renamed to name.old and hidden, for HttpUpdate.Init to delete on
        /// the next start. If an .old file already exists, the installed file is deleted instead,
        /// so the older backup stays.
        /// </summary>
        private void MoveFiles(ProjectFile file)
        {
            var tmpPath = GetPathInside(Application.StartupPath + "\\update_tmp\\", file.Name);
            var newPath = GetPathInside(Application.StartupPath + "\\", file.Name);

            var newFileDirectory = System.IO.Path.GetDirectoryName(newPath);
            if (!Directory.Exists(newFileDirectory)) Directory.CreateDirectory(newFileDirectory);

            var oldPath = newPath + ".old";

            if (File.Exists(newPath) && File.Exists(tmpPath))
            {
                if (File.Exists(oldPath)) File.Delete(newPath);
                else File.Move(newPath, oldPath);
                File.SetAttributes(oldPath, FileAttributes.Hidden);
            }

            // If an installed file existed, it has been removed or renamed above, so the move does
            // not collide.
            File.Move(tmpPath, newPath);

        }

        /// <summary>
        /// 拼接文件路径,并确保其位于指定目录之内
        /// </summary>
        private static string GetPathInside(string baseDir, string name)
        {
            var fullBase = Path.GetFullPath(baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            // GetFullPath resolves '..' segments, and the trailing separator stops a sibling such
            // as update_tmp2 from passing. A name like ..\x.dll resolves outside the base folder
            // and throws.
            var fullPath = Path.GetFullPath(fullBase + name);
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new Exception(string.Format("文件名{0}无效.", name));
            return fullPath;
        }
        #endregion
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            bk_run.ReportProgress(2, e.ProgressPercentage);
        }

        /// <summary>
        /// Codes are 0 for the total bar, 1 for the status text (a string) and 2 for the
        /// current-file bar (an int).
        /// </summary>
        private void bk_run_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //e.UserState需要强转类型
            switch (e.ProgressPercentage)
            {
                case 0:
                    this.pbr_total.Value = Convert.ToInt32(e.UserState);
                    break;
                case 1:
                    this.lbl_stat.Text = e.UserState.ToString();
                    break;
                case 2:
                    this.pbr_currentFile.Value = Convert.ToInt32(e.UserState);
                    break;
            }
        }

        /// <summary>
        /// After a cancel neither branch runs; the form is already closed.
        /// </summary>
        private void bk_run_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                btn_reUpdate.Visible = true;
                MessageBox.Show("更新文件出错:\r\n" + e.Error.Message);
            }
            else if (!e.Cancelled)
            {
                System.Diagnostics.Process.Start(Application.ExecutablePath);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// The button appears only after the worker has completed, so RunWorkerAsync starts a fresh
        /// run over the same Project.
        /// </summary>
        private void btn_reUpdate_Click(object sender, EventArgs e)
        {
            this.btn_reUpdate.Visible = false;
            bk_run.RunWorkerAsync();
        }
    }
}
