using System;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>Specifies the behavior of a control.</summary>
	public enum TextBoxMode
	{
		/// <summary>Display as a text box of a single line.</summary>
		SingleLine = 0,

		/// <summary>Display as a text box of multiple lines.</summary>
		MultiLine = 1,

		/// <summary>Display the value as a password.</summary>
		Password = 2,

		/// <summary>Display the value as a HTML color.</summary>
		Color = 3,

		/// <summary>Display the value as a HTML date.</summary>
		Date = 4,

		/// <summary>Display the value as a HTML date time.</summary>
		DateTime = 5,

		/// <summary>Display the value as a HTML date time with local timezone.</summary>
		DateTimeLocal = 6,

		/// <summary>Display the value as a HTML email address.</summary>
		Email = 7,

		/// <summary>Display the value as a HTML month.</summary>
		Month = 8,

		/// <summary>Display the value as a HTML number.</summary>
		Number = 9,

		/// <summary>Display the value as a HTML number in a range.</summary>
		Range = 10,

		/// <summary>Display the value as a HTML search term.</summary>
		Search = 11,

		/// <summary>Display the value as a HTML phone number.</summary>
		Phone = 12,

		/// <summary>Display the value as a HTML time.</summary>
		Time = 13,

		/// <summary>Display the value as a HTML URL.</summary>
		Url = 14,

		/// <summary>Display the value as a HTML week.</summary>
		Week = 15,
	}
}
