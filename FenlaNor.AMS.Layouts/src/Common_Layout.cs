/*
 * Answers, per control type, which kind of default value a layout control takes, and checks
 * entered text against a validation type. Each Use... method starts from false and sets true only
 * for the control types it lists.
 */
using System;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    public static class Common_Layout
    {
		public static bool UseDefaultEntityValue( FPControlType controlType )
		{
			var useDefaultValue = false;

			switch ( controlType )
			{
				case FPControlType.EntityNumber:
				case FPControlType.EntityValue:
					useDefaultValue = true;
					break;
			}

			return useDefaultValue;
		}

	    /// <summary>
	    /// Both a text-style control and one of the four listed value types are needed; a TextBox
	    /// with any other value type gets false.
	    /// </summary>
	    public static bool UseDefaultStringValue( FPControlType controlType, FPValueType valueType )
	    {
		    var useDefaultValue = false;

		    switch ( controlType )
		    {
			    case FPControlType.TextBox:
			    case FPControlType.MaskedTextBox:
			    case FPControlType.CreditCard:
				    if ( valueType == FPValueType.String || valueType == FPValueType.Memo || valueType == FPValueType.Password || valueType == FPValueType.ZipCode )
					{
						useDefaultValue = true;
					}
				    break;
		    }

		    return useDefaultValue;
	    }

		public static bool UseDefaultBoolValue( FPControlType controlType )
		{
			var useDefaultValue = false;

			if ( controlType == FPControlType.CheckBox )
			{
				useDefaultValue = true;
			}

			return useDefaultValue;
		}

		public static bool UseDefaultStringValueAsDateTime( FPControlType controlType )
		{
			var useDefaultValue = false;

			switch ( controlType )
			{
				case FPControlType.DateTime:
				case FPControlType.DateTimeCheck:
					useDefaultValue = true;
					break;
			}

			return useDefaultValue;
		}

		/// <summary>
		/// None and Text always pass; only Email and PositiveInteger look at the text. A null text
		/// throws for Email.
		/// </summary>
		public static bool Validate( string text, FPValidationType validationType )
		{
			switch ( validationType )
			{
				case FPValidationType.None:
				case FPValidationType.Text:
				case FPValidationType.Email:
				{
					// Email shares this block with None and Text but returns its own check; the
					// other two break out to the final return.
					if ( validationType == FPValidationType.Email )
						return AlvoTix.IsValidEmailAddress( text );
					break;
				}

				case FPValidationType.PositiveInteger:
				{
					// TryParse must succeed and the value must exceed zero: "12" passes, while
					// "0", "-3", "abc", null or "3000000000" (beyond int range) fail.
					return int.TryParse( text, out int i ) && i > 0;
				}

				// An unlisted validation type throws instead of returning false.
				default:
					throw new ArgumentOutOfRangeException( "validationType", "Unexpected validation type = " + validationType );
			}

			return true;
		}
	}
}
