using System.Collections.Generic;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// One worksheet of the catalog. Sections starts as an empty list, which FormCatalog fills.
    /// </summary>
    public class FormDefinition
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string Edition { get; set; }
        public string Url { get; set; }
        public string Guidance { get; set; }
        public List<FormSection> Sections { get; } = new List<FormSection>();
    }
}
