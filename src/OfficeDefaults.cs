namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// The office and representative details that Apply Office Defaults copies into the empty
    /// G-28 representative fields.
    /// </summary>
    public class OfficeDefaults
    {
        public string Organization { get; set; }
        public string PreparerName { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string BarNumber { get; set; }
        public string LicensingAuthority { get; set; }
    }
}
