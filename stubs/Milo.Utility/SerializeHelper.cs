// 替身:代替外部库 Milo.Utility(此处无法获得),只含本项目调用的成员。
using System.IO;
using System.Xml.Serialization;

namespace Milo.Utility
{
    public class SerializeHelper
    {
        /// <summary>
        /// 从XML字符串反序列化对象
        /// </summary>
        public static T DeserializeFromXmlString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 从XML文件反序列化对象
        /// </summary>
        public static T XmlDeserialize<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
