/*
 * A bindable store of field values keyed by integer field id. It has typed getters, overloaded
 * setters, presence checks and clearing. It also records creator and modifier ids and UTC
 * timestamps, exposes the layout fields and values, and gives a permission level for each field.
 * ValueChanged carries the id of the field that changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    public interface IValueStore : INotifyPropertyChanged
    {
        int CreatorId { get; }
        int ModifierId { get; }
        DateTime Date { get; }
        DateTime DateCreatedUTC { get; }
        DateTime DateModifiedUTC { get; }
        PageAction PageAction { get; set; }

        int GetIntValue(int fieldId);
        string GetStringValue(int fieldId);
        bool GetBoolValue(int fieldId);
        double GetDoubleValue(int fieldId);
        /// <summary>
        /// The parameter is named field rather than fieldId, but it takes the same integer field
        /// id.
        /// </summary>
        DateTime GetDateTimeValue(int field);

        bool HasValue(int fieldId);

        /// <summary>
        /// Media files are set through the same field-id setter family as the primitive values.
        /// </summary>
        void SetValue(int fieldId, MediaFile file);

        void SetValue(int fieldId, int value);

        void SetValue(int fieldId, string value);

        void SetValue(int fieldId, double value);

        void SetValue(int fieldId, bool value);

        void SetValue(int fieldId, DateTime value);

        void ClearValue(int fieldId);

        IList<LayoutField> LayoutFields { get; }
        ILayoutValues LayoutValues { get; }

        LayoutFieldRolePermissionLevel GetLevel(int fieldId);

        event EventHandler<TypedEventArgs<int>> ValueChanged;
    }
}
