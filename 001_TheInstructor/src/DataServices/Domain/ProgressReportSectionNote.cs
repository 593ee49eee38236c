/*
 * Stores a free-text note for one named section of a student's report, stamped with its creation
 * time and a semester id.
 */
using System;
using SQLite;

namespace DataServices.Domain;

public class ProgressReportSectionNote
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int StudentId { get; set; }
    public String Note { get; set; }
    public String SectionName { get; set; }
    public DateTime DateTimeCreated { get; set; }
    public int SemesterId { get; set; }
}
