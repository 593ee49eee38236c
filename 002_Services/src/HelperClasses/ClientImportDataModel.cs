namespace Services.HelperClasses
{
    /// <summary>
    /// A phone contact offered for import as a student.
    /// </summary>
    public class ClientImportDataModel
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsSelected { get; set; }
    }
}
