using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Comet.Shared.Abstractions
{
    /// <summary>
    /// Base of the view models: properties are set through SetValue, which raises PropertyChanged
    /// so the view re-renders.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and, when it differs from the old one and raisePropertyChanged is set,
        /// raises PropertyChanged for the property. Returns whether the value changed.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, bool raisePropertyChanged = true, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;

            if (raisePropertyChanged)
            {
                OnPropertyChanged(propertyName);
            }

            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
