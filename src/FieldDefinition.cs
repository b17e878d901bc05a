namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// One question of a form. Kind is "Text", "Multiline", "Date", "Number", "Choice" or
    /// "Boolean"; Options holds the entries of a "Choice" field.
    /// </summary>
    public class FieldDefinition
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public string Kind { get; set; }
        public bool Required { get; set; }
        public string[] Options { get; set; }
    }
}
