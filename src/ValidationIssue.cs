namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// One item the packet check found: where it is and what needs attention.
    /// </summary>
    public class ValidationIssue
    {
        public string FormCode { get; set; }
        public string Section { get; set; }
        public string Field { get; set; }
        public string Message { get; set; }
    }
}
