using System;
using System.IO;
using System.Xml.Serialization;

namespace CaltaNiaUtility
{
    public static class FCAXMLUtility
    {
        /// <summary>Reads an object of the given type from its XmlSerializer text; null when blank.</summary>
        public static object ReadObjectFromString(Type type, string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            using (StringReader reader = new StringReader(xml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
