/*
 * Base for observable objects: SetProperty compares a backing field with a new value and, only
 * when they differ, runs optional callbacks and raises PropertyChanging then PropertyChanged
 * around the assignment. The raised event args are subclasses that also carry the new value
 * (changing) or the old value (changed).
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, INotifyPropertyChanging {
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Uses object.Equals, so two nulls count as equal and value types are compared by value;
        /// in that case it returns false and raises no events. When propName is omitted, it is
        /// filled with the calling member's name.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName]string propName = null, Action<T, T> onChanging = null, Action<T, T> onChanged = null) {
            if(object.Equals(storage, value))
                return false;
            // The order matters: the changing callback and event run while the field still holds
            // the old value, and the changed ones run after it holds the new value.
            var oldValue = storage;
            onChanging?.Invoke(oldValue, value);
            RaisePropertyChanging(propName, value);
            storage = value;
            onChanged?.Invoke(oldValue, value);
            RaisePropertyChanged(propName, oldValue);
            return true;
        }
        protected void RaisePropertyChanged(string propertyName, object oldValue = null) {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgsEx(propertyName, oldValue));
        }
        protected void RaisePropertyChanging(string propertyName, object newValue) {
            if(PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgsEx(propertyName, newValue));
        }
        internal class PropertyChangedEventArgsEx : PropertyChangedEventArgs {
            public PropertyChangedEventArgsEx(string propName, object oldValue) : base(propName) {
                this.OldValue = oldValue;
            }
            public object OldValue { get; private set; }
        }
        internal class PropertyChangingEventArgsEx : PropertyChangingEventArgs {
            public PropertyChangingEventArgsEx(string propName, object newValue) : base(propName) {
                this.NewValue = newValue;
            }
            public object NewValue { get; private set; }
        }
    }
}
