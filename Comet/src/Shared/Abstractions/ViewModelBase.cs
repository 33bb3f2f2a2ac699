using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Comet.Shared.Abstractions
{
    /// <summary>
    /// Base of the view models: properties are set through SetValue, which raises PropertyChanged
    /// so the view re-renders, and marks the property dirty when change tracking covers it.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly HashSet<string> trackedProperties = new HashSet<string>();
        private readonly HashSet<string> dirtyProperties = new HashSet<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and, when it differs from the old one, marks a tracked property dirty
        /// and (if raisePropertyChanged is set) raises PropertyChanged for it. Returns whether the
        /// value changed.
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, bool raisePropertyChanged = true, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;

            if (propertyName != null && trackedProperties.Contains(propertyName))
            {
                dirtyProperties.Add(propertyName);
            }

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

        /// <summary>
        /// From now on a change to any of these properties marks it dirty.
        /// </summary>
        public void EnableChangeTracking(params string[] propertiesToTrack)
        {
            trackedProperties.UnionWith(propertiesToTrack);
        }

        public void DisableChangeTracking()
        {
            trackedProperties.Clear();
            dirtyProperties.Clear();
        }

        public bool IsDirty(string propertyName)
        {
            return dirtyProperties.Contains(propertyName);
        }

        public bool IsAnyTrackedPropertyDirty()
        {
            return dirtyProperties.Count > 0;
        }

        /// <summary>
        /// Makes the current values the clean baseline.
        /// </summary>
        public void ResetChanges()
        {
            dirtyProperties.Clear();
        }
    }
}
