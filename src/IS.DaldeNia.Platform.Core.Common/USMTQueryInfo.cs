using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace IS.DaldeNia.Platform.Core.Common
{
    /// <summary>
    /// Разбор ответов УСМТ
    /// </summary>
    public class USMTQueryInfo
    {
        /// <summary>
        /// Ответ по XML: T_R01 или T_R04 по имени корневого элемента
        /// </summary>
        public object GetMessageForResultXML(string resultXml)
        {
            var root = XDocument.Parse(resultXml).Root.Name.LocalName;
            var type = root == "R01" ? typeof(T_R01) : root == "R04" ? typeof(T_R04) : null;
            if (type == null)
                throw new NotSupportedException("Неизвестный ответ УСМТ " + root);
            using (var reader = new StringReader(resultXml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
