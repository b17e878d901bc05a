using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Writes every field of every form with the case's answer to a UTF-8 CSV file that a
    /// spreadsheet can open.
    /// </summary>
    public static class CsvExporter
    {
        public static void Export(string path, ImmigrationCase value, List<FormDefinition> forms)
        {
            StringBuilder csv = new StringBuilder();
            csv.Append("Form,Section,Field,Key,Value\r\n");
            // Rows follow the catalog order: form, then section, then field. A key shared by
            // several forms gives a row on each of them.
            foreach (FormDefinition form in forms)
                foreach (FormSection section in form.Sections)
                    foreach (FieldDefinition field in section.Fields)
                    {
                        csv.Append(Cell(form.Code)).Append(',');
                        csv.Append(Cell(section.Title)).Append(',');
                        csv.Append(Cell(field.Label)).Append(',');
                        csv.Append(Cell(field.Key)).Append(',');
                        csv.Append(Cell(value.GetValue(field.Key))).Append("\r\n");
                    }
            File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// A cell holding a comma, a quote or a line break is quoted, with inner quotes doubled, so
        /// that it is read back as one cell. For example, Say "hi", Bo becomes "Say ""hi"", Bo".
        /// </summary>
        private static string Cell(string text)
        {
            if (text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
