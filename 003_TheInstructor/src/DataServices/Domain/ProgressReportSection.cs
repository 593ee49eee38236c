namespace DataServices.Domain
{
    /// <summary>
    /// One section of a student's progress report, with its note when it has one.
    /// </summary>
    public class ProgressReportSection
    {
        public int StudentId { get; set; }
        public string SectionName { get; set; }
        public int SemesterId { get; set; }
        public ProgressReportSectionNote ProgressReportSectionNote { get; set; }
    }
}
