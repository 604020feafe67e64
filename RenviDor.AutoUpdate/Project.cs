using System.Collections.Generic;

namespace RenviDor.AutoUpdate
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class Project
    {
        public Project()
        {
            // Starts as an empty list so files can be added without a null check; the public
            // setter can still replace it with null.
            this.Files = new List<ProjectFile>();
        }

        /// <summary>
        /// 程序名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 程序版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
       
        /// <summary>
        /// 必须更新否
        /// </summary>
        public bool MustUpdate { get; set; }

        /// <summary>
        /// 程序的文件集合
        /// </summary>
        public List<ProjectFile> Files { get; set; }
    }

    /// <summary>
    /// Size is a long, so files over 2 GB still fit.
    /// </summary>
    public class ProjectFile
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 文件版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// 校验值
        /// </summary>
        public string MD5 { get; set; }
    }
}
