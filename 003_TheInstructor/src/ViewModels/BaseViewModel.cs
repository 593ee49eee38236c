/*
 * Base for the view models. It implements INotifyPropertyChanged and adds a SetProperty helper
 * that stores a value and raises PropertyChanged only when the value differs. Title and IsBusy are
 * built on that helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TheInstructor.ViewModels
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		public BaseViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        string title = String.Empty;

        public string Title
        {
            get { return title; }
            set
            {
                // The comparison is ordinal, so a string that differs only in letter case still
                // counts as a change.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref title, value);
            }
        }

        bool isBusy = false;

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                if (isBusy == value)
                {
                    return;
                }
                SetProperty(ref isBusy, value);
            }
        }

        /// <summary>
        /// When the stored value already equals the new one by the type's default comparer, it
        /// returns false and does nothing. Otherwise it stores the value, runs onChanged before
        /// raising PropertyChanged, and returns true. CallerMemberName fills propertyName with the
        /// name of the calling property.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, 
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local, so a subscriber removed between the null check and
            // the call cannot leave a null delegate to invoke.
            var changed = PropertyChanged;
            if (changed == null)
            {
                return;
            }
            changed(this, new PropertyChangedEventArgs(propertyName));
        }
	}
}
