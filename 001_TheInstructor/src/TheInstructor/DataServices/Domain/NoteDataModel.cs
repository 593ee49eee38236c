/*
 * Stores a note's text and date in a row keyed by Id, linked to a student by StudentId.
 */
using System;
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;
public class NoteDataModel : CommonDataModel, INoteDataModel
{
    public string NoteContent { get; set; }
    public DateTime Date { get; set; }
    public int StudentId { get; set; }
}
