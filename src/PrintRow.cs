namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// One line of a printed worksheet. Kind is "Form", "Guidance", "Section", "Checkbox",
    /// "Multiline" or "Field"; PrintPage lays each kind out differently.
    /// </summary>
    public class PrintRow
    {
        public string Kind { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public bool Required { get; set; }
        public bool ForcePageBreakBefore { get; set; }
    }
}
