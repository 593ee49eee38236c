/*
 * Holds one shared PropertyChangedEventArgs per notified property so StudentStatsViewModel raises
 * change events without allocating; each string must match its property name exactly, because
 * bindings match notifications by that name.
 */
using System.ComponentModel;

namespace TheInstructor
{
	internal static class PropertyChangedEventArgsCache
	{
		internal static readonly PropertyChangedEventArgs LessonsInPastCount = new PropertyChangedEventArgs ("LessonsInPastCount");
		internal static readonly PropertyChangedEventArgs LessonsInPastRevenue = new PropertyChangedEventArgs ("LessonsInPastRevenue");
		internal static readonly PropertyChangedEventArgs Student = new PropertyChangedEventArgs ("Student");
		internal static readonly PropertyChangedEventArgs TotalLessonCount = new PropertyChangedEventArgs ("TotalLessonCount");
		internal static readonly PropertyChangedEventArgs TotalRevenue = new PropertyChangedEventArgs ("TotalRevenue");
	}
}
