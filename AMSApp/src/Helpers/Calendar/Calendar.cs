/*
 * Holds one bindable calendar: its colors, commands, date-grouped items and a summary of the week
 * currently scrolled to. Static helpers load sessions, schedule items and assessments for group
 * calendar ids and person ids and turn them into ICalendarItem objects. Along the way they build
 * per-layout summary evaluators and the sets of session ids the user can delete and assessment ids
 * the user can edit. GroupItems then merges items that describe the same event. ScrolledCommand
 * debounces scroll events and calls UpdateWeeklyItems, which rebuilds CurrentWeekItems,
 * AvailableText and HeaderText from WeeklyItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using AMSApp.Renderers;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.ReportEngine;

namespace AMSApp.Helpers.Calendar
{
	/// <summary>
	/// Every bindable setter raises PropertyChanged with its own name through CallerMemberName,
	/// even when the value does not change. SelectedItem is the only exception.
	/// </summary>
	public class Calendar: INotifyPropertyChanged
	{
		/// <summary>
		/// Scroll sequence number; each scroll event takes the next value and acts only if no newer
		/// event arrived during its delay.
		/// </summary>
		private int _counter;
		/// <summary>
		/// Milliseconds after which a scroll event is processed even when it is not the latest, so
		/// a long continuous scroll still updates the week periodically.
		/// </summary>
		const int _every = 500;
		private ICommand _scrolledCommand;

		private RangeObservableCollection<Grouping<DateHeader, ICalendarItem>> _calendarItems;
		private ICommand _reloadCommand;
		private ICommand _goToTodayCommand;
		private ICommand _goToDateCommand;
		private ICalendarItem _selectedItem;
		private RangeObservableCollection<ICalendarItem> _items;
		private int _todayTextColor;
		private int _todayBackgroundColor;
		private int _textColor;
		private int _backgroundColor;
		private ICalendarItem _scrollToItem;

		/// <summary>
		/// Time the last scroll event was processed; it starts at construction time.
		/// </summary>
		private DateTime _last = DateTime.Now;

		private List<SCPersonSession> _currentWeekItems = new List<SCPersonSession>();
		public List<SCPersonSession> CurrentWeekItems
		{
			get => _currentWeekItems;
			set
			{
				_currentWeekItems = value;
				OnPropertyChanged();
			}
		}

		public ICommand ScrolledCommand
		{
			get
			{
				// Created once on first read. The handler casts its parameter directly to
				// ScrolledEventArgs, so any other parameter type throws InvalidCastException.
				_scrolledCommand = _scrolledCommand ?? _commandFactory.Create(async (s) =>
				{
					ScrolledEventArgs args = (ScrolledEventArgs)s;
					// The pre-increment captures this event's sequence number before the await, so
					// later events can raise _counter past it.
					int temp = ++_counter;
					await Task.Delay(100);

					// Example: events arrive at 0, 30 and 60 ms, taking numbers 1, 2 and 3. After
					// their 100 ms delays only event 3 still matches _counter, unless over 500 ms
					// have passed since _last, in which case the earlier ones run too.
					if (temp == _counter || (DateTime.Now - _last).TotalMilliseconds > _every)
					{
						var centerItemIndex = args.CenterItemIndex;
						// Bounds guard for the index reported by the view. CalendarItems must
						// already be assigned when scrolling starts, because Count is read on it
						// here.
						if (centerItemIndex >= 0 && centerItemIndex < CalendarItems.Count)
						{
							var type = CalendarItems[centerItemIndex].Key;
							UpdateWeeklyItems(type.Date);
						}

						// Only processed events move _last, so skipped events do not reset the 500
						// ms window.
						_last = DateTime.Now;
					}
				});

				return _scrolledCommand;
			}
		}

		/// <summary>
		/// Computes the Monday-based week containing the date, with an exclusive end seven days
		/// later. For example, a Wednesday gives the preceding Monday as start and the following
		/// Monday as end. The method reads WeeklyItems, not CalendarItems, so WeeklyItems must be
		/// filled first.
		/// </summary>
		public void UpdateWeeklyItems(DateTime date)
		{
			var start = CalendarViewModel.StartOfWeek(date, DayOfWeek.Monday);
			var end = start.AddDays(7);

			// A session counts if its start or its end falls in [start, end). A grouped item (one
			// session on several calendars) counts with each of its sessions. Only sessions with
			// IsWeekly are kept.
			CurrentWeekItems = WeeklyItems
				.Where(x => x.CalendarItemType == CalendarItemType.SCPersonSession &&
				       (x.EndDate >= start && x.EndDate < end || x.StartDate >= start && x.StartDate < end))
				.SelectMany(x => (x as GroupedCalendarItem)?.Items ?? new List<ICalendarItem> { x })
				.OfType<SCPersonSessionCalendarItem>().Select(x => x.PersonSession)
				.Where(x => x.IsWeekly).ToList();

			// Count 1 gives "1 session available", and 0 or 2 give the plural form. The header
			// shows end minus one day, so the range runs Monday through Sunday, formatted "MMMM dd
			// - MMMM dd, yyyy".
			var countAvailable = CurrentWeekItems.Count();
			AvailableText = countAvailable == 1 ? $"{countAvailable} session available" : $"{countAvailable} sessions available";
			HeaderText = $"{start:MMMM dd} - {end.AddDays(-1):MMMM dd, yyyy}";
		}

		/// <summary>
		/// Source list for UpdateWeeklyItems; assigning it does not recompute the week summary.
		/// </summary>
		private List<ICalendarItem> _weeklyItems = new List<ICalendarItem>();

		public List<ICalendarItem> WeeklyItems
		{
			get => _weeklyItems;
			set
			{
				_weeklyItems = value;
				OnPropertyChanged();
			}
		}


		public RangeObservableCollection<Grouping<DateHeader, ICalendarItem>> CalendarItems
		{
			get => _calendarItems;
			set
			{
				_calendarItems = value;
				OnPropertyChanged();
			}
		}

		private string _availableText = string.Empty;

		public string AvailableText
		{
			get => _availableText;
			set
			{
				_availableText = value;
				OnPropertyChanged();
			}
		}

		private string _headerText = string.Empty;

		public string HeaderText
		{
			get => _headerText;
			set
			{
				_headerText = value;
				OnPropertyChanged();
			}
		}


		/// <summary>
		/// A field initializer, so it runs before the constructor body and is available to
		/// ScrolledCommand on any instance.
		/// </summary>
		ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();



		public ICommand ReloadCommand
		{
			get => _reloadCommand;
			set
			{
				_reloadCommand = value;
				OnPropertyChanged();
			}
		}

		public ICommand GoToTodayCommand
		{
			get => _goToTodayCommand;
			set
			{
				// Only the first assignment, when the old value is null, runs GoToToday. Because
				// the field is already set, that call executes the new command, so the view jumps
				// to today once when it first supplies the command.
				var oldValue = _goToTodayCommand;
				_goToTodayCommand = value;
				if (oldValue == null)
				{
					GoToToday(this);
				}

				OnPropertyChanged();
			}
		}

		public ICommand GoToDateCommand
		{
			get => _goToDateCommand;
			set
			{
				_goToDateCommand = value;
				OnPropertyChanged();
			}
		}

		public ICalendarItem SelectedItem
		{
			get => _selectedItem;
			set
			{
				// ICalendarItem is an interface, so != compares references here and reassigning
				// the same object raises no event.
				if (_selectedItem != value)
				{
					_selectedItem = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Both the calendar and its command may be null; the call then does nothing.
		/// </summary>
		public static void GoToToday(Calendar calendar)
		{
			calendar?.GoToTodayCommand?.Execute(null);
		}

		public static void GoToDate(Calendar calendar, DateTime date)
		{
			// The DateTime is boxed and passed as the command parameter.
			calendar?.GoToDateCommand?.Execute(date);
		}

		public int EntityId{ get; set; }
		public string Title { get; set; }

		public int TodayTextColor
		{
			get => _todayTextColor;
			set
			{
				_todayTextColor = value;
				OnPropertyChanged();
			}
		}

		public int TodayBackgroundColor
		{
			get => _todayBackgroundColor;
			set
			{
				_todayBackgroundColor = value;
				OnPropertyChanged();
			}
		}

		public int TextColor
		{
			get => _textColor;
			set
			{
				_textColor = value;
				OnPropertyChanged();
			}
		}

		public int BackgroundColor
		{
			get => _backgroundColor;
			set
			{
				_backgroundColor = value;
				OnPropertyChanged();
			}
		}

		public StatusBarStyle StatusBarStyle{ get; set; }

		public CalendarType CalendarType { get; set; }

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public CalendarSelection Selection { get; set; }
		public bool UseForNavBar { get; set; }

		public RangeObservableCollection<ICalendarItem> Items
		{
			get => _items;
			set
			{
				_items = value;
				OnPropertyChanged();
			}
		}

		public ICalendarItem ScrollToItem
		{
			get => _scrollToItem;
			set
			{
				_scrollToItem = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Items are copied into a new collection. CalendarItems, WeeklyItems and the commands stay
		/// null or empty until assigned from outside.
		/// </summary>
		public Calendar(
			int id,
			string title,
			int textColor,
			int backgroundColor,
			StatusBarStyle statusBarStyle,
			List<ICalendarItem> items,
			CalendarType calendarType,
			CalendarSelection selection,
			bool useForNavBar,
			int todayTextColor,
			int todayBackgroundColor)
		{
			UseForNavBar = useForNavBar;
			Selection = selection;
			CalendarType = calendarType;
			Items = new RangeObservableCollection<ICalendarItem>(items);
			StatusBarStyle = statusBarStyle;
			EntityId = id;
			Title = title;
			TextColor = textColor;
			BackgroundColor = backgroundColor;
			TodayTextColor = todayTextColor;
			TodayBackgroundColor = todayBackgroundColor;
		}

		/// <summary>
		/// Loads sessions and schedule items with the Person entity type, plus assessments and
		/// their field persons for those person ids.
		/// </summary>
		public static CalendarItemsBySelection PersonCalendarItemsBySelection(IDataAccess dal, IList<int> ids)
		{
			IList<SCPersonSession> scPersonSessions =
				dal.GetSCPersonSessionsByEntityIds(ids, SCPersonSessionEntityType.Person);

			PersonScheduleItem[] personScheduleItems = dal.GetPersonScheduleItemsByEntityIds(ids,
					SCPersonSessionEntityType.Person);

			Assessment[] assessments = dal.GetAssessmentsByPersonIds(ids);
				
			IList<AssessmentFieldPerson> assessmentFieldPersons = dal.GetAssessmentFieldPersonsByPersonIds(ids);

			return new CalendarItemsBySelection(scPersonSessions, personScheduleItems, assessments, assessmentFieldPersons);
		}

		/// <summary>
		/// Group calendars contribute only sessions and schedule items; the assessment lists are
		/// left empty.
		/// </summary>
		public static CalendarItemsBySelection GroupCalendarItemsBySelection(IDataAccess dal, IList<int> ids)
		{
			IList<SCPersonSession> scPersonSessions =
				dal.GetSCPersonSessionsByEntityIds(ids, SCPersonSessionEntityType.GroupCalendar);

			PersonScheduleItem[] personScheduleItems = dal.GetPersonScheduleItemsByEntityIds(ids, SCPersonSessionEntityType.GroupCalendar);

			return new CalendarItemsBySelection(scPersonSessions, personScheduleItems, new List<Assessment>(), new List<AssessmentFieldPerson>());
		}

		/// <summary>
		/// Layouts with no fields are absent from the result, so callers must treat a missing key
		/// as no fields.
		/// </summary>
		public static Dictionary<int, List<LayoutField>> GetLayoutFieldDictionary(IDataAccess dal, IList<int> layoutIds)
		{
			return dal
				.GetLayoutFieldsByLayoutId(layoutIds)
				.GroupBy(x => x.LayoutId)
				.ToDictionary(x => x.Key, x => x.ToList());
		}

		/// <summary>
		/// Builds at most one evaluator per assessment layout id. A layout whose formula is empty
		/// or fails to parse is recorded in unusableLayoutIds, so it is tried only once.
		/// Assessments whose layout is not in layoutDictionary are skipped. Layouts without an
		/// entry here later get a null evaluator, since TryGetValue yields default.
		/// </summary>
		private static Dictionary<int, LayoutSummaryEvaluator> GetLayoutSummaryEvaluatorDictionary(
			IDataAccess dataAccess,
			IGADataAccess gaDataAccess,
			UserContext userContext,
			int siteId,
			IList<Assessment> assessmentItems,
			Dictionary<int, Layout> layoutDictionary,
			Dictionary<int, List<LayoutField>>  layoutFieldDictionary)
		{
			var layoutSummaryEvaluatorDictionary = new Dictionary<int, LayoutSummaryEvaluator>();
			List<int> unusableLayoutIds = new List<int>();

			foreach (Assessment assessment in assessmentItems)
			{
				if (!layoutSummaryEvaluatorDictionary.ContainsKey(assessment.AssessmentLayoutId) &&
				    !unusableLayoutIds.Contains(assessment.AssessmentLayoutId) &&
				    layoutDictionary.TryGetValue(assessment.AssessmentLayoutId, out Layout layout))
				{
					if (string.IsNullOrEmpty(layout.HtmlSummaryFormula))
					{
						unusableLayoutIds.Add(assessment.AssessmentLayoutId);
					}
					else
					{
						if (Expression.TryParse(layout.HtmlSummaryFormula, ExpressionExtraFunctions.Instance, out Expression expression, out string error))
						{
							// A layout with no loaded fields still gets an evaluator, with an
							// empty field list.
							if (!layoutFieldDictionary.TryGetValue(layout.LayoutId, out List<LayoutField> layoutFields))
							{
								layoutFields = new List<LayoutField>();
							}

							// The entity dictionary is loaded once per usable layout, so the cost
							// grows with distinct layouts rather than with assessments.
							var entityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(
								dataAccess,
								gaDataAccess,
								layoutFields,
								userContext,
								siteId,
								FP.UnknownId,
								MenuHelper.IsCricket(AppProductParams.GetProductParams(dataAccess, userContext.Region), Resolver.Resolve<IPlatformApp>()));

							layoutSummaryEvaluatorDictionary[assessment.AssessmentLayoutId] =
								new LayoutSummaryEvaluator(layoutFields, expression, entityDictionary);
						}
						else
						{
							unusableLayoutIds.Add(assessment.AssessmentLayoutId);
						}
					}
				}
			}

			return layoutSummaryEvaluatorDictionary;
		}

		/// <summary>
		/// Groups fields by TestId and keeps input order within each list; empty input gives an
		/// empty dictionary.
		/// </summary>
		public static Dictionary<int, IList<AssessmentField>> ToAssessmentFieldDictionary(
			IList<AssessmentField> assessmentFields)
		{
			var result = new Dictionary<int, IList<AssessmentField>>();

			foreach (var field in assessmentFields)
			{
				if (!result.TryGetValue(field.TestId, out IList<AssessmentField> fields))
				{
					fields = new List<AssessmentField>();
					result.Add(field.TestId, fields);
				}

				fields.Add(field);
			}

			return result;
		}

		/// <summary>
		/// Assessments whose layout is missing from layoutDictionary produce no item. Missing
		/// fields or field persons become empty lists, not nulls.
		/// </summary>
		private static IList<ICalendarItem> GetAssessmentCalendarItems(
			IList<Assessment> assessments,
			Dictionary<int, LayoutSummaryEvaluator>  layoutSummaryEvaluatorDictionary,
			Dictionary<int, Layout>  layoutDictionary,
			IList<AssessmentField>  allAssessmentFields,
			int siteId,
			IList<AssessmentFieldPerson>  assessmentFieldPersons,
			HashSet<int> existingReportLayoutIds,
			HashSet<int> canEditAssessmentIds)
		{
			List<ICalendarItem> assessmentCalendarItems = new List<ICalendarItem>();
			var assessmentFieldDictionary = ToAssessmentFieldDictionary(allAssessmentFields);

			// Field persons are keyed by their AssessmentId and looked up below with each
			// assessment's TestId.
			var assessmentFieldPersonDictionary = new Dictionary<int, IList<AssessmentFieldPerson>>();
			foreach (var assessmentFieldPerson in assessmentFieldPersons)
			{
				if (!assessmentFieldPersonDictionary.TryGetValue(assessmentFieldPerson.AssessmentId, out IList<AssessmentFieldPerson> assessmentFieldPersons2))
				{
					assessmentFieldPersons2 = new List<AssessmentFieldPerson>();
					assessmentFieldPersonDictionary.Add(assessmentFieldPerson.AssessmentId, assessmentFieldPersons2);
				}

				assessmentFieldPersons2.Add(assessmentFieldPerson);
			}

			foreach (Assessment assessment in assessments)
			{
				if (layoutDictionary.TryGetValue(assessment.AssessmentLayoutId, out Layout layout))
				{
					layoutSummaryEvaluatorDictionary.TryGetValue(assessment.AssessmentLayoutId, out LayoutSummaryEvaluator layoutSummaryEvaluator);

					if (!assessmentFieldDictionary.TryGetValue(assessment.TestId, out IList<AssessmentField> assessmentFields))
					{
						assessmentFields = new List<AssessmentField>();
					}

					if (!assessmentFieldPersonDictionary.TryGetValue(assessment.TestId, out IList<AssessmentFieldPerson> assessmentFieldPersons2))
					{
						assessmentFieldPersons2 = new List<AssessmentFieldPerson>();
					}

					// The icon path is built only when the layout has an icon image; otherwise an
					// empty string is passed.
					string iconFullPath = layout.IconImage != FP.UnknownId
						? StoredFileHelper.GetStoredFileFullPath(siteId,
							StoredFileHelper.GetStoredFileName(layout.IconImage))
						: string.Empty;

					// The two flags say whether the layout's summary report exists and whether
					// this assessment id is in the editable set.
					var assessmentCalendarItem = new AssessmentCalendarItem(
						assessment,
						layoutSummaryEvaluator,
						assessmentFields,
						layout,
						iconFullPath,
						assessmentFieldPersons2,
						existingReportLayoutIds.Contains(layout.AppSummaryReportId),
						canEditAssessmentIds.Contains(assessment.TestId));

					assessmentCalendarItems.Add(assessmentCalendarItem);
				}
			}
			return assessmentCalendarItems;
		}
		
		/// <summary>
		/// Output order is all sessions, then all schedule items, then assessments, in input order.
		/// No sorting or grouping happens here. The manager must already have loaded the same
		/// sessions and schedule items.
		/// </summary>
		public static IList<ICalendarItem> GetItems(
			IList<SCPersonSession> personSessions,
			IList<PersonScheduleItem> personScheduleItems,
			IList<Assessment> assessments,
			IList<AssessmentFieldPerson> persons,
			IAMSStrings amsStrings,
			Dictionary<int, Layout> layoutDictionary,
			Dictionary<int, List<LayoutField>> layoutFieldDictionary,
			IList<AssessmentField> allAssessmentFields,
			CalendarItemPropertiesManager manager,
			Dictionary<int, LayoutSummaryEvaluator> layoutSummaryEvaluatorDictionary,
			int siteId,
			HashSet<int> existingReportLayoutIds,
			HashSet<int> canDeletePersonSessionIds,
			HashSet<int> canEditAssessmentIds)
		{
			var result = new List<ICalendarItem>();
			
			foreach (SCPersonSession scPersonSession in personSessions)
			{
				CalendarItemProperties properties =
					manager.GetPropertiesForSCPersonSession(scPersonSession);

				// A session starts on DateSession, and its delete right is looked up by
				// PersonSessionId.
				var newItem =
					new SCPersonSessionCalendarItem(scPersonSession, properties, amsStrings, scPersonSession.DateSession, canDeletePersonSessionIds.Contains(scPersonSession.PersonSessionId));

				result.Add(newItem);
			}

			foreach (PersonScheduleItem personScheduleItem in personScheduleItems)
			{
				CalendarItemProperties properties =
					manager.GetPropertiesForScheduleItem(personScheduleItem);

				var newItem2 =
					new ScheduleItemCalendarItem(personScheduleItem, properties, amsStrings, personScheduleItem.DateStart);

				result.Add(newItem2);
			}

			IList<ICalendarItem> assessmentCalendarItems =
			GetAssessmentCalendarItems(
				assessments,
				layoutSummaryEvaluatorDictionary,
				layoutDictionary,
				allAssessmentFields,
				siteId,
				persons,
				existingReportLayoutIds,
				canEditAssessmentIds);
			
			result.AddRange(assessmentCalendarItems);

			return result;
		}

		/// <summary>
		/// Loads everything for a selection and passes it to the list-based overload. Group
		/// calendar and person results are concatenated without removing duplicates, so a record
		/// returned by both queries yields two items.
		/// </summary>
		public static IList<ICalendarItem> GetItems(
			IDataAccess dataAccess,
			IGADataAccess gaDataAccess,
			SiteParametersContext store,
			CalendarSelection selection,
			UserContext userContext,
			IAMSStrings amsStrings,
			int siteId)
		{
			CalendarItemsBySelection contextCalendarItemsBySelection = GroupCalendarItemsBySelection(dataAccess, selection.GroupCalendarIds);
			CalendarItemsBySelection localCalendarItemsBySelection = PersonCalendarItemsBySelection(dataAccess, selection.PersonIds);

			List<SCPersonSession> scPersonSessions = contextCalendarItemsBySelection.PersonSessions
				.Concat(localCalendarItemsBySelection.PersonSessions).ToList();

			List<PersonScheduleItem> personScheduleItems = contextCalendarItemsBySelection.PersonScheduleItems
				.Concat(localCalendarItemsBySelection.PersonScheduleItems).ToList();

			Assessment[] assessments = contextCalendarItemsBySelection.Assessments
				.Concat(localCalendarItemsBySelection.Assessments).ToArray();

			var assessmentFieldPersons = contextCalendarItemsBySelection.AssessmentFieldPersons
				.Concat(localCalendarItemsBySelection.AssessmentFieldPersons).ToList();

			CalendarItemsBySelection calendarItemsBySelection = new CalendarItemsBySelection(scPersonSessions, personScheduleItems, assessments, assessmentFieldPersons);
			
			CalendarItemPropertiesManager manager = new CalendarItemPropertiesManager(dataAccess, store);
			// Loading both sets here lets the per-item property lookups in the list overload find
			// them.
			manager.LoadScheduleItems(calendarItemsBySelection.PersonScheduleItems);
			manager.LoadSessions(calendarItemsBySelection.PersonSessions);

			// Distinct layout ids drive every later layout query: layouts, fields, role access and
			// permissions.
			var layoutIds = calendarItemsBySelection.Assessments
				.Select(x => x.AssessmentLayoutId).Distinct().ToList();

			Layout[] layouts = dataAccess.GetLayoutsByLayoutIds(layoutIds);

			// ToDictionary throws ArgumentException if two returned layouts share a LayoutId.
			Dictionary<int, Layout> layoutDictionary = layouts.ToDictionary(x => x.LayoutId);

			Dictionary<int, List<LayoutField>> layoutFieldDictionary = GetLayoutFieldDictionary(
				dataAccess,
				layoutIds);

			// Keeps only summary report ids that the data access actually returns, so the per-item
			// flag is false for missing reports.
			HashSet<int> existingReportLayoutIds = new HashSet<int>(dataAccess
				.GetReportLayouts(layouts.Select(x => x.AppSummaryReportId).ToList()).Select(x => x.ReportLayoutId)
				.ToList());

			var assessmentIds = calendarItemsBySelection.Assessments.Select(x => x.TestId).ToList();
			var allAssessmentFields = dataAccess.FindAssessmentFieldsByAssessmentIds(assessmentIds);

			Dictionary<int, LayoutSummaryEvaluator> layoutSummaryEvaluatorDictionary =
				GetLayoutSummaryEvaluatorDictionary(
					dataAccess, 
					gaDataAccess, 
					userContext, 
					siteId, 
					calendarItemsBySelection.Assessments, 
					layoutDictionary, 
					layoutFieldDictionary);
			
			// Delete rights are computed for all sessions at once, for the current user's role
			// member.
			HashSet<int> canDeletePersonSessionIds =
				SCPersonSessionDetailViewModel.GetCanDelete(dataAccess, userContext.ToRoleMember(), store, calendarItemsBySelection.PersonSessions);
			
			// Field persons are grouped by AssessmentId, which GetCanEditAssessmentIds matches
			// against TestId.
			Dictionary<int, List<AssessmentFieldPerson>> assessmentFieldPersonDictionary = calendarItemsBySelection.AssessmentFieldPersons.GroupBy(x => x.AssessmentId)
				.ToDictionary(x => x.Key, x => x.ToList());
			
			var personIds = calendarItemsBySelection.AssessmentFieldPersons.Select(x => x.PersonId).Distinct().ToArray();
			// Role members of every person attached to an assessment, grouped by PersonId for the
			// per-person access check.
			Dictionary<int, RoleMember[]> personRoleMembers =
				dataAccess.FindAllByPersonRoleRegion(null, personIds, -1, -1, -1, false, false, false, SiteHelper.GetStore(userContext.Region, userContext.Role))
					.GroupBy(x => x.PersonId)
					.ToDictionary(
						x => x.Key,
						x => x.ToArray());

			// Edit rights are checked against assessment layouts.
			var layoutType = LayoutType.Assessment;
			var accessType = LayoutDataAccess.GetAccessType(PageAction.Edit, layoutType);

			// Role access rows for the edit access type, grouped by layout.
			Dictionary<int, List<LayoutRole2RoleAccess>> layoutRole2RoleAccess = dataAccess
				.FindAllToRoleIdsByLayoutIdsFromRoleId(layoutIds, userContext.Role, accessType)
				.GroupBy(x => x.LayoutId).ToDictionary(x => x.Key, x => x.ToList());
			
			Dictionary<int, LayoutPermission> layoutIdToLayoutPermission =
				LayoutPermissionDB.GetLayoutPermissionsByLayoutIdsRoleId(dataAccess, layoutIds, userContext.Role, userContext.Region)
					.ToDictionary(x => x.LayoutId);

			HashSet<int> canEditAssessmentIds =
				GetCanEditAssessmentIds(
					userContext,
					assessments,
					assessmentFieldPersonDictionary,
					personRoleMembers,
					layoutDictionary,
					layoutRole2RoleAccess,
					layoutIdToLayoutPermission,
					RegionManager.GetCache(dataAccess.Orm));

			// Icon paths use store.SiteId, while the evaluators above were built with the siteId
			// argument.
			return GetItems(
				calendarItemsBySelection.PersonSessions,
				calendarItemsBySelection.PersonScheduleItems,
				calendarItemsBySelection.Assessments,
				calendarItemsBySelection.AssessmentFieldPersons,
				amsStrings,
				layoutDictionary,
				layoutFieldDictionary,
				allAssessmentFields,
				manager,
				layoutSummaryEvaluatorDictionary,
				store.SiteId,
				existingReportLayoutIds, 
				canDeletePersonSessionIds,
				canEditAssessmentIds);
		}

		/// <summary>
		/// An assessment is editable when at least one of its persons, who must have role members,
		/// gets its layout back from GetAccessibleLayouts for Edit. Only that single layout is
		/// offered each time. Assessments with no layout or no field persons are never added, and
		/// later matches add nothing new to the set.
		/// </summary>
		public static HashSet<int> GetCanEditAssessmentIds(UserContext userContext, Assessment[] assessments, Dictionary<int, List<AssessmentFieldPerson>> assessmentFieldPersons, Dictionary<int, RoleMember[]> personRoleMembers, Dictionary<int, Layout> layouts, Dictionary<int, List<LayoutRole2RoleAccess>> layoutRole2RoleAccess, Dictionary<int, LayoutPermission> layoutIdToLayoutPermission, RegionCache regionCache)
		{
			var result = new HashSet<int>();

			foreach (var assessment in assessments)
			{
				if (layouts.TryGetValue(assessment.AssessmentLayoutId, out var layout)
					&& assessmentFieldPersons.TryGetValue(assessment.TestId, out var assessmentPersons))
				{
					foreach (var assessmentPerson in assessmentPersons)
					{
						if (personRoleMembers.TryGetValue(assessmentPerson.PersonId, out var roleMembers))
						{
							var items = ProfileLayoutItemLoader.GetAccessibleLayouts(userContext, assessmentPerson.PersonId, LayoutType.Assessment, PageAction.Edit, roleMembers, regionCache, new[] { layout }, layoutRole2RoleAccess, layoutIdToLayoutPermission);
							if (items.Select(x => x.LayoutId).ToList().Contains(assessment.AssessmentLayoutId))
							{
								result.Add(assessment.TestId);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Groups items by a five-part tuple of type, start, end, name and a fifth value, compared
		/// structurally. Example: two sessions with equal times, name and program type on different
		/// person calendars become one GroupedCalendarItem. Assessments use TestDate for both start
		/// and end, plus the layout name and id. Items of other classes fall back to a Text key
		/// built from their own dates and Title.
		/// </summary>
		public static List<ICalendarItem> GroupItems(IList<ICalendarItem> items)
		{
			var sameEventItems = items
				.GroupBy(x =>
				{
					if (x is SCPersonSessionCalendarItem calendarItem)
					{
						var personSession = calendarItem.PersonSession;
						{
							return Tuple.Create(
								CalendarItemType.SCPersonSession,
								personSession.DateSession,
								personSession.DateSessionEnd,
								personSession.Name,
								personSession.ProgramType);
						}
					}
					else if (x is AssessmentCalendarItem assessmentCalendarItem)
					{
						var assessment = assessmentCalendarItem.Assessment;
						{
							return Tuple.Create(
								CalendarItemType.Assessment,
								assessment.TestDate,
								assessment.TestDate,
								assessmentCalendarItem.Layout.Name,
								assessmentCalendarItem.Layout.LayoutId);
						}
					}
					else if (x is ScheduleItemCalendarItem scheduleItemCalendarItem)
					{
						var type = scheduleItemCalendarItem.ScheduleItem;
						{
							return Tuple.Create(
								CalendarItemType.PersonScheduleItem,
								type.DateStart,
								type.DateEnd,
								type.Name,
								type.Type);
						}
					}
					else
					{
						return Tuple.Create(
							CalendarItemType.Text,
							x.StartDate,
							x.EndDate,
							x.Title,
							FP.UnknownId);
					}
				})
				.ToList()
				.Select(x =>
				{
					// A group with one member is returned as the item itself. Groups keep the
					// order in which their first member appeared.
					if (x.Count() != 1)
					{
						ICalendarItem item = new GroupedCalendarItem(x.ToList());
						return item;
					}
					else
					{
						return x.First();
					}
				}).ToList();

			return sameEventItems;
		}
	}
}
