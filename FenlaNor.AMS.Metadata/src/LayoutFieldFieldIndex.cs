/*
 * Zero-based positions of a layout field's columns in declaration order, covering placement,
 * colours, fonts, padding, borders, values, validation, links and formulas.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum LayoutFieldFieldIndex
	{
		/// <summary>
		/// No member has an explicit value, so each position is its declaration order: fldLayoutId
		/// is 0 and fldId is 1.
		/// </summary>
		fldLayoutId,
		fldId,
		fldControlType,
		/// <summary>
		/// fldTop, fldLeft, fldHeight and fldWidth sit at 3 to 6 in that order.
		/// </summary>
		fldTop,
		fldLeft,
		fldHeight,
		fldWidth,
		fldBackColor,
		fldForeColor,
		fldDefaultStringValue,
		fldName,
		fldValueType,
		fldEntityType,
		fldEntityId,
		fldDefaultEntityValue,
		fldComparable,
		fldRequired,
		fldHorizontalAlign,
		fldRadioListOrientation,
		fldFontBold,
		fldFontSize,
		fldFormatString,
		fldTabOrder,
		fldFontItalic,
		fldPaddingBottom,
		fldPaddingTop,
		fldPaddingLeft,
		fldPaddingRight,
		fldErrorTextString,
		fldBorderWidthBottom,
		fldBorderWidthTop,
		fldBorderWidthLeft,
		fldBorderWidthRight,
		fldMedicalFieldType,
		fldMedicalFieldType2,
		fldFontFamily,
		fldBorderColor,
		fldDefaultBooleanValue,
		fldTabPosition,
		fldLatestDefaultType,
		fldMaximumLength,
		fldLinkValue,
		fldMinValue,
		fldMaxValue,
		fldVisibleExpression,
		fldIsLocked,
		fldValidationType,
		fldBenchmarkSet,
		fldToolTipString,
		fldPlaceholderText,
		fldDisplayMode,
		fldGoToFormula,
		fldIncludeInAssessmentPerson,
		fldUseCodeColors,
		fldBackColorExpression,
		fldForeColorExpression,
		fldHideControlBorder,
		fldLinkMode,
		fldNiceName,
		/// <summary>
		/// The formula fields sit at 59 to 62, and their order differs from the plain ones:
		/// fldWidthFormula (61) comes before fldHeightFormula (62).
		/// </summary>
		fldTopFormula,
		fldLeftFormula,
		fldWidthFormula,
		fldHeightFormula,
		fldCornerRadiusTopLeft,
		fldCornerRadiusTopRight,
		fldCornerRadiusBottomLeft,
		fldCornerRadiusBottomRight,
		fldIncludeInAssessmentGroup,
		fldLinkSource,
		fldCurrentGroupMembersOnly,
		fldDateTimeEntryStyle,
		fldStepValue,
		fldAspect,
		fldZIndex,
		fldAccessibilityName,
		fldPlaceholderFormula,
		fldGroupingTitle,
		fldUsageFlags,
		fldTextMode,
		fldLinkParamsString,
		/// <summary>
		/// Count is 80, one past fldLinkParamsString at 79; adding a field anywhere except just
		/// before Count renumbers every later member.
		/// </summary>
		Count
	}
}
