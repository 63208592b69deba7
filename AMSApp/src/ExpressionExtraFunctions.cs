/*
 * Supplies the expression engine with extra functions, found by case-insensitive name, that
 * estimate text width and height through a platform font measurer and turn an ARGB number into an
 * HTML color string. The single instance is created on first access and takes its IMeasureFonts
 * from the Xamarin.Forms DependencyService. The name-to-function table is built on the first
 * lookup. Both text functions read their arguments in the same way: each later argument is read
 * only when the earlier ones are present. Style letters become FontStyle flags, and the size is
 * scaled by 4/3 before a Font is built and measured.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Expressions;
using AMSApp.Helpers;

/// <summary>
/// Custom expression functions for the AMS app
/// </summary>
public sealed class ExpressionExtraFunctions : IExpressionFunctions
{
	/// <summary>
	/// Created on the first read of Instance and returned unchanged by every later read.
	/// </summary>
	private static ExpressionExtraFunctions _instance;
	/// <summary>
	/// The measurer used by both text functions; it is whatever the platform registered with
	/// DependencyService when Instance was first read.
	/// </summary>
	private readonly IMeasureFonts _measureFonts;
	/// <summary>
	/// Stays null until the first GetFunction call fills it.
	/// </summary>
	private Dictionary<string, IExpressionFunction> _functions;

	public static ExpressionExtraFunctions Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ExpressionExtraFunctions(Xamarin.Forms.DependencyService.Get<IMeasureFonts>());
			}
			return _instance;
		}
	}

	private ExpressionExtraFunctions(IMeasureFonts measureFonts)
	{
		_measureFonts = measureFonts;
	}

	private ExpressionExtraFunctions()
	{
	}

	public IExpressionFunction GetFunction(string name)
	{
		if (_functions == null)
		{
			_functions = LoadFunctions();
		}
		// An unknown name leaves function at its default, so the caller gets null rather than an
		// exception.
		_functions.TryGetValue(name, out IExpressionFunction function);
		return function;
	}

	private Dictionary<string, IExpressionFunction> LoadFunctions()
	{
		// The two numbers in each entry match the fewest and most arguments the function reads: 1
		// to 4, 1 to 5, and exactly 1.
		var functions = new Dictionary<string, IExpressionFunction>(StringComparer.OrdinalIgnoreCase)
		{
			{ "GuessTextWidth", new ExpressionFunction(1, 4, GuessTextWidth) },
			{ "GuessTextHeight", new ExpressionFunction(1, 5, GuessTextHeight) },
			{ "ColorArgbToHtml", new ExpressionFunction(1, 1, ColorArgbToHtml) },
		};
		return functions;
	}

	/// <summary>
	/// Parameters:
	/// - text
	/// - font familly name
	/// - style (letters B, I, U for bold, italic, underline, case-insensitive)
	/// - size (relative to em)
	/// </summary>
	public ExpressionValue GuessTextWidth(IExpressionValueSource values)
	{
		// A null first argument is measured as empty text.
		var text = values.GetValue(0).AsString() ?? "";
		string fontFamilly = null;
		// Used when no size argument is given, which gives an em size of about 10.67 after
		// scaling.
		var size = 8f;
		var style = FontStyle.Regular;
		if (values.Count > 1)
		{
			fontFamilly = values.GetValue(1).AsString();
			if (values.Count > 2)
			{
				var style0 = values.GetValue(2).AsString();
				// An empty or null style string keeps Regular and skips ParseFontStyle.
				if (!string.IsNullOrEmpty(style0))
				{
					style = ParseFontStyle(style0);
				}
				if (values.Count > 3)
				{
					var size0 = values.GetValue(3).AsNullableDouble();
					// A non-numeric size or one outside 1 to 120 makes the whole function return
					// Null instead of measuring.
					if (size0 == null || size0 < 1 || size0 > 120)
					{
						return ExpressionValue.Null;
					}
					size = (float)size0;
				}
			}
		}
		// The size is scaled by 4/3, so a size of 12 gives an em size of 16.
		var emSize = size * 1.3333333333333333;
		var font = CreateFont(fontFamilly, (float)emSize, style);
		// CreateFont applies only Bold and Italic, so underline reaches the measurer as a separate
		// flag.
		var underline = (style & FontStyle.Underline) != 0;
		// int.MaxValue is the same width limit GuessTextHeight uses when no maximum width is
		// given.
		var size2 = _measureFonts.GetSize(font, text, underline, int.MaxValue);
		return ExpressionValue.Create(size2.Width);
	}

	private static Xamarin.Forms.Font CreateFont(string fontName, float fontSize, FontStyle fontStyle)
	{
		var font = Xamarin.Forms.Font.OfSize(fontName, fontSize);
		if ((fontStyle & FontStyle.Bold) != 0)
		{
			// WithAttributes sets the attributes outright, so the Italic step ORs in the current
			// ones to keep Bold.
			font = font.WithAttributes(Xamarin.Forms.FontAttributes.Bold);
		}
		if ((fontStyle & FontStyle.Italic) != 0)
		{
			font = font.WithAttributes(font.FontAttributes | Xamarin.Forms.FontAttributes.Italic);
		}
		return font;
	}

	/// <summary>
	/// Parameters:
	/// - text
	/// - font familly name
	/// - style (letters B, I, U for bold, italic, underline, case-insensitive)
	/// - size (relative to em)
	/// - maximum width (optional)
	/// </summary>
	public ExpressionValue GuessTextHeight(IExpressionValueSource values)
	{
		var text = values.GetValue(0).AsString() ?? "";
		string fontFamilly = null;
		float size = 8;
		var style = FontStyle.Regular;
		// This is the width limit when the fifth argument is absent.
		var maxWidth = int.MaxValue;
		if (values.Count > 1)
		{
			fontFamilly = values.GetValue(1).AsString();
			if (values.Count > 2)
			{
				var style0 = values.GetValue(2).AsString();
				if (!string.IsNullOrEmpty(style0))
				{
					style = ParseFontStyle(style0);
				}
				if (values.Count > 3)
				{
					var size0 = values.GetValue(3).AsNullableDouble();
					if (size0 == null || size0 < 1 || size0 > 120)
					{
						return ExpressionValue.Null;
					}
					size = (float)size0;
					if (values.Count > 4)
					{
						var max0 = values.GetValue(4).AsNullableDouble();
						// A non-numeric maximum width or one below 1 returns Null.
						if (max0 == null || max0 < 1)
						{
							return ExpressionValue.Null;
						}
						// Values beyond int.MaxValue are clamped, and the rest are truncated
						// toward zero, so 150.9 becomes 150.
						maxWidth = max0.Value <= int.MaxValue ? (int)max0.Value : int.MaxValue;
					}
				}
			}
		}
		var emSize = size * 1.3333333333333333;
		var font = CreateFont(fontFamilly, (float)emSize, style);
		var underline = (style & FontStyle.Underline) != 0;
		var size2 = _measureFonts.GetSize(font, text, underline, maxWidth);
		return ExpressionValue.Create(size2.Height);
	}

	public static ExpressionValue ColorArgbToHtml(IExpressionValueSource values)
	{
		var value0 = values.GetValue(0).AsNullableDouble();
		if (value0 == null)
		{
			return ExpressionValue.Null;
		}
		// An out-of-range value returns Null before the cast, because such a value cannot fit in
		// an int.
		if (value0 < int.MinValue || value0 > int.MaxValue)
		{
			return ExpressionValue.Null;
		}
		// The value is rounded before use. For example, 16737792 is 0xFF6600 and yields "#FF6600".
		var argb = (int)Math.Round(value0.Value);
		// The top alpha byte is dropped. Masking each channel to 8 bits keeps the result correct
		// for negative inputs with a set alpha byte.
		var r = (argb >> 16) & 0xFF;
		var g = (argb >> 8) & 0xFF;
		var b = (argb >> 0) & 0xFF;
		return ExpressionValue.Create($"#{r:X2}{g:X2}{b:X2}");
	}

	/// <summary>
	/// Interpret something like "BI" (bold, italic) as a FontStyle value.
	/// </summary>
	private static FontStyle ParseFontStyle(string value)
	{
		var style = FontStyle.Regular;
		// Other characters are ignored and repeated letters are harmless, so "bxb" gives Bold
		// alone.
		foreach (var ch in value)
		{
			switch (ch)
			{
				case 'B':
				case 'b':
					style |= FontStyle.Bold;
					break;
				case 'I':
				case 'i':
					style |= FontStyle.Italic;
					break;
				case 'U':
				case 'u':
					style |= FontStyle.Underline;
					break;
			}
		}
		return style;
	}

	/// <summary>
	/// Forwards the interface lookup to the public method, so both share the lazily built table.
	/// </summary>
	IExpressionFunction IExpressionFunctions.GetFunction(string name)
	{
		return GetFunction(name);
	}
}
