using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Reads and writes a case file (.imcase): an XML document with one Value element per stored
    /// key, holding the key in its Key attribute and the answer as its text.
    /// </summary>
    public static class CaseStorage
    {
        private const string RootName = "ImmigrationCase";
        private const string ValueName = "Value";
        private const string KeyName = "Key";

        public static void Save(string path, ImmigrationCase value)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Line breaks inside answers are written as character references, so that a
            // multiline answer keeps its exact "\r\n" when it is read back.
            settings.NewLineHandling = NewLineHandling.Entitize;
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartElement(RootName);
                foreach (KeyValuePair<string, string> pair in value.Values)
                {
                    writer.WriteStartElement(ValueName);
                    writer.WriteAttributeString(KeyName, pair.Key);
                    writer.WriteString(pair.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Throws when the file is not XML or its root is not a case, so that the caller keeps the
        /// case it has open.
        /// </summary>
        public static ImmigrationCase Load(string path)
        {
            XmlDocument document = new XmlDocument();
            // Whitespace is kept, so that answers made of or ending in spaces come back unchanged.
            document.PreserveWhitespace = true;
            document.Load(path);
            if (document.DocumentElement.Name != RootName)
                throw new InvalidDataException("The file is not an immigration case file.");

            ImmigrationCase value = new ImmigrationCase();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == ValueName)
                    value.SetValue(element.GetAttribute(KeyName), element.InnerText);
            }
            return value;
        }
    }
}
