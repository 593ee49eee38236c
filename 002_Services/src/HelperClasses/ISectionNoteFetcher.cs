/*
 * Declares one asynchronous lookup of a section note's text by section name and student id.
 */
using System.Threading.Tasks;

namespace Services.HelperClasses
{
    public interface ISectionNoteFetcher
    {
        Task<string> GetSectionNoteAsync(string sectionName, int studentId);
    }
}
