/*
 * Turns strings into ImageSource values. An absolute URI whose scheme is not "file" becomes a URI
 * source, and any other non-null string becomes a file source. Null converts to null.
 */
using System;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class ImageSourceConverter : TypeConverter
	{
		/// <summary>
		/// Only string input is accepted for conversion.
		/// </summary>
		public override bool CanConvertFrom(Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFromInvariantString(string value)
		{
			if (value == null)
			{
				return null;
			}

			if (value is string)
			{
				Uri uri;
				return Uri.TryCreate(value, UriKind.Absolute, out uri) && uri.Scheme != "file"
					? ImageSource.FromUri(uri)
					: ImageSource.FromFile(value);
			}

			throw new InvalidOperationException(string.Format("Cannot convert \"{0}\" into {1}", value, typeof(ImageSource)));
		}
	}
}
