/*
 * Picks one of two integers from the bool, or the "True" string, in values[0]. values[1] is used
 * when it is true and values[2] when it is false. The optional values[3] and values[4] supply
 * fallbacks, and the first two override them.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
	/// <summary>
	/// This checks three things.
	/// The first parameter is a bool.  
	///    It must either be a bool or a string that converts to a bool.
	/// The second and third parameters must be ints, doubles or strings.
	/// The first parameter determines which of the other two the function returns.
	/// </summary>
	public class BoolToIntMultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			bool answer = false;
			// Both results start at 1, so fewer than three values, or slots of other types, give
			// 1.
			var ifTrue = 1;
			var ifFalse = 1;
			
			if (values != null && values.Length >= 3)
			{
				var val = values[0];
				if (val is bool)
				{
					answer = (bool)val;
				}
				if(val is string)
				{
					// The match is case-sensitive, so "true" or "TRUE" leaves answer false.
					answer = (string)val == "True";
				}
				if (values.Length >= 4)
				{
					var s = values[3] as string;
					if (s != null)
					{
						// Convert.ToInt32 throws FormatException for text that is not a whole
						// number, such as "3.5", and the exception leaves Convert.
						ifTrue = System.Convert.ToInt32(s);
					}
					if (values[3] is int)
					{
						var val4 = (int)values[3];
						ifTrue = val4;
					}
					if (values[3] is Double)
					{
						var val4 = (double)values[3];
						// Casting a double truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
						ifTrue = (int)val4;
					}
				}

				if (values.Length >= 5)
				{
					var s = values[4] as string;
					if (s != null)
					{
						ifFalse = System.Convert.ToInt32(s);
					}
					if (values[4] is int)
					{
						var val4 = (int)values[4];
						ifFalse = val4;
					}
					if (values[4] is Double)
					{
						var val4 = (double)values[4];
						ifFalse = (int)val4;
					}
				}

                // Indices 1 and 2 are read after 3 and 4, so a string, int or double here replaces
                // the fallback. values[3] only shows through when values[1] is of another type,
                // such as null.
                string ifTrue1String = values[1] as string;
                if (ifTrue1String != null)
                {
                    ifTrue = System.Convert.ToInt32(ifTrue1String);
                }
                var ifTru1 = values[1];
                if(ifTru1 is int)
                {
                    var x = (int)ifTru1;
                    ifTrue = x;
                }
                if (ifTru1 is double)
                {
                    var y = (double)ifTru1;
                    ifTrue = (int)y;
                }

                var ifFalStr = values[2] as string;
                if (ifFalStr != null)
                {
                    ifFalse = System.Convert.ToInt32(ifFalStr);
                }
                var ifFal = values[2];
                if (ifFal is int)
                {
                    var x = (int)ifFal;
                    ifFalse = x;
                }
                if (ifFal is double)
                {
                    var y = (double)ifFal;
                    ifFalse = (int)y;
                }
			}
			var toReturn = answer ? ifTrue : ifFalse;
			return toReturn;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			var answer = targetTypes;
			return answer;
		}
	}
}
