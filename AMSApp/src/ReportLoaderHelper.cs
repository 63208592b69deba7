/*
 * Turns a stored report layout into something the app can render. It parses the layout's XML
 * definition and assembles a ReportResolver by merging user selections, filters and environment
 * data into the data source's breakdowns. It also offers layout helpers that choose a container,
 * compute widths from canvases or expressions, and rescale child layouts. The resolver path
 * gathers the product number, filter conditions, optional event-reference level loading, custom
 * filters, and the current person, role and region before it builds a ReportEnvironment.
 * Expressions evaluated here use the shared ExpressionExtraFunctions instance, so report formulas
 * can call its text measuring and color functions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using AMSApp.Helpers;
using AMSApp.Renderers;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Video;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.ReportEngine;
using XfColor = Xamarin.Forms.Color;
using XfThickness = Xamarin.Forms.Thickness;

internal static class ReportLoaderHelper
{
	#region ReportDefinition
	/// <summary>
	/// Loads the report definition from a ReportLayout (preferred).
	/// </summary>
	public static ReportDefinition LoadReportDefinition(IDataAccess db, ReportLayout reportLayout)
	{
		// Stays null when the layout has no definition text, so an empty layout yields null.
		ReportDefinition reportDefinition = null;
		if (!string.IsNullOrEmpty(reportLayout.Definition))
		{
			// The reader is disposed when parsing ends, before the definition is returned.
			using (var xmlInput = XmlReader.Create(new StringReader(reportLayout.Definition)))
			{
				reportDefinition = ReportDefinition.CreateFromXml(xmlInput);
			}
			var dataSource = reportDefinition.DataSource;
		}
		return reportDefinition;
	}
	#endregion ReportDefinition

	#region ReportResolver
	/// <summary>
	/// Builds the resolver for one report. It converts filter selections to conditions and merges
	/// all selections into dataSource.Breakdowns by ref. It then loads the user's person, role and
	/// region records, wraps everything in a ReportEnvironment, and creates the resolver from the
	/// definition, data source and environment.
	/// </summary>
	public static ReportResolver PrepareResolver(DbAccessLayerContainer dalContainer, IReachability reachability, IDataAccess dataAccess, IGADataAccess gaDataAccess, ReportDefinition definition,
		UserContext roleMember, int gameAnalysisRegionId,
		int[][] idsForConditionByBreakdownType, int[][] idsForRowConditionByBreakdownType,
		string[] filterSelectionKeys, int[][] filterSelectionItemIds, Dictionary<ReportBreakdownType, BreakdownParameters> breakdownParameters,
		string sortByControlName, bool sortByControlNameAscending,
		DateTime dateMin, DateTime dateMax, int[] groupMembershipRoleIds, int[] selectedGroupIds, int[] selectedPersonIds,
		ReportLayoutLoadFlags loadFlags, string reportLayoutIncludeBooleanPreferenceIds, bool isExporting,
		bool includeSubGroupMembers, bool currentGroupMembersOnly, string groupSelectionTextUnexpanded,
		ReportDataSource dataSource, SiteParametersContext siteParameters, Sport sport, OfflineApplicationType appType, AssessmentDefaultShowMode showMode,
		Dictionary<string, ReportExpression> environmentData, bool includeSubGroups)
	{
		// Make sure non-null values are available or remaining code would require extra null checks
		if (idsForConditionByBreakdownType == null)
		{
			// Becomes 48 null entries when none were passed, so later code can index the outer
			// array without checking it for null.
			idsForConditionByBreakdownType = new int[48][];
		}
		if (idsForRowConditionByBreakdownType == null)
		{
			idsForRowConditionByBreakdownType = new int[48][];
		}
		if (breakdownParameters == null)
		{
			breakdownParameters = new Dictionary<ReportBreakdownType, BreakdownParameters>();
		}

		// The product number feeds both the event-reference cache and the custom filter lookup.
		var productNumber = AppProductParams.ProductNumber(dataAccess, dalContainer.UserContext.Region);
		var filterConditionsByBreakdownType = ReportLoader.LoadFilterConditionsByBreakdownType(filterSelectionKeys, filterSelectionItemIds);
		int tickCount0 = Environment.TickCount;

		// Advanced Filters
		Func<int, IEventRefLevel> eventRefLevelPreLoader = null;
		string eventRefXML = siteParameters.EventRefXML;
		// Event-reference loading is set up only when the site supplies EventRefXML; otherwise the
		// preloader stays null for both the merge and the environment.
		if (!String.IsNullOrEmpty(eventRefXML))
		{
			RegionManager.GetCache(dataAccess.Orm).FindGameAnalysisCallType(gameAnalysisRegionId, out string callTypeGA, out int callLevelGA, false);
			// When no call type is found, the code falls back to a null call type with call level
			// 32.
			if (String.IsNullOrEmpty(callTypeGA))
			{
				callTypeGA = null;
				callLevelGA = 32;
			}
			IGADataAccess eventRefDataAccess = null;
			EventRefLevelCache eventRefLevelCache = new EventRefLevelCache(productNumber, callTypeGA, (CallLevel)callLevelGA, eventRefDataAccess, eventRefXML);
			// The lambda captures this one cache, so every level request from the merge and the
			// environment goes to the same object.
			eventRefLevelPreLoader = statLevelId => eventRefLevelCache.GetEventRefLevel(statLevelId, false);
		}
		IList<ReportCustomFilter> filters = FenlaNor.AMS.AMSData.ReportFilters.GetFilters(dataAccess, gaDataAccess, definition.Id, definition, roleMember.ToRoleMember(), filterSelectionKeys, filterSelectionItemIds, productNumber, siteParameters, sport, roleMember.GetStore());

		// Runs before the environment is built. It may change or replace dataSource.Breakdowns
		// through ref, and the resolver later reads them from dataSource.
		ReportLoader.MergeSelectionIntoBreakdowns(ref dataSource.Breakdowns, idsForConditionByBreakdownType, idsForRowConditionByBreakdownType, filterConditionsByBreakdownType, breakdownParameters, dateMin, dateMax, ExpressionExtraFunctions.Instance, eventRefLevelPreLoader);

		// Prepare environments
		Person person = new Person();
		// Fills blank Person, Role and Region objects from the ORM using the ids carried by
		// roleMember.
		PersonOrm.Find(person, dataAccess.Orm, roleMember.User, false);
		Role role = new Role();
		RoleOrm.Find(role, dataAccess.Orm, roleMember.Role, false);
		Region region = new Region();
		RegionOrm.Find(region, dataAccess.Orm, roleMember.Region, true);

		var reportResolverDataSource = new AppReportResolverDataSource(dalContainer, dataAccess, gaDataAccess, includeSubGroupMembers, reachability);

		const int MaxRetries = 1;
		ReportResolver reportResolver = null;
		// With MaxRetries at 1 the body runs exactly once, and the resolver from that pass is
		// returned.
		for (int i = 0; i < MaxRetries; i++)
		{
			// Load reports with appropriate environment
			Dictionary<int, bool> reportLayoutIncludeBooleanPreferenceValues = null;
			if (!string.IsNullOrEmpty(reportLayoutIncludeBooleanPreferenceIds))
			{
				// Parses text such as "12:1,15:0" into ids 12 and 15, keeping only the part before
				// each colon. The stored preference is then read for each id. A non-numeric id
				// makes int.Parse throw, and a repeated id makes Dictionary.Add throw.
				var reportLayoutIncludeBooleanPreferenceIds2 = Array.ConvertAll(reportLayoutIncludeBooleanPreferenceIds.Split(','), token => int.Parse(token.Split(':')[0], CultureInfo.InvariantCulture));
				PersonPreferenceHelper preferenceHelper = new PersonPreferenceHelper(dataAccess, dalContainer.UserContext);
				reportLayoutIncludeBooleanPreferenceValues = new Dictionary<int, bool>(reportLayoutIncludeBooleanPreferenceIds2.Length);
				foreach (var value in reportLayoutIncludeBooleanPreferenceIds2)
				{
					reportLayoutIncludeBooleanPreferenceValues.Add(value, preferenceHelper.GetBoolean((PreferenceBooleanIds)value));
				}
			}
			ReportEnvironment environment = new ReportEnvironment(dateMin, dateMax, DateTime.Now, person, role, region, groupMembershipRoleIds, siteParameters, sport, selectedGroupIds, selectedPersonIds, filters.ToArray(), isExporting, currentGroupMembersOnly, includeSubGroupMembers, includeSubGroups, groupSelectionTextUnexpanded, ExpressionExtraFunctions.Instance, eventRefLevelPreLoader, appType, showMode, reportLayoutIncludeBooleanPreferenceValues, environmentData);
			reportResolver = ReportResolver.CreateForDataSource(reportResolverDataSource, definition, dataSource, environment, loadFlags);
		}
		int tickCount1 = Environment.TickCount;
		return reportResolver;
	}
	#endregion ReportResolver
	#region GroupHeader/Footer
	/// <summary>
	/// Returns Canvas.Name used for header footer
	/// </summary>
	public static string GetGroupHeaderOrFooterCanvasName(bool isHeader, ReportBreakdownType breakdownType)
	{
		// A header for a breakdown type whose numeric value is 3 gives "GroupHeader3"; invariant
		// culture keeps the digits the same in every locale.
		return "Group" + (isHeader ? "Header" : "Footer") + ((int)breakdownType).ToString(CultureInfo.InvariantCulture);
	}

	#endregion GroupHeader/Footer

	/// <summary>
	/// Calculates max width of report (max of the report width value and the widths of all the controls of the report).
	/// Note - this uses the unscaled width.
	/// </summary>
	internal static int GetReportDefinitionMaxWidth(ReportDefinition reportDefiniton)
	{
		int reportWidth = 0;
		// A positive WidthRender wins outright. Otherwise the widest non-null canvas SizeX is
		// used, and 0 results when there are no canvases.
		if (reportDefiniton.WidthRender > 0)
		{
			reportWidth = reportDefiniton.WidthRender;
		}
		else
		{
			for (int canvasIndex = 0; canvasIndex < reportDefiniton.Canvases.Length; canvasIndex++)
			{
				ReportCanvas canvas = reportDefiniton.Canvases[canvasIndex];
				if (canvas != null && reportWidth < canvas.SizeX)
				{
					reportWidth = canvas.SizeX;
				}
			}
		}
		return reportWidth;
	}

	/// <summary>
	/// Retrieve a new layout container for hosting the controls of a report.
	/// </summary>
	public static Xamarin.Forms.Layout GetLayout(ReportDefinition reportDefinition)
	{
		Xamarin.Forms.Layout layout;
		// Uses the same test as GetReportDefinitionMaxWidth: a positive WidthRender gets an
		// AbsoluteLayout, and otherwise canvases are stacked top to bottom with no gaps.
		if (reportDefinition.WidthRender > 0)
		{
			layout = new Xamarin.Forms.AbsoluteLayout(); // Absolute layout can be used for fixed or flexible width
		}
		else
		{
			layout = new Xamarin.Forms.StackLayout()
			{
				Orientation = Xamarin.Forms.StackOrientation.Vertical,
				Spacing = 0,
			};
		}
		return layout;
	}

	/// <summary>
	/// Returns SizeX, with conditional expression. Returns canvas.SizeX on failure to calculate a value.
	/// </summary>
	public static int GetSizeX(ReportCanvas canvas, IExpressionNameTable nameTable)
	{
		if (canvas.SizeXExpression != null)
		{
			ExpressionValue value = ExpressionValue.Null;
			// Any exception while building or evaluating the expression leaves value as Null, so a
			// broken expression falls back to canvas.SizeX.
			try
			{
				value = canvas.SizeXExpression.GetFormulaExpression(ExpressionExtraFunctions.Instance).Evaluate(nameTable);
			}
			catch (Exception)
			{
			}
			var number = value.AsNullableDouble();
			if (number != null)
			{
				// Convert.ToInt32 rounds half to even, so 10.5 gives 10 and 11.5 gives 12. A
				// result outside the int range throws here, outside the try.
				return Convert.ToInt32(number.Value);
			}
		}
		return canvas.SizeX;
	}

	/// <summary>
	/// Recomputes the bounds of the child absolute layouts from the element's requested size.
	/// </summary>
	public static void UpdateBounds(Xamarin.Forms.View element)
	{
		// Only direct children that are AbsoluteLayouts are changed. Their bounds are recomputed
		// by GetBounds against the element's requested width and height, then reapplied with flags
		// All, so every value is read as a proportion of the parent.
		foreach (var child in ViewChildrenHelper.GetChildren(element))
		{
			var childLayout = child as Xamarin.Forms.AbsoluteLayout;
			if (childLayout != null)
			{
				var rect = Xamarin.Forms.AbsoluteLayout.GetLayoutBounds(childLayout);
				var rect2 = ReportControlAdapter_XamarinForms.GetBounds(rect.X, rect.Y, rect.Width, rect.Height, element.WidthRequest, element.HeightRequest);
				Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(childLayout, Xamarin.Forms.AbsoluteLayoutFlags.All);
				Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(childLayout, rect2);
			}
		}
	}
}
