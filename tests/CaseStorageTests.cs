/*
 * Tests CaseStorage on temporary files. One test saves a case and loads it back; the other checks
 * that Load rejects files that are not case files. Each test deletes its files in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class CaseStorageTests
    {
        [Fact]
        public void SavedCaseLoadsBackExactly()
        {
            ImmigrationCase saved = new ImmigrationCase();
            // These answers test exact round-tripping: a trailing line break, XML markup
            // characters, both quote kinds, leading and trailing spaces, and an answer made only
            // of spaces.
            saved.SetValue("case.notes", "Line one\r\nLine two\r\n");
            saved.SetValue("case.name", "  García & <Sons> \"quoted\" 'too'  ");
            saved.SetValue("check.photos", "True");
            saved.SetValue("check.birth", "False");
            saved.SetValue("case.office", "   ");
            // A key outside the catalog must also come back, because Save writes every stored key.
            saved.SetValue("custom key not in catalog", "kept");
            string path = Path.GetTempFileName();
            try
            {
                CaseStorage.Save(path, saved);
                ImmigrationCase loaded = CaseStorage.Load(path);
                foreach (KeyValuePair<string, string> pair in saved.Values)
                    Assert.Equal(pair.Value, loaded.GetValue(pair.Key));
                // A key that was never saved reads back as an empty string, not null.
                Assert.Equal(string.Empty, loaded.GetValue("case.deadlines"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void FileThatIsNotACaseThrows()
        {
            string text = Path.GetTempFileName();
            string otherXml = Path.GetTempFileName();
            try
            {
                File.WriteAllText(text, "Shopping list: milk, eggs");
                // Well-formed XML with another root reaches the root-name check, while the plain
                // text fails earlier, when the XML is parsed.
                File.WriteAllText(otherXml, "<OfficeDefaults><Phone>555</Phone></OfficeDefaults>");
                Assert.ThrowsAny<System.Exception>(() => CaseStorage.Load(text));
                Assert.ThrowsAny<System.Exception>(() => CaseStorage.Load(otherXml));
            }
            finally { File.Delete(text); File.Delete(otherXml); }
        }
    }
}
