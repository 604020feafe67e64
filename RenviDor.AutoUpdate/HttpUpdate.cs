/*
 * Finds newer files on a server and drives the update dialogs. Run first deletes .old backups and
 * update_tmp left by a previous update. It then downloads the remote update.xml and drops entries
 * whose name and version match the local update.xml. If any remain and the user confirms in
 * FrmAsk, FrmUpdate gets the list and the server folder. Any exception ends in a message box
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Milo.Utility;

namespace RenviDor.AutoUpdate
{
    public class HttpUpdate : IUpdate
    {
        private string serverPath;

        /// <summary>
        /// Holds the full URL of the remote update.xml; Run derives the server folder from it.
        /// </summary>
        public string ServerPath
        {
            get
            {
                return serverPath;
            }
            set
            {
                serverPath = value;
            }
        }

        public void Run()
        {
            try
            {
                //启动时初始化更新相关功能
                Init();

                var updateList = this.FindUpdateFiles();

                if (updateList.Files.Count > 0)
                {
                    FrmAsk dialog = new FrmAsk();
                    dialog.MustUpdate = updateList.MustUpdate;
                    // Anything but OK, including closing the window, ends the run without
                    // updating.
                    if (dialog.ShowDialog() != DialogResult.OK) return;
                }

                //配置文件中没有要更新的文件
                if (updateList.Files.Count == 0) return;

                FrmUpdate frmUpdate = new FrmUpdate();
                frmUpdate.Project = updateList;
               
                // Cuts from the last '/' for the 11 characters of '/update.xml', so a/b/update.xml
                // becomes a/b.
                string url = serverPath.Remove(serverPath.LastIndexOf("/"),
                                                     "/update.xml".Length);
                
                frmUpdate.ServerPath = url;
                frmUpdate.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
       
        private Project FindUpdateFiles()
        {
            Project updateList = new Project();

            //加载远程服务器的待更新列表
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    string xmlStr = client.DownloadString(serverPath);
                    updateList = SerializeHelper.DeserializeFromXmlString<Project>(xmlStr);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("从更新服务器获取更新配置文件(update.xml)出错.", ex);
            }

            Project currentList = new Project();
            var localConfig = Application.StartupPath + "\\" + UpdateConfig.LocalConfigFile;
            // Without a local list, every remote file counts as new.
            if (!File.Exists(localConfig))
            {
                return updateList;
            }
            else
            {
                currentList = SerializeHelper.XmlDeserialize<Project>(localConfig);
                // Runs backwards so RemoveAt doesn't shift unvisited entries. An entry is dropped
                // when a local file has the same name, ignoring case, and an equal version string.
                for (int i = updateList.Files.Count - 1; i >= 0; i--)
                {
                    ProjectFile UpdateFile = updateList.Files[i];
                    bool isNew = true;
                    foreach (ProjectFile localFile in currentList.Files)
                    {
                        if (localFile.Name.ToLower() == UpdateFile.Name.ToLower())
                        {
                            if (localFile.Version == UpdateFile.Version)
                                isNew = false;
                        }
                    }
                    if (!isNew)
                        updateList.Files.RemoveAt(i);
                }
                return updateList;
            }

        }

        private void Init()
        {
            // Removes backups made by FrmUpdate.MoveFiles, searching every subfolder.
            var oldFiles =Directory.GetFiles(Application.StartupPath, "*.old", SearchOption.AllDirectories);
            foreach (var item in oldFiles)
            {
                if (File.Exists(item))   File.Delete(item);
            }
            var tmpPath = Application.StartupPath + "\\update_tmp";
            if (Directory.Exists(tmpPath)) Directory.Delete(tmpPath, true);
        }
    }
}
