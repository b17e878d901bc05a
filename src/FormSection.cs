using System.Collections.Generic;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// A titled group of fields on a form. Fields starts as an empty list, which FormCatalog fills.
    /// </summary>
    public class FormSection
    {
        public string Title { get; set; }
        public List<FieldDefinition> Fields { get; } = new List<FieldDefinition>();
    }
}
