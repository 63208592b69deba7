/*
 * Describes single fields of a view/edit form, and carries the outcome of saving that form back to
 * the caller. Each static factory fills in the binding name, the label and the value slot that
 * fits one kind of control, then sets that control's flag. Every other slot keeps its type
 * default. SaveEditModelResult and ValidationError return the result of a save: a link, a validity
 * flag and a list of errors, each tied to a field. In RoleMember_ViewModelSettingsDataAccess,
 * GetSelection builds these descriptors and Save returns SaveEditModelResult. The binding names
 * given here are the names that the posted items carry back, and Save matches on them.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.AMSData
{
    #region ViewEditModelShared

    /// <summary>
    /// One form field. The Is* flags pick the control, and the matching FieldValue_* slot holds its
    /// value.
    /// </summary>
    public sealed class ViewEditModelShared
    {
        /// <summary>
        /// Label shown for the field (GetSelection passes text such as "Role"); for a
        /// multi-checkbox it holds the group name instead.
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// Set only by CreateCheckboxMulti, where index i labels the checkbox bound to
        /// BindingNames[i] with value FieldValue_Booleans[i].
        /// </summary>
        public string[] DisplayNames { get; set; }
        public string FieldValue { get; set; }
        public string ImageUrl { get; set; }
        public string DownloadUrl { get; set; }

        public bool IsColorInt { get; set; }
        public bool IsHTML { get; set; }
        public bool IsImage { get; set; }
        /// <summary>
        /// Typed value slots: a factory fills only the one that fits its control, so the others
        /// stay null, false, DateTime.MinValue or 0.
        /// </summary>
        public string FieldValue_String { get; set; }
        public string[] FieldValue_Strings { get; set; }
        public bool FieldValue_Boolean { get; set; }
        public bool[] FieldValue_Booleans { get; set; }
        public DateTime FieldValue_DateTime { get; set; }
        public int FieldValue_Number { get; set; }
        /// <summary>
        /// Set by the textbox and HTML factories; every other factory leaves it at 0.
        /// </summary>
        public int TextboxMaxLength { get; set; }
        public bool IsCheckbox { get; set; }
		public bool IsCheckboxMulti { get; set; }
        public bool IsMultiSelect { get; set; }
        public bool CheckboxMultiNewLinePerItem { get; set; }
        public bool IsDateTimebox { get; set; }
        public bool IsDatebox { get; set; }
        public bool IsNumberbox { get; set; }
        public bool IsDropDownList { get; set; }
        /// <summary>
        /// ListValues and ListTexts are parallel: entry i pairs a submitted value with its visible
        /// text, and ListForeColors follows the same indexing when HasListColors is true.
        /// </summary>
        public string[] ListValues { get; set; }
        public string[] ListTexts { get; set; }
        public int[] ListForeColors { get; set; }
        /// <summary>
        /// Key that ties the field to the value posted back; Save compares ModelValue.Name against
        /// it.
        /// </summary>
        public string BindingName { get; set; }
		/// <summary>
		/// Per-item binding keys, used instead of BindingName by the multi-checkbox.
		/// </summary>
		public string[] BindingNames { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsPerson { get; set; }
        public bool IsEventRef { get; set; }
        public bool IsADUser { get; set; }
        public bool CanDelete { get; set; }
        public int FileId { get; set; }
        public bool RefreshState { get; set; }
        public bool AllowOpacity { get; set; }
        public bool HasListColors { get; set; }
        public bool IsRoleMembership { get; set; }

        /// <summary>
        /// All other flags keep the bool default false, so a new instance has no control kind until
        /// a factory or caller sets one.
        /// </summary>
        public ViewEditModelShared()
        {
            IsColorInt = false;
            IsHTML = false;
        }

        /// <summary>
        /// Same as the five-argument overload, with isReadOnly set to false.
        /// </summary>
        public static ViewEditModelShared CreateTextbox(string bindingName, string fieldName, string value, int maxLength)
        {
            return CreateTextbox(bindingName, fieldName, value, maxLength, false);
        }

        public static ViewEditModelShared CreateTextbox(string bindingName, string fieldName, string value, int maxLength, bool isReadOnly)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_String = value,
                    TextboxMaxLength = maxLength,
                    IsReadOnly = isReadOnly
                };
        }

        /// <summary>
        /// The value is kept as a string in FieldValue_String, whereas the person and role
        /// membership buttons keep an int in FieldValue_Number.
        /// </summary>
        public static ViewEditModelShared CreateADUserButton(string bindingName, string fieldName, string value)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_String = value,
                    IsADUser = true
                };
        }

        public static ViewEditModelShared CreatePersonButton(string bindingName, string fieldName, int value)
        {
            return new ViewEditModelShared()
            {
                BindingName = bindingName,
                FieldName = fieldName,
                FieldValue_Number = value,
                IsPerson = true
            };
        }

        public static ViewEditModelShared CreateRoleMembershipButton(string bindingName, string fieldName, int value)
        {
            return new ViewEditModelShared()
            {
                BindingName = bindingName,
                FieldName = fieldName,
                FieldValue_Number = value,
                IsRoleMembership = true
            };
        }

        public static ViewEditModelShared CreateEventRefButton(string bindingName, string fieldName, string value)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_String = value,
                    IsEventRef = true
                };
        }

        /// <summary>
        /// The colour travels as an int in FieldValue_Number; allowOpacity is passed through as
        /// given.
        /// </summary>
        public static ViewEditModelShared CreateColorbox(string bindingName, string fieldName, int value, bool allowOpacity)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_Number = value,
                    IsColorInt = true,
                    AllowOpacity = allowOpacity
                };
        }

        /// <summary>
        /// Like CreateTextbox but flagged IsHTML; it has no read-only option, so IsReadOnly stays
        /// false.
        /// </summary>
        public static ViewEditModelShared CreateHTMLbox(string bindingName, string fieldName, string value, int maxLength)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_String = value,
                    TextboxMaxLength = maxLength,
                    IsHTML = true
                };
        }

        public static ViewEditModelShared CreateCheckbox(string bindingName, string fieldName, bool value)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_Boolean = value,
                    IsCheckbox = true
                };
        }

		/// <summary>
		/// The arrays are stored as given, with no length check, so the caller must keep
		/// fieldNames, displayNames and values the same length and order.
		/// </summary>
		public static ViewEditModelShared CreateCheckboxMulti(string[] fieldNames, string[] displayNames, bool[] values, string groupName, bool checkboxMultiNewLinePerItem)
		{
			return new ViewEditModelShared()
			{
				BindingNames = fieldNames,
				FieldName = groupName,
				DisplayNames  = displayNames,
				FieldValue_Booleans = values,
				IsCheckboxMulti = true,
                CheckboxMultiNewLinePerItem = checkboxMultiNewLinePerItem
			};
		}

        /// <summary>
        /// Differs from CreateDateTimebox only in which flag is set; both keep the value in
        /// FieldValue_DateTime.
        /// </summary>
        public static ViewEditModelShared CreateDatebox(string bindingName, string fieldName, DateTime value)
        {
            return new ViewEditModelShared()
                        {
                            BindingName = bindingName,
                            FieldName = fieldName,
                            FieldValue_DateTime = value,
                            IsDatebox = true
                        };
        }

        public static ViewEditModelShared CreateDateTimebox(string bindingName, string fieldName, DateTime value)
        {
            return new ViewEditModelShared()
                {
                    BindingName = bindingName,
                    FieldName = fieldName,
                    FieldValue_DateTime = value,
                    IsDateTimebox = true
                };
        }

        public static ViewEditModelShared CreateNumberbox(string bindingName, string fieldName, int value)
        {
            return new ViewEditModelShared()
            {
                BindingName = bindingName,
                FieldName = fieldName,
                FieldValue_Number = value,
                IsNumberbox = true
            };
        }

        /// <summary>
        /// The four-argument overload builds its own instance rather than calling this one, and
        /// leaves IsReadOnly false.
        /// </summary>
        public static ViewEditModelShared CreateNumberbox(string bindingName, string fieldName, int value, bool isReadOnly)
        {
            return new ViewEditModelShared()
            {
                BindingName = bindingName,
                FieldName = fieldName,
                FieldValue_Number = value,
                IsNumberbox = true,
                IsReadOnly = isReadOnly
            };
        }

        /// <summary>
        /// The selected value is a string that should equal one entry of values. GetSelection, for
        /// example, turns RoleId 12 into "12" and builds the option values the same way.
        /// ListForeColors stays null because HasListColors is false.
        /// </summary>
        public static ViewEditModelShared CreateDropdownList(string bindingName, string fieldName, string value, string[] values, string[] texts, bool isReadOnly, bool refreshState)
        {
            return new ViewEditModelShared()
                            {
                                BindingName = bindingName,
                                FieldName = fieldName,
                                FieldValue_String = value,
                                ListTexts = texts,
                                ListValues = values,
                                IsDropDownList = true,
                                IsReadOnly = isReadOnly,
                                RefreshState = refreshState,
                                HasListColors = false
                            };
        }

        /// <summary>
        /// Same as the overload without colours, but stores colors parallel to values and texts and
        /// sets HasListColors true.
        /// </summary>
        public static ViewEditModelShared CreateDropdownList(string bindingName, string fieldName, string value, string[] values, string[] texts, int[] colors, bool isReadOnly, bool refreshState)
        {
            return new ViewEditModelShared()
                            {
                                BindingName = bindingName,
                                FieldName = fieldName,
                                FieldValue_String = value,
                                ListTexts = texts,
                                ListValues = values,
                                ListForeColors = colors,
                                IsDropDownList = true,
                                IsReadOnly = isReadOnly,
                                RefreshState = refreshState,
                                HasListColors = true
                            };
        }

        /// <summary>
        /// No value slot is filled; the control is described by the two URLs, the delete permission
        /// and fileId.
        /// </summary>
        public static ViewEditModelShared CreateImagebox(string bindingName, string fieldName, string imageUrl,
                                                    string downloadUrl, bool canDelete, int fileId)
        {
            return new ViewEditModelShared()
                            {
                                BindingName = bindingName,
                                FieldName = fieldName,
                                IsImage = true,
                                ImageUrl = imageUrl,
                                DownloadUrl = downloadUrl,
                                CanDelete = canDelete,
                                FileId = fileId
                            };
        }

        /// <summary>
        /// value holds the selected entries, kept in FieldValue_Strings, while values and texts are
        /// the parallel option lists.
        /// </summary>
        public static ViewEditModelShared CreateMultiSelect(string bindingName, string fieldName, string[] value, string[] values, string[] texts, bool isReadOnly, bool refreshState)
        {
            return new ViewEditModelShared()
            {
                BindingName = bindingName,
                FieldName = fieldName,
                FieldValue_Strings = value,
                ListTexts = texts,
                ListValues = values,
                IsMultiSelect = true,
                IsReadOnly = isReadOnly,
                RefreshState = refreshState,
                HasListColors = false
            };
        }
    }

    #endregion

    #region SaveEditModelResult

    /// <summary>
    /// Starts with an empty link, ValidData false and an empty, non-null Errors list, so a save
    /// routine can add errors without a null check.
    /// </summary>
    public sealed class SaveEditModelResult
    {
        public SaveEditModelResult()
        {
            GoToLink = "";
            ValidData = false;
            Errors = new List<ValidationError>();
        }

        public string GoToLink { get; set; }
        public bool ValidData { get; set; }
        public List<ValidationError> Errors { get; set; }
    }

    #endregion

    #region ValidationError

    /// <summary>
    /// FieldName names the field at fault; Save fills it with the posted item's name, which is the
    /// field's binding name. Both strings start empty.
    /// </summary>
    public sealed class ValidationError
    {
        public ValidationError()
        {
            Message = "";
            FieldName = "";
        }

        public string Message { get; set; }
        public string FieldName { get; set; }
    }

    #endregion
}
