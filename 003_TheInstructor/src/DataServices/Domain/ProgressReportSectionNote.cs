using System;

namespace DataServices.Domain
{
    public class ProgressReportSectionNote
    {
        public int StudentId { get; set; }
        public string SectionName { get; set; }
        public DateTime DateTimeCreated { get; set; }
        public int SemesterId { get; set; }
        /// <summary>
        /// The page's editor binds to this two-way, so typing changes it directly; it is null until
        /// set.
        /// </summary>
        public string Note { get; set; }
    }
}
