using TheInstructor.DataServices.Domain;

namespace Services.Models
{
    /// <summary>
    /// A lesson with the title the diary shows for it.
    /// </summary>
    public class LessonsListModel
    {
        public LessonDataModel Lesson { get; set; }
        public string Title { get; set; }
    }
}
