using System;
using Xamarin.Forms;
using System.Globalization;

namespace AMSApp.Converters
{
	/// <summary>
	/// This checks three things.
	/// The first parameter is a bool.  
	/// The second and third parameters must be either a string, double or a GridLength.
	/// The first parameter determines which of the other two the function returns.
	/// </summary>
    public class BoolToGridLengthConverterMultiConverter : IMultiValueConverter
	{
		
        /// <summary>
        /// Values are normalized to strings and reparsed by GridLengthTypeConverter. Fewer than
        /// three values or an empty choice gives GridLength.Star, which is one star.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var answer = false;
			var ifFalse = string.Empty;
			var ifTrue = string.Empty;
			if (values != null && values.Length >= 3)
			{
				var value = values[0];
				if (value is bool)
				{
					answer = (bool)value;
				}
				ifTrue = GetGridLengthString(values[1]);
				ifFalse = GetGridLengthString(values[2]);
			}

			string GetGridLengthString(object value)
			{
				string s = string.Empty;
				switch (value)
				{
					case string str:
						s = str;
						break;
					case double d:
						s = d.ToString(CultureInfo.InvariantCulture);
						break;
					case GridLength gridLength:
						s = gridLength.ToString();
						if (gridLength.IsAbsolute)
						{
							s = gridLength.Value.ToString(CultureInfo.InvariantCulture);
						}
						else if (gridLength.IsAuto)
						{
							s = "Auto";
						}
						else if (gridLength.IsStar)
						{
							// Star lengths become, for example, "2*" so the type converter parses
							// them back as star sizing.
							s = gridLength.Value.ToString(CultureInfo.InvariantCulture) + "*";
						}
						else
						{
							s = gridLength.Value.ToString(CultureInfo.InvariantCulture);
						}
						break;
				}
				return s;
			}
            
			// Now format the available values into a proper answer.
			var toReturn = answer ? ifTrue : ifFalse;
			var grdLength = GridLength.Star; 
			if (!string.IsNullOrEmpty(toReturn))
			{
				var val = new GridLengthTypeConverter().ConvertFromInvariantString(toReturn);
				if (val is GridLength)
				{
					var retVal = (GridLength)val;
					grdLength = retVal;
				}
			}
			return grdLength;
		}

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			var answer = targetTypes;
			return answer; 
		}
        
	}
}
