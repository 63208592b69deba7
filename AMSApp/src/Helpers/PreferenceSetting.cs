/*
 * Wraps a PreferenceItem so it can be used as an ISettingItem. Most members read or write straight
 * through to the item. The date, width and value-type members convert: dates are parsed from and
 * written to the stored preference text, and width and value type come from PreferenceHelper.
 */
using System;
using System.Collections.Generic;

using AMSApp.ViewModels;

using DalneTor.Core;

using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    public class PreferenceSetting : ISettingItem
    {
        public PreferenceItem Item { get; set; }

        public PreferenceSetting(PreferenceItem item)
        {
            Item = item;
        }

        public string Description
        {
            get { return Item.Description; }
        }

        public bool IsFixedWidth
        {
            // A negative width from PreferenceHelper means the control has no fixed width.
            get { return ControlWidth >= 0; }
        }

        public bool BooleanValue
        {
            get { return Item.BooleanValue; }
            set { Item.BooleanValue = value; }
        }

        public DateTime DateTimeValue
        {
            get
            {
                // A stored value that is missing or cannot be parsed with the current culture
                // reads as FP.UnknownDate.
                if (!DateTime.TryParse(Item.Preference.Value, out DateTime value))
                    return FP.UnknownDate;
                return value;
            }
            // Assignments are ignored unless the control is a DatePicker. In a custom format, "/"
            // is replaced by the current culture's date separator.
            set { if (ControlType == FPControlType.DatePicker) { Item.Preference.Value = value.ToString("yyyy/MM/dd"); } }
        }

        public int Int32Value
        {
            get { return Item.Int32Value; }
            set { Item.Int32Value = value; }
        }

        public string StringValue
        {
            get { return Item.StringValue; }
            set { Item.StringValue = value; }
        }

        public List<IListItem> ListValues
        {
            get { return Item.ListValues; }
            set { Item.ListValues = value; }
        }

        public IListItem SelectedListValue
        {
            get { return Item.SelectedListValue; }
            set { Item.SelectedListValue = value; }
        }

        public FPControlType ControlType
        {
            get { return Item.ControlType; }
        }

        public int Value
        {
            get { return Item.Value; }
        }

        public double ControlWidth
        {
            get
            {
                // The width is derived from Item.Value, not from the control type.
                return PreferenceHelper.GetControlWidth(Item.Value);
            }
        }

        public string IsValid
        {
            get { return Item.IsValid; }
        }

        public FPValueType ValueType
        {
            get { return PreferenceHelper.PreferenceTypeToFPValueType(Item.Type); }
        }
    }
}
