/*
 * Turns an OfflineApplicationType into display text in two ways: a short platform label, and a
 * longer product-and-platform name. Both switch on the value and fall back to a fixed unknown text
 * for any member without a case.
 */
namespace FenlaNor.AMS.Metadata
{
	public static class OfflineApplicationTypeHelper
	{
		/// <summary>
		/// Several types share a label. AMSAppiOS, MedicalDashboardiOS and SCDashboardiOS all give
		/// "iOS", and the three Silverlight types all give "Silverlight", so the text can't be
		/// mapped back to one type. GerAMS and Analyzer types add their name in brackets, e.g.
		/// GerAMSAndroid gives "Android (GerAMS)".
		/// </summary>
		public static string OfflineApplicationOSTypeToString(OfflineApplicationType offlineApplicationType)
		{
			// The empty start value never reaches the caller, because every path through the
			// switch, default included, assigns text.
			var text = string.Empty;

			switch (offlineApplicationType)
			{
				case OfflineApplicationType.AMSAppiOS:
					text = "iOS";
					break;
				case OfflineApplicationType.GerAMSiOS:
					text = "iOS (GerAMS)";
					break;
				case OfflineApplicationType.AMSAppMacOS:
					text = "MacOS";
					break;
				case OfflineApplicationType.GerAMSMacOS:
					text = "MacOS (GerAMS)";
					break;
				case OfflineApplicationType.GerAMSAndroid:
					text = "Android (GerAMS)";
					break;
				case OfflineApplicationType.GerAMSWindows:
					text = "Windows (GerAMS)";
					break;
				case OfflineApplicationType.AMSAppAndroid:
					text = "Android";
					break;
				case OfflineApplicationType.AMSAppWindows:
					text = "Windows";
					break;
				case OfflineApplicationType.AssessmentEntrySilverlight:
					text = "Silverlight";
					break;
				case OfflineApplicationType.MedicalDashboardiOS:
					text = "iOS";
					break;
				case OfflineApplicationType.MedicalDashboardSilverlight:
					text = "Silverlight";
					break;
				case OfflineApplicationType.SCDashboardiOS:
					text = "iOS";
					break;
				case OfflineApplicationType.SCDashboardSilverlight:
					text = "Silverlight";
					break;
				case OfflineApplicationType.AnalyzerWindows:
					text = "Windows (Analyzer)";
					break;
				// Any value without a case gives "Unknown", including enum members added later and
				// ints cast to the enum. Such values need a case here and in the method below.
				default:
					text = "Unknown";
					break;
			}
			return text;
		}

		/// <summary>
		/// Unlike the short form, every listed type gets its own string; e.g. SCDashboardiOS gives
		/// "S&amp;C Dashboard iOS" where the short form gives "iOS".
		/// </summary>
		public static string OfflineApplicationTypeToString(OfflineApplicationType offlineApplicationType)
		{
			var text = string.Empty;

			switch (offlineApplicationType)
			{
				case OfflineApplicationType.AMSAppiOS:
					text = "Assessment Entry iOS";
					break;
				case OfflineApplicationType.AMSAppAndroid:
					text = "Assessment Entry Android";
					break;
				case OfflineApplicationType.AMSAppWindows:
					text = "Assessment Entry Windows";
					break;
				case OfflineApplicationType.AMSAppMacOS:
					text = "Assessment Entry MacOS";
					break;
				case OfflineApplicationType.GerAMSiOS:
					text = "Ger AMS iOS";
					break;
				case OfflineApplicationType.GerAMSAndroid:
					text = "Ger AMS Android";
					break;
				case OfflineApplicationType.GerAMSWindows:
					text = "Ger AMS Windows";
					break;
				case OfflineApplicationType.GerAMSMacOS:
					text = "Ger AMS MacOS";
					break;
				case OfflineApplicationType.AssessmentEntrySilverlight:
					text = "Assessment Entry Silverlight";
					break;
				case OfflineApplicationType.MedicalDashboardiOS:
					text = "Medical Dashboard iOS";
					break;
				case OfflineApplicationType.MedicalDashboardSilverlight:
					text = "Medical Dashboard Silverlight";
					break;
				case OfflineApplicationType.SCDashboardiOS:
					text = "S&C Dashboard iOS";
					break;
				case OfflineApplicationType.SCDashboardSilverlight:
					text = "S&C Dashboard Silverlight";
					break;
				case OfflineApplicationType.AnalyzerWindows:
					text = "Analyzer Windows";
					break;
				// This fallback text differs from the short form's "Unknown", so callers comparing
				// results must check for the right one.
				default:
					text = "Unknown Offline Application";
					break;
			}
			return text;
		}
	}
}
