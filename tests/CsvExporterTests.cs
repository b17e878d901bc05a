/*
 * Exercises CsvExporter.Export by writing a catalog-based case to a temporary file and parsing it
 * back with the Visual Basic TextFieldParser. It checks for a header row followed by one row per
 * field in catalog order, including a value with commas, quotes and a line break.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class CsvExporterTests
    {
        [Fact]
        public void ExportGivesHeaderAndOneRowPerFieldInCatalogOrder()
        {
            List<FormDefinition> forms = FormCatalog.Create();
            ImmigrationCase value = new ImmigrationCase();
            // The notes hold a comma, embedded quotes and a CRLF, so the round trip passes only if
            // the exporter quotes and escapes that cell.
            string notes = "Smith, \"Jr.\" filed\r\nsecond line";
            value.SetValue("case.notes", notes);
            value.SetValue("beneficiary.last", "Garcia");
            string path = Path.GetTempFileName();
            try
            {
                CsvExporter.Export(path, value, forms);
                List<string[]> rows = new List<string[]>();
                using (TextFieldParser parser = new TextFieldParser(path, Encoding.UTF8))
                {
                    parser.SetDelimiters(",");
                    parser.HasFieldsEnclosedInQuotes = true;
                    // Trimming is off so parsed cells compare exactly with the values that were
                    // set.
                    parser.TrimWhiteSpace = false;
                    while (!parser.EndOfData) rows.Add(parser.ReadFields());
                }

                Assert.Equal(new string[] { "Form", "Section", "Field", "Key", "Value" }, rows[0]);
                int index = 1;
                foreach (FormDefinition form in forms)
                    foreach (FormSection section in form.Sections)
                        foreach (FieldDefinition field in section.Fields)
                        {
                            string[] row = rows[index++];
                            Assert.Equal(new string[] { form.Code, section.Title, field.Label, field.Key, value.GetValue(field.Key) }, row);
                        }
                // After the loop, index equals header plus one per catalog field, so any extra
                // trailing row fails here.
                Assert.Equal(index, rows.Count);
                Assert.Contains(rows, row => row[3] == "case.notes" && row[4] == notes);
            }
            finally { File.Delete(path); }
        }
    }
}
