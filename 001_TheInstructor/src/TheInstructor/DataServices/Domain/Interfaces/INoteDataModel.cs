/*
 * Contract for a dated note attached to a student by id.
 */
using System;

namespace TheInstructor.DataServices.Domain.Interfaces;

public interface INoteDataModel
{
    string NoteContent { get; set; }
    DateTime Date { get; set; }
    int StudentId { get; set; }

}
