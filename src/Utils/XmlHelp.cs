using System;
using System.IO;
using System.Xml.Serialization;

namespace VideoClient.Utils
{
    /// <summary>
    /// XML序列化帮助类
    /// </summary>
    public static class XmlHelp
    {
        /// <summary>
        /// 将对象序列化为XML保存到文件, 文件已存在时覆盖
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="obj">要保存的对象</param>
        public static void XmlSerialize(string path, object obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fs, obj);
            }
        }

        /// <summary>
        /// 从XML文件反序列化对象, 文件不存在或格式错误时抛出异常
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="type">对象类型</param>
        /// <returns>反序列化得到的对象</returns>
        public static object XmlDeserialize(string path, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return serializer.Deserialize(fs);
            }
        }
    }
}
