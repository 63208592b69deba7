/*
 * Represents a named boolean debug flag, shown as a checkbox setting, that records whether its
 * value has ever been read. Reading BooleanValue sets WasAccessed, and Description turns that into
 * a check mark ahead of the name and context. Changes to Name or Context raise change
 * notifications for themselves and for Description, so bound views refresh.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AMSApp.Helpers
{
    public class DebugSettingsItem : ISettingItem, INotifyPropertyChanged
    {
        private string _name = string.Empty;
        private string _context = string.Empty;
        private bool _booleanValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies Any subscribers of a change made to the properties of this instance.
        /// </summary>
        /// <param name="propertyName">The property that was changed.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public DateTime DateTimeValue { get; set; }

        /// <summary>
        /// Computed on each read. For Name "Logging" and Context "Startup", it yields "[x] Logging
        /// - Startup" after BooleanValue has been read, and "[ ] Logging - Startup" before.
        /// </summary>
        public string Description => (WasAccessed ? "[x]" : "[ ]") + " " + Name + " - " + Context; 
       public bool BooleanValue
        {
            get
            {
                // Any read, including one by a binding, marks the item as accessed; the setter
                // does not.
                WasAccessed = true;
                return _booleanValue;
            }
            set
            {
                _booleanValue = value;
            }
        }
        public DebugSettingsItem(string name, bool boolValue = false)
        {
            // ControlType is assigned only here; the other getter-only properties keep their
            // defaults.
            ControlType = FPControlType.CheckBox;
            Name = name;            
            // This goes through the setter, so construction leaves WasAccessed false.
            BooleanValue = boolValue;
        }
        public int Int32Value { get; set; }
        public string StringValue { get; set; } = string.Empty;
        public IListItem SelectedListValue { get; set; }
        public List<IListItem> ListValues { get; set; } = new List<IListItem>();
        public FPControlType ControlType { get; }
        public FPValueType ValueType { get; }
        public int Value { get; }
        public double ControlWidth { get; }
        public bool IsFixedWidth { get; }
        public string IsValid { get; } = string.Empty;
        public string Name 
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged();
                // Description depends on Name, so its listeners are notified too.
                OnPropertyChanged("Description");
            }
        }
        public string Context
        {
            get => _context;
            set
            {
                _context = value;
                OnPropertyChanged();
                OnPropertyChanged("Description");
            }
        }
        public bool WasAccessed { get; set; }
    }
}
