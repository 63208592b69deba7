/*
 * One editable setting with typed value slots for date, bool, int and string, plus a list of
 * choices with the selected one. It also has control and value types and a width. IsValid is a
 * string, not a bool.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    public interface ISettingItem
    {
        DateTime DateTimeValue { get; set; }
        string Description { get; }
        bool BooleanValue { get; set; }
        int Int32Value { get; set; }
        string StringValue { get; set; }

        List<IListItem> ListValues { get; set; }

        IListItem SelectedListValue { get; set; }

        FPControlType ControlType { get; }
        FPValueType ValueType { get; }
        int Value { get; }

        double ControlWidth { get; }
        bool IsFixedWidth { get; }

        string IsValid { get; }
    }
}
