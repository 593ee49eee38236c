// Stand-in for Syncfusion's SfSchedule (a paid calendar control). It holds the appointments and
// settings the page binds and draws nothing. What a finger does on the phone, the host or a test
// does through RaiseCellTapped and RaiseAppointmentDrop.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public enum ScheduleView { DayView, WeekView, WorkWeekView, MonthView, TimelineView }

    public class ScheduleAppointment
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Color Color { get; set; }
        public string Subject { get; set; }
        public string Notes { get; set; }
    }

    public class ScheduleAppointmentCollection : ObservableCollection<ScheduleAppointment>
    {
    }

    public class CellTappedEventArgs : EventArgs
    {
        public CellTappedEventArgs(DateTime datetime, object appointment)
        {
            Datetime = datetime;
            Appointment = appointment;
        }

        public DateTime Datetime { get; }
        public object Appointment { get; }
    }

    public class AppointmentDropEventArgs : EventArgs
    {
        public AppointmentDropEventArgs(object appointment, DateTime dropTime)
        {
            Appointment = appointment;
            DropTime = dropTime;
        }

        public object Appointment { get; }
        public DateTime DropTime { get; }
        public bool Cancel { get; set; }
    }

    public class MonthViewSettings : BindableObject
    {
        public int AppointmentIndicatorCount { get; set; }
    }

    public class WeekViewSettings : BindableObject
    {
        public double WorkStartHour { get; set; }
        public double WorkEndHour { get; set; }
    }

    public class SfSchedule : View
    {
        public static readonly BindableProperty ScheduleViewProperty =
            BindableProperty.Create(nameof(ScheduleView), typeof(ScheduleView), typeof(SfSchedule), ScheduleView.WeekView);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(ScheduleAppointmentCollection), typeof(SfSchedule));

        public static readonly BindableProperty CellTappedCommandProperty =
            BindableProperty.Create(nameof(CellTappedCommand), typeof(ICommand), typeof(SfSchedule));

        public ScheduleView ScheduleView
        {
            get => (ScheduleView)GetValue(ScheduleViewProperty);
            set => SetValue(ScheduleViewProperty, value);
        }

        public ScheduleAppointmentCollection DataSource
        {
            get => (ScheduleAppointmentCollection)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public ICommand CellTappedCommand
        {
            get => (ICommand)GetValue(CellTappedCommandProperty);
            set => SetValue(CellTappedCommandProperty, value);
        }

        public bool ShowAppointmentsInline { get; set; }
        public bool AllowAppointmentDrag { get; set; }
        public MonthViewSettings MonthViewSettings { get; set; }
        public WeekViewSettings WeekViewSettings { get; set; }

        public event EventHandler<AppointmentDropEventArgs> AppointmentDrop;

        /// <summary>A tap on the cell at that time, on the appointment there or on an empty cell (null).</summary>
        public void RaiseCellTapped(DateTime datetime, ScheduleAppointment appointment = null)
        {
            var args = new CellTappedEventArgs(datetime, appointment);
            if (CellTappedCommand?.CanExecute(args) == true)
                CellTappedCommand.Execute(args);
        }

        /// <summary>An appointment dragged and dropped at that time; returns the event's arguments.</summary>
        public AppointmentDropEventArgs RaiseAppointmentDrop(ScheduleAppointment appointment, DateTime dropTime)
        {
            var args = new AppointmentDropEventArgs(appointment, dropTime);
            // Only the handlers run here: whether or not Cancel is set, the appointment's
            // StartTime and EndTime stay as they were, whereas the real SfSchedule moves a dropped
            // appointment unless a handler cancels the drop.
            AppointmentDrop?.Invoke(this, args);
            return args;
        }
    }
}
