/*
 * Builds native Android view-info objects, through NativeObjectFactory, from the Xamarin.Forms
 * scheduler views (day, week, work-week and month) and their visual data. The public entry points
 * walk the visual data one container at a time and build cells, appointments, date headers, the
 * time ruler and the time indicator. Each piece is then passed to NativeObjectFactory. For every
 * kind of item a view provider container is chosen in a fixed order: a DataTemplate on the view
 * wins, then a custom IViewProvider from a registered provider service, then the factory's default
 * container. Templated and custom containers are reused from a static pool keyed by type.
 */
namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
    using DevExpress.XamarinForms.Scheduler.Internal;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Color = DevExpress.XamarinAndroid.Scheduler.Visual.Data.Color;
    using Size = DevExpress.XamarinAndroid.Scheduler.Visual.Data.Size;
    using Thickness = DevExpress.XamarinAndroid.Scheduler.Visual.Data.Thickness;
    using Typeface = global::Android.Graphics.Typeface;
    using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
    using DevExpress.XamarinAndroid.Scheduler;
    using DevExpress.XamarinAndroid.Scheduler.Visual;
    using DevExpress.XamarinForms.Scheduler.Native;
    using Xamarin.Forms;
    using DevExpress.XamarinForms.Core.Internal;

    /// <summary>
    /// Static factory with no per-instance state. The only shared state is the recycle pool and the
    /// appointment margin below, so every caller on every view shares them.
    /// </summary>
    public static class ViewInfoFactory {
        /// <summary>
        /// Returns null for a null view. Otherwise it builds one day container per entry of
        /// CellContainers, then the time ruler and the time indicator. AllDayCellContainers and
        /// DateHeaders are read at the same index i, so they need at least as many entries as
        /// CellContainers.
        /// </summary>
        public static DayViewInfoBase CreateDayViewInfo<T>(global::Android.Content.Context context, T dayView, ref ViewLoaders viewLoaders) where T : DayViewBase {
            if(dayView == null)
                return null;
            // The loaders are set up for this view before they are handed to the containers below.
            // Because viewLoaders is a ref parameter, that setup is also seen by the caller.
            viewLoaders.InitForDayView(dayView);
            var visualData = dayView.VisualData as DayViewVisualData;
            var containersCount = visualData.CellContainers.Count;
            var containers = new List<DayContainerViewInfo>(containersCount);
            for(int i = 0; i < containersCount; i++) {
                var allDayContainer = visualData.AllDayCellContainers[i];
                // Both containers for the column are invalidated before their Cells and
                // Appointments are read in CreateDayContainerViewInfo.
                allDayContainer.Invalidate();
                var dayContainer = visualData.CellContainers[i];
                dayContainer.Invalidate();
                var header = visualData.DateHeaders[i];
                // The header's own IsToday flag is passed along, so the container learns from the
                // header whether it shows the current date.
                var container = CreateDayContainerViewInfo(context, allDayContainer, dayContainer, dayView, header, header.IsToday, viewLoaders);
                containers.Add(container);
            }
            var timeRuler = CreateTimeRulerViewInfo(context, visualData.TimeRuler, dayView, viewLoaders.TimeRulerCellViewLoader, viewLoaders.TimeRulerHeaderViewLoader);
            // The time indicator is built from the view's style alone, not from per-column data.
            var timeIndicator = CreateTimeIndicatorViewInfo(context, dayView);
            var cellMinHeight = dayView.CellMinHeight.ToNative(context);
            // The margin is added in Forms units before conversion. For example, an
            // AllDayAppointmentHeight of 30 becomes 32, and that sum goes through ToNative.
            var appointmentHeight = (dayView.AllDayAppointmentHeight + appointmentMargin).ToNative(context);
            var maxAppointmentRowCount = dayView.MaxAllDayAppointmentRowCount;
            // Exact type comparison: true for WeekView, WorkWeekView or any subclass, false only
            // when the runtime type is exactly DayView.
            var needUpdate = dayView.GetType() != typeof(DayView);
            return NativeObjectFactory.CreateDayViewInfo(timeRuler, containers, timeIndicator, needUpdate, cellMinHeight, appointmentHeight, maxAppointmentRowCount);
        }

        /// <summary>
        /// Month counterpart of CreateDayViewInfo. It returns null for a null view and otherwise
        /// builds one week container per entry in Weeks. Date headers form a single provider shared
        /// across all weeks rather than one per container.
        /// </summary>
        public static SchedulerViewInfoBase CreateMonthViewInfo(global::Android.Content.Context context, MonthView monthView, ref ViewLoaders viewLoaders) {
            if(monthView == null)
                return null;
            viewLoaders.InitForMonthView(monthView);
            var visualData = monthView.VisualData as MonthViewVisualData;
            var containersCount = visualData.Weeks.Count;
            var containers = new List<WeekContainerViewInfo>(containersCount);
            for(int i = 0; i < containersCount; i++) {
                // Each week is invalidated before CreateWeekContainerViewInfo reads its cells and
                // appointments.
                visualData.Weeks[i].Invalidate();
                containers.Add(CreateWeekContainerViewInfo(context, monthView, visualData.Weeks[i], viewLoaders));
            }
            var provider = CreateDateHeaderViewProviderContainer(context, visualData.DateHeaders, monthView, viewLoaders.DayHeaderViewLoader);
            // The day-number height comes from the actual cell style rather than from a per-cell
            // model. The cells themselves also carry their own DayNumberHeight.
            var dayNumberHeight = monthView.GetActualCellStyle().DayNumberHeight.ToNative(context);
            // Row height for month appointments uses the same margin as the all-day area. For
            // example, an AppointmentHeight of 20 gives 22 before conversion.
            var cellHeight = (monthView.AppointmentHeight + appointmentMargin).ToNative(context);
            return NativeObjectFactory.CreateMonthViewInfo(containers, provider, monthView.WeekCount, cellHeight, dayNumberHeight);
        }

        /// <summary>
        /// Assembles one date column: the optional all-day cells and appointments, the time-slot
        /// cells and appointments, and a one-item date header. The provider service can be null,
        /// and then every custom provider below is null too, which leaves only the template and
        /// default paths.
        /// </summary>
        public static DayContainerViewInfo CreateDayContainerViewInfo<T>(global::Android.Content.Context context, AllDayCellContainerViewModel allDayContainer, DayCellContainerViewModel dayContainer, T dayView, DayViewHeaderItemViewModel headerViewModel, bool isToday, ViewLoaders viewLoaders) where T: DayViewBase {
            CellContainerViewInfo allDayAreaCellContainerViewInfo;
            AppointmentContainerViewInfo allDayAreaAppointmentContainerViewInfo;
            DayViewProviderServiceBase<T> service = GetDayViewProviderService(dayView);
            // When the all-day area is hidden, both all-day parts are passed to the factory as
            // null instead of as empty containers.
            if(dayView.ShowAllDayArea) {
                allDayAreaCellContainerViewInfo = CreateAllDayCellContainerViewInfo(context, allDayContainer.Cells, dayView, viewLoaders.AllDayCellViewLoader, service?.CreateAllDayCellViewProvider(dayView));
                allDayAreaAppointmentContainerViewInfo = CreateAllDayAppointmentContainerViewInfo(context, allDayContainer.Appointments, dayView, viewLoaders.AllDayAppointmentViewLoader, service?.CreateAllDayAppointmentViewProvider(dayView));
            } else {
                allDayAreaCellContainerViewInfo = null;
                allDayAreaAppointmentContainerViewInfo = null;
            }
            var cellContainerViewInfo = CreateDayCellContainerViewInfo(context, dayContainer.Cells, dayView, viewLoaders.CellViewLoader, service?.CreateCellViewProvider(dayView));
            var appointmentContainerViewInfo = CreateDayAppointmentContainerViewInfo(context, dayContainer.Appointments, dayView, viewLoaders.AppointmentViewLoader, service?.CreateAppointmentViewProvider(dayView));
            // The single header is wrapped in a one-element list so the shared header container
            // builder can be reused.
            var dayViewProvider = CreateDateHeaderViewProviderContainer(context, new List<DayViewHeaderItemViewModel> { headerViewModel }, dayView, viewLoaders.DayHeaderViewLoader, service?.CreateDateHeaderViewProvider(dayView));
            // LogicalIndex comes from the time-slot container, not the all-day container.
            return NativeObjectFactory.CreateDayContainerViewInfo(dayContainer.LogicalIndex, allDayAreaCellContainerViewInfo, allDayAreaAppointmentContainerViewInfo, cellContainerViewInfo, appointmentContainerViewInfo, dayViewProvider, isToday);
        }

        /// <summary>
        /// Builds one week row of the month view, with its day cells and appointments. The month
        /// provider service is looked up on each call, and a missing or mismatched service yields
        /// null custom providers.
        /// </summary>
        public static WeekContainerViewInfo CreateWeekContainerViewInfo(global::Android.Content.Context context, MonthView monthView, MonthCellContainerViewModel container, ViewLoaders viewLoaders) {
            var service = ViewProviderService.Services.Get(typeof(MonthViewProviderService)) as MonthViewProviderService;
            var cellContainerViewInfo = CreateWeekCellContainerViewInfo(context, container.Cells, monthView, viewLoaders.CellViewLoader, service?.CreateCellViewProvider(monthView));
            var appointmentContainerViewInfo = CreateWeekAppointmentContainerViewInfo(context, monthView, container, viewLoaders.AppointmentViewLoader, service?.CreateAppointmentViewProvider(monthView));
            return NativeObjectFactory.CreateWeekContainerViewInfo(container.LogicalIndex, cellContainerViewInfo, appointmentContainerViewInfo);
        }

        /// <summary>
        /// Pool of recyclable objects, keyed by their exact runtime type, each with a FIFO queue.
        /// It is static, so all views share it for the life of the process.
        /// </summary>
        static Dictionary<Type, Queue<object>> recycledInstanceCache = new Dictionary<Type, Queue<object>>();
        /// <summary>
        /// Extra height, in Forms units, added to each appointment row height before native
        /// conversion.
        /// </summary>
        static int appointmentMargin = 2;

        /// <summary>
        /// Returns an object to the pool. The IsRecycled flag stops the same instance from being
        /// queued twice. The key is GetType(), so a subclass instance goes into its own queue, not
        /// into its base type's queue.
        /// </summary>
        internal static void RecycleInstance(IRecyclable recyclable) {

            if(recyclable.IsRecycled)
                return;
            Queue<object> instances = recycledInstanceCache.GetOrAdd(recyclable.GetType(), () => new Queue<object>());

            instances.Enqueue(recyclable);
            recyclable.IsRecycled = true;
        }
        /// <summary>
        /// Takes the oldest pooled instance stored under exactly typeof(T). It returns default(T),
        /// which is null for reference types, when there is no queue or the queue is empty, so
        /// callers fall back to new with ??.
        /// </summary>
        internal static T GetRecycledInstance<T>() {
            Queue<object> instances = recycledInstanceCache.Get(typeof(T));
            if(instances != null && instances.Count != 0)
                return (T)instances.Dequeue();
            return default(T);
        }

        /// <summary>
        /// Maps the runtime view type to its registered provider service. The result is null for
        /// any other view type, and also when the registered object is not a
        /// DayViewProviderServiceBase for this exact T.
        /// </summary>
        static DayViewProviderServiceBase<T> GetDayViewProviderService<T>(T dayViewBase) where T: DayViewBase {
            if(dayViewBase is DayView)
                return ViewProviderService.Services.Get(typeof(DayViewProviderService)) as DayViewProviderServiceBase<T>;
            else if(dayViewBase is WeekView)
                return ViewProviderService.Services.Get(typeof(WeekViewProviderService)) as DayViewProviderServiceBase<T>;
            else if(dayViewBase is WorkWeekView)
                return ViewProviderService.Services.Get(typeof(WorkWeekViewProviderService)) as DayViewProviderServiceBase<T>;
            return null;
        }
        /// <summary>
        /// Returns null when date headers are hidden. The template path passes the raw view models.
        /// Both other paths first build a DateHeaderViewInfo per model. Only the template and
        /// custom paths use the single-item container variants.
        /// </summary>
        static IViewProviderContainer CreateDateHeaderViewProviderContainer(global::Android.Content.Context context, IList<DayViewHeaderItemViewModel> items, DayViewBase dayView, IViewLoader dayHeaderViewLoader, IViewProvider customViewProvider) {
            if(!dayView.ShouldShowDateHeaders)
                return null;
            if(dayView.HeaderItemTemplate != null)
                return CreateSingleItemTemplatedViewProviderContainer(context, dayView, (IList)items, dayView.HeaderItemTemplate, dayHeaderViewLoader);
            if(customViewProvider != null)
                return CreateSingleItemCustomViewProviderContainer((IList)items, items.Select(vm => CreateDateHeaderViewInfo(context, vm, dayView)).ToList(), dayHeaderViewLoader, customViewProvider);
            return NativeObjectFactory.CreateDateHeaderViewProviderContainer(new List<ItemViewInfo>(items.Select(vm => CreateDateHeaderViewInfo(context, vm, dayView))), dayHeaderViewLoader);
        }
        /// <summary>
        /// Month header builder. It differs from the day version in three ways: it checks
        /// ShowDayHeaders, it uses the multi-item container variants, and it looks up the custom
        /// provider itself instead of taking it as a parameter.
        /// </summary>
        static IViewProviderContainer CreateDateHeaderViewProviderContainer(global::Android.Content.Context context, IList<MonthViewHeaderItemViewModel> items, MonthView monthView, IViewLoader dayHeaderViewLoader) {
            if(!monthView.ShowDayHeaders)
                return null;
            if(monthView.HeaderItemTemplate != null)
                return CreateTemplatedViewProviderContainer(context, monthView, (IList)items, monthView.HeaderItemTemplate, dayHeaderViewLoader);

            var service = ViewProviderService.Services.Get(typeof(MonthViewProviderService)) as MonthViewProviderService;
            var customViewProvider = service?.CreateDateHeaderViewProvider(monthView);
            if(customViewProvider != null) {
                return CreateCustomViewProviderContainer((IList)items, items.Select(vm => CreateDateHeaderViewInfo(context, vm, monthView)).ToList(), dayHeaderViewLoader, customViewProvider);
            }
            return NativeObjectFactory.CreateMonthHeaderViewProviderContainer(new List<ItemViewInfo>(items.Select(vm => CreateDateHeaderViewInfo(context, vm, monthView))), dayHeaderViewLoader);
        }
        /// <summary>
        /// Chooses the month-cell container: template first, then custom provider, then the
        /// default. Month cell view infos are built per cell with no sharing, unlike day cells.
        /// </summary>
        static CellContainerViewInfo CreateWeekCellContainerViewInfo(global::Android.Content.Context context, IList<MonthViewCellViewModel> cells, MonthView monthView, IViewLoader cellViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer container;
            if(monthView.CellTemplate != null)
                container = CreateTemplatedViewProviderContainer(context, monthView, (IList)cells, monthView.CellTemplate, cellViewLoader);
            else if(customViewProvider != null)
                container = CreateCustomViewProviderContainer((IList)cells, cells.Select(vm => CreateMonthCellViewInfo(context, vm, monthView)).ToList(), cellViewLoader, customViewProvider);
            else
                container = NativeObjectFactory.CreateMonthDayCellViewProviderContainer(new List<ItemViewInfo>(cells.Select(vm => CreateMonthCellViewInfo(context, vm, monthView))), cellViewLoader);
            return NativeObjectFactory.CreateCellContainerViewInfo(container);
        }
        /// <summary>
        /// Builds position infos for every appointment in the week row. Item view infos are built
        /// only when no template is set, because the template path renders from the view models
        /// instead.
        /// </summary>
        static AppointmentContainerViewInfo CreateWeekAppointmentContainerViewInfo(global::Android.Content.Context context, MonthView monthView, MonthCellContainerViewModel container, IViewLoader appointmentViewLoader, IViewProvider customViewProvider) {
            var appointments = container.Appointments;
            var positionViewInfos = new List<AppointmentPositionViewInfo>(appointments.Count);
            var itemViewInfos = new List<ItemViewInfo>(appointments.Count);
            foreach(var vm in appointments) {
                positionViewInfos.Add(CreateAppointmentPositionViewInfo(vm));
                if(monthView.AppointmentTemplate == null)
                    itemViewInfos.Add(CreateAppointmentViewInfo(context, vm, monthView));
            }
            IViewProviderContainer viewProviderContrainer;
            // The template path gets a fresh List copy of the appointments rather than a cast of
            // the original collection.
            if(monthView.AppointmentTemplate != null)
                viewProviderContrainer = CreateTemplatedViewProviderContainer(context, monthView, new List<AppointmentViewModel>(appointments), monthView.AppointmentTemplate, appointmentViewLoader);
            else if(customViewProvider != null)
                viewProviderContrainer = CreateCustomViewProviderContainer((IList)appointments, itemViewInfos, appointmentViewLoader, customViewProvider);
            else
                viewProviderContrainer = NativeObjectFactory.CreateDayAppointmentViewProviderContainer(itemViewInfos, appointmentViewLoader);

            // The column count is the number of cells in this week row, which positions use for
            // their Column and ColumnSpan.
            return NativeObjectFactory.CreateAppointmentContainerViewInfo(container.Cells.Count, positionViewInfos, viewProviderContrainer);
        }
        /// <summary>
        /// Converts a month cell's draw options to native values. It uses both background colors
        /// and the date text, which is styled with the cell's text options and resolved against the
        /// given element.
        /// </summary>
        static MonthCellViewInfo CreateMonthCellViewInfo(global::Android.Content.Context context, MonthViewCellViewModel vm, Element element) {
            var drawOptions = vm.DrawOptions;
            var options = drawOptions.BorderThickness.ToNative(context);
            var backgroundColor = drawOptions.BackgroundColor.ToNative();
            var alternateBackgroundColor = drawOptions.AlternateBackgroundColor.ToNative();
            var leftBorderColor = drawOptions.LeftBorderColor.ToNative();
            var bottomBorderColor = drawOptions.BottomBorderColor.ToNative();
            var dayNumberHeight = vm.DayNumberHeight.ToNative(context);
            var dayString = vm.DateString;
            var textViewInfo = CreateTextElementViewInfo(context, dayString, vm.TextDrawOptions, element);
            return NativeObjectFactory.CreateMonthCellViewInfo(options, backgroundColor, alternateBackgroundColor, leftBorderColor, bottomBorderColor, dayNumberHeight, textViewInfo);
        }
        /// <summary>
        /// Time ruler cells follow the same order: template, then custom provider, then default.
        /// The container width is TimeRulerWidth converted once and shared by all cells.
        /// </summary>
        static TimeRulerCellContainerViewInfo CreateTimeRulerCellContainerViewInfo(global::Android.Content.Context context, IList<TimeRulerCellViewModel> items, DayViewBase dayView, IViewLoader timeRulerViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer container;
            if(dayView.TimeRulerCellTemplate != null)
                container = CreateTemplatedViewProviderContainer(context, dayView, (IList)items, dayView.TimeRulerCellTemplate, timeRulerViewLoader);
            else if(customViewProvider != null)
                container = CreateCustomViewProviderContainer((IList)items, items.Select(vm => CreateTimeRulerCellViewInfo(context, vm, dayView)).ToList(), timeRulerViewLoader, customViewProvider);
            else
                container = NativeObjectFactory.CreateTimeRulerCellViewProviderContainer(items.Select(vm => CreateTimeRulerCellViewInfo(context, vm, dayView)).ToList<ItemViewInfo>(), timeRulerViewLoader);
            var width = dayView.TimeRulerWidth.ToNative(context);
            return NativeObjectFactory.CreateTimeRulerCellContainerViewInfo(width, container);
        }
        /// <summary>
        /// The header is a single item, so it is wrapped in one-element lists for whichever
        /// container path is taken. The width matches the cell container's.
        /// </summary>
        static TimeRulerHeaderContainerViewInfo CreateTimeRulerHeaderContainerViewInfo(global::Android.Content.Context context, TimeRulerHeaderViewModel header, DayViewBase dayView, IViewLoader timeRulerHeaderViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer container;
            if(dayView.TimeRulerHeaderTemplate != null)
                container = CreateTemplatedViewProviderContainer(context, dayView, new List<TimeRulerHeaderViewModel> { header }, dayView.TimeRulerHeaderTemplate, timeRulerHeaderViewLoader);
            else if(customViewProvider != null) {
                container = CreateCustomViewProviderContainer(new List<TimeRulerHeaderViewModel> { header }, new List<ItemViewInfo> { CreateTimeRulerHeaderViewInfo(context, header, dayView) }, timeRulerHeaderViewLoader, customViewProvider);
            } else {
                container = NativeObjectFactory.CreateTimeRulerHeaderViewProviderContainer(new List<ItemViewInfo>() { CreateTimeRulerHeaderViewInfo(context, header, dayView) }, timeRulerHeaderViewLoader);
            }
            var width = dayView.TimeRulerWidth.ToNative(context);
            return NativeObjectFactory.CreateTimeRulerHeaderContainerViewInfo(width, container);
        }
        /// <summary>
        /// On the non-template path, cells whose DrawOptions are equal as dictionary keys share one
        /// CellViewInfo instance. The list still holds one entry per cell, in the same order.
        /// </summary>
        static CellContainerViewInfo CreateDayCellContainerViewInfo(global::Android.Content.Context context, IList<DayViewCellViewModel> cells, DayViewBase dayView, IViewLoader cellViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer container;
            if(dayView.CellTemplate != null)
                container = CreateTemplatedViewProviderContainer(context, dayView, (IList)cells, dayView.CellTemplate, cellViewLoader);
            else {
                var viewInfos = new List<ItemViewInfo>();
                var currentCellsViewInfoMap = new Dictionary<CellDrawOptions, CellViewInfo>();
                for(int i = 0; i < cells.Count; i++) {
                    var cellModel = cells[i];
                    // Example: 48 cells using two distinct draw options produce 48 list entries
                    // but only 2 CellViewInfo objects. The captured cellModel is declared inside
                    // the loop, so each lambda reads its own cell.
                    CellViewInfo cellViewInfo = currentCellsViewInfoMap.GetOrAdd(cellModel.DrawOptions, () => CreateDayCellViewInfo(context, cellModel.DrawOptions));
                    viewInfos.Add(cellViewInfo);
                }
                // The map only lives for this call, so later calls never share cell infos with
                // this one.
                currentCellsViewInfoMap.Clear();
                if(customViewProvider != null)
                    container = CreateCustomViewProviderContainer((IList)cells, viewInfos, cellViewLoader, customViewProvider);
                else
                    container = NativeObjectFactory.CreateDayCellViewProviderContainer(viewInfos, cellViewLoader);
            }
            return NativeObjectFactory.CreateCellContainerViewInfo(container);
        }
        /// <summary>
        /// Unlike the week builder, position infos are built for every appointment regardless of
        /// the template path.
        /// </summary>
        static AppointmentContainerViewInfo CreateDayAppointmentContainerViewInfo(global::Android.Content.Context context, IList<AppointmentViewModel> appointments, DayViewBase dayView, IViewLoader appointmentViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer container;
            if(dayView.AppointmentTemplate != null)
                container = CreateTemplatedViewProviderContainer(context, dayView, (IList)appointments, dayView.AppointmentTemplate, appointmentViewLoader);
            else if(customViewProvider != null)
                container = CreateCustomViewProviderContainer((IList)appointments, appointments.Select(vm => CreateAppointmentViewInfo(context, vm, dayView)).ToList(), appointmentViewLoader, customViewProvider);
            else
                container = NativeObjectFactory.CreateDayAppointmentViewProviderContainer(appointments.Select(vm => CreateAppointmentViewInfo(context, vm, dayView)).ToList<ItemViewInfo>(), appointmentViewLoader);

            var positionViewInfos = new List<AppointmentPositionViewInfo>(appointments.Count);
            foreach(var vm in appointments) {
                positionViewInfos.Add(CreateAppointmentPositionViewInfo(vm));
            }
            var visualData = dayView.VisualData as DayViewVisualData;
            // Columns per date come from the visual data's CellsCount, not from the number of date
            // containers.
            var columnsPerDate = visualData.CellsCount;

            return NativeObjectFactory.CreateAppointmentContainerViewInfo(columnsPerDate, positionViewInfos, container);
        }
        /// <summary>
        /// Non-template paths build one CellViewInfo from cells[0] only, so the list must hold at
        /// least one cell. That single info is used with the single-item containers.
        /// </summary>
        static CellContainerViewInfo CreateAllDayCellContainerViewInfo(global::Android.Content.Context context, IList<AllDayAreaCellViewModel> cells, DayViewBase dayView, IViewLoader allDayCellViewLoader, IViewProvider customViewProvider) {
            IViewProviderContainer provider;
            if(dayView.AllDayCellTemplate != null)
                provider = CreateSingleItemTemplatedViewProviderContainer(context, dayView, (IList)cells, dayView.AllDayCellTemplate, allDayCellViewLoader);
            else if(customViewProvider != null)
                provider = CreateSingleItemCustomViewProviderContainer((IList)cells, new List<ItemViewInfo> { CreateAllDayCellViewInfo(context, cells[0]) }, allDayCellViewLoader, customViewProvider);
            else
                provider = NativeObjectFactory.CreateAllDayCellViewProviderContainer(new List<ItemViewInfo> { CreateAllDayCellViewInfo(context, cells[0]) }, allDayCellViewLoader);
            var visualData = dayView.VisualData as DayViewVisualData;
            // For the all-day area, the column count is the number of date containers. For
            // example, a view with 7 date columns gives 7.
            var columnsPerDate = visualData.CellContainers.Count;            
            return NativeObjectFactory.CreateAllDayCellContainerViewInfo(columnsPerDate, provider);
        }
        /// <summary>
        /// Position infos are built for every all-day appointment. Item view infos are built only
        /// without a template, and the list is given zero capacity when a template is set.
        /// </summary>
        static AppointmentContainerViewInfo CreateAllDayAppointmentContainerViewInfo(global::Android.Content.Context context, IList<AppointmentViewModel> appointments, DayViewBase dayView, IViewLoader allDayAppointmentViewLoader, IViewProvider customViewProvider) {
            var template = dayView.AllDayAppointmentTemplate;            
            var positionViewInfos = new List<AppointmentPositionViewInfo>(appointments.Count);
            // Capacity matches the number of item infos that will be added: all of them without a
            // template, none with one.
            var itemViewInfos = new List<ItemViewInfo>(template == null ? appointments.Count : 0);
            foreach(var vm in appointments) {
                positionViewInfos.Add(CreateAppointmentPositionViewInfo(vm));
                if(template == null) 
                    itemViewInfos.Add(CreateAppointmentViewInfo(context, vm, dayView));
            }
            var visualData = dayView.VisualData as DayViewVisualData;

            IViewProviderContainer container;
            if(template != null)
                container = CreateTemplatedViewProviderContainer(context, dayView, (IList)appointments, template, allDayAppointmentViewLoader);
            else if(customViewProvider != null)
                container = CreateCustomViewProviderContainer((IList)appointments, itemViewInfos, allDayAppointmentViewLoader, customViewProvider);
            else
                container = NativeObjectFactory.CreateAllDayAppointmentViewProviderContainer(itemViewInfos, allDayAppointmentViewLoader);

            // All-day appointment positions use the number of date containers as their column
            // count, the same as the all-day cells.
            var columnsPerDate = visualData.CellContainers.Count;
            return NativeObjectFactory.CreateAppointmentContainerViewInfo(columnsPerDate, positionViewInfos, container);
        }
        /// <summary>
        /// Day-view header: both week-day text and day-number text are built, each with its own
        /// text draw options. TextSpacing is cast to double before conversion.
        /// </summary>
        static DateHeaderViewInfo CreateDateHeaderViewInfo(global::Android.Content.Context context, DayViewHeaderItemViewModel vm, Element element) {
            var drawOptions = vm.DrawOptions;
            var backgoundColor = drawOptions.BackgroundColor.ToNative();
            var alternateBackgroundColor = drawOptions.AlternateBackgroundColor.ToNative();
            var borderColor = drawOptions.BorderColor.ToNative();
            var borderThickness = drawOptions.BorderThickness.ToNative(context);
            var contentPadding = drawOptions.ContentPadding.ToNative(context);
            var textSpacing = ((double)drawOptions.TextSpacing).ToNative(context);
            var weekDayTextViewInfo = CreateTextElementViewInfo(context, vm.WeekDayText, vm.WeekDayTextDrawOptions, element);
            var dayNumberTextViewInfo = CreateTextElementViewInfo(context, vm.DayNumberText, vm.DayNumberTextDrawOptions, element);
            return NativeObjectFactory.CreateDateHeaderViewInfo(backgoundColor, alternateBackgroundColor, borderColor, borderThickness, contentPadding, textSpacing, weekDayTextViewInfo, dayNumberTextViewInfo);
        }
        /// <summary>
        /// Month header: it has only week-day text, so null is passed for the day-number part.
        /// </summary>
        static DateHeaderViewInfo CreateDateHeaderViewInfo(global::Android.Content.Context context, MonthViewHeaderItemViewModel vm, Element element) {
            var drawOptions = vm.DrawOptions;
            var backgoundColor = drawOptions.BackgroundColor.ToNative();
            var alternateBackgroundColor = drawOptions.AlternateBackgroundColor.ToNative();
            var borderColor = drawOptions.BorderColor.ToNative();
            var borderThickness = drawOptions.BorderThickness.ToNative(context);
            var contentPadding = drawOptions.ContentPadding.ToNative(context);
            var textSpacing = ((double)drawOptions.TextSpacing).ToNative(context);
            var weekDayTextViewInfo = CreateTextElementViewInfo(context, vm.WeekDayText, vm.WeekDayTextDrawOptions, element);
            return NativeObjectFactory.CreateDateHeaderViewInfo(backgoundColor, alternateBackgroundColor, borderColor, borderThickness, contentPadding, textSpacing, weekDayTextViewInfo, null);
        }
        /// <summary>
        /// The time ruler header carries a main text and an additional text, each styled
        /// separately. It has no alternate background color.
        /// </summary>
        static TimeRulerHeaderViewInfo CreateTimeRulerHeaderViewInfo(global::Android.Content.Context context, TimeRulerHeaderViewModel vm, Element element) {
            var drawOptions = vm.DrawOptions;
            var backgoundColor = drawOptions.BackgroundColor.ToNative();
            var borderColor = drawOptions.BorderColor.ToNative();
            var borderThickness = drawOptions.BorderThickness.ToNative(context);
            var contentPadding = drawOptions.ContentPadding.ToNative(context);
            var textSpacing = ((double)drawOptions.TextSpacing).ToNative(context);
            var textViewInfo = CreateTextElementViewInfo(context, vm.Text, vm.TextDrawOptions, element);
            var additionalTextViewInfo = CreateTextElementViewInfo(context, vm.AdditionalText, vm.AdditionalTextDrawOptions, element);
            return NativeObjectFactory.CreateTimeRulerHeaderViewInfo(backgoundColor, borderColor, borderThickness, contentPadding, textSpacing, textViewInfo, additionalTextViewInfo);
        }
        /// <summary>
        /// Turns an appointment model into native drawing data: colors, border, padding, status
        /// strip and which icons to show. The status color comes from the model's Status.
        /// </summary>
        static AppointmentViewInfo CreateAppointmentViewInfo(global::Android.Content.Context context, AppointmentViewModel vm, ViewBase view) {
            var drawOptions = vm.DrawOptions;
            var backgoundColor = drawOptions.BackgroundColor.ToNative();
            var borderColor = drawOptions.BorderColor.ToNative();
            var borderThickness = drawOptions.BorderThickness.ToNative(context);
            var contentPadding = drawOptions.ContentPadding.ToNative(context);
            var statusWidth = drawOptions.StatusWidth.ToNative(context);
            var statusColor = vm.Status.Color.ToNative();
            var iconTintColor = vm.IconTintColor.ToNative();
            var showRecurrenceImage = vm.ShowRecurrenceImage;
            var showChangedRecurrenceImage = vm.ShowChangedRecurrenceImage;
            var showReminderImage = vm.ShowReminderImage;
            // A null Text falls back to the appointment's Subject. An empty Text is kept as is.
            var textViewInfo = CreateTextElementViewInfo(context, vm.Text == null ? vm.Appointment.Subject : vm.Text, vm.TextDrawOptions, view);
            return NativeObjectFactory.CreateAppointmentViewInfo(backgoundColor, borderColor, iconTintColor, borderThickness, contentPadding, statusWidth, statusColor, showRecurrenceImage, showChangedRecurrenceImage, showReminderImage, textViewInfo);
        }
        /// <summary>
        /// Grid placement only: the Id, Row, Column, spans and ColumnsCount are passed straight
        /// through with no conversion.
        /// </summary>
        static AppointmentPositionViewInfo CreateAppointmentPositionViewInfo(AppointmentViewModel vm) {
            return NativeObjectFactory.CreateAppointmentPositionViewInfo(vm.Id, vm.Row, vm.Column, vm.RowSpan, vm.ColumnSpan, vm.ColumnsCount);
        }
        /// <summary>
        /// Builds a day cell from draw options alone, with no model, which lets equal options share
        /// one result.
        /// </summary>
        static CellViewInfo CreateDayCellViewInfo(global::Android.Content.Context context, CellDrawOptions drawOptions) {
            var options = drawOptions.BorderThickness.ToNative(context);
            var backgroundColor = drawOptions.BackgroundColor.ToNative();
            var leftBorderColor = drawOptions.LeftBorderColor.ToNative();
            var bottomBorderColor = drawOptions.BottomBorderColor.ToNative();
            return NativeObjectFactory.CreateDayCellViewInfo(options, backgroundColor, leftBorderColor, bottomBorderColor);
        }
        /// <summary>
        /// Like a day cell, with an added minimum cell width.
        /// </summary>
        static CellViewInfo CreateAllDayCellViewInfo(global::Android.Content.Context context, AllDayAreaCellViewModel vm) {
            var drawOptions = vm.DrawOptions;
            var options = drawOptions.BorderThickness.ToNative(context);
            var backgroundColor = drawOptions.BackgroundColor.ToNative();
            var leftBorderColor = drawOptions.LeftBorderColor.ToNative();
            var bottomBorderColor = drawOptions.BottomBorderColor.ToNative();
            // The minimum width of 10 is in Forms units and goes through the same ToNative
            // conversion as other sizes.
            const double minCellWidth = 10;
            return NativeObjectFactory.CreateAllDayCellViewInfo(options, backgroundColor, leftBorderColor,
                bottomBorderColor, ((double)minCellWidth).ToNative(context));
        }
        /// <summary>
        /// Builds a Forms Font from the family, size and attributes and resolves it to an Android
        /// Typeface against the element. The font size is converted separately for the native text
        /// size.
        /// </summary>
        static TextElementViewInfo CreateTextElementViewInfo(global::Android.Content.Context context, string text, TextDrawOptions drawOptions, Element element) {
            var font = Xamarin.Forms.Font.OfSize(drawOptions.FontFamily, drawOptions.FontSize).WithAttributes(drawOptions.FontAttributes);
            var typeFace = font.ConvertToTypeface(element);
            var color = drawOptions.Color.ToNative();
            var size = drawOptions.FontSize.ToNative(context);
            return NativeObjectFactory.CreateTextElementViewInfo(text, typeFace, color, size);
        }
        /// <summary>
        /// Reads the actual time-indicator style of the view. The marker's width and height are
        /// converted separately from the line height.
        /// </summary>
        static TimeIndicatorViewInfo CreateTimeIndicatorViewInfo(global::Android.Content.Context context, DayViewBase dayView) {
            var style = dayView.GetActualTimeIndicatorStyle();
            var backgroundColor = style.BackgroundColor.ToNative();
            var lineHeight = style.LineHeight.ToNative(context);
            var markerWidth = style.MarkerSize.Width.ToNative(context);
            var markerHeigth = style.MarkerSize.Height.ToNative(context);
            return NativeObjectFactory.CreateTimeIndicatorViewInfo(backgroundColor, markerWidth, markerHeigth, lineHeight);
        }
        /// <summary>
        /// Returns null when the visual data has no time ruler. Items are copied into a list
        /// because the cell builder takes an IList.
        /// </summary>
        static TimeRulerViewInfo CreateTimeRulerViewInfo<T>(global::Android.Content.Context context, TimeRulerViewModel timeRuler, T dayView, IViewLoader timeRulerViewLoader, IViewLoader timeRulerHeaderViewLoader) where T : DayViewBase {
            if(timeRuler == null)
                return null;
            var service = GetDayViewProviderService(dayView);
            var headerViewInfo = CreateTimeRulerHeaderContainerViewInfo(context, timeRuler.Header, dayView, timeRulerHeaderViewLoader, service?.CreateTimeRulerHeaderViewProvider(dayView));
            var cellContainerViewInfo = CreateTimeRulerCellContainerViewInfo(context, timeRuler.Items.ToList(), dayView, timeRulerViewLoader, service?.CreateTimeRulerCellViewProvider(dayView));
            return NativeObjectFactory.CreateTimeRulerViewInfo(headerViewInfo, cellContainerViewInfo);
        }
        /// <summary>
        /// Time ruler cell: background, padding, a delimiter line with its own size and color, and
        /// the time text.
        /// </summary>
        static TimeRulerCellViewInfo CreateTimeRulerCellViewInfo(global::Android.Content.Context context, TimeRulerCellViewModel vm, Element element) {
            var drawOptions = vm.DrawOptions;
            var backgroundColor = drawOptions.BackgroundColor.ToNative();
            var contentPadding = drawOptions.ContentPadding.ToNative(context);
            var delimiterWidth = drawOptions.DelimiterWidth.ToNative(context);
            var delimiterHeight = drawOptions.DelimiterHeight.ToNative(context);
            var delimiterColor = drawOptions.DelimiterColor.ToNative();
            var textViewInfo = CreateTextElementViewInfo(context, vm.TimeText, vm.TextDrawOptions, element);
            return NativeObjectFactory.CreateTimeRulerCellViewInfo(backgroundColor, contentPadding, delimiterWidth, delimiterHeight, delimiterColor, textViewInfo);
        }

        /// <summary>
        /// A TemplatedViewProvider and its container are each taken from the pool or created new.
        /// Every property is then reassigned, so values from an earlier use are replaced. The view
        /// models themselves become the container's ViewInfos.
        /// </summary>
        static TemplatedViewProviderContainer CreateTemplatedViewProviderContainer(global::Android.Content.Context context, ViewBase parentView, IList viewModels, DataTemplate template, IViewLoader viewLoader) {

            var viewProvider = GetRecycledInstance<TemplatedViewProvider>() ?? new TemplatedViewProvider();
            viewProvider.Context = context;
            viewProvider.ParentView = parentView;
            viewProvider.Template = template;

            var viewProviderContainer = GetRecycledInstance<TemplatedViewProviderContainer>() ?? new TemplatedViewProviderContainer();
            viewProviderContainer.ViewInfos = viewModels;
            viewProviderContainer.ViewProvider = viewProvider;
            viewProviderContainer.ViewLoader = viewLoader;
            return viewProviderContainer;
        }
        /// <summary>
        /// Same as the templated builder but pooled under the single-item container type. It is
        /// used for all-day cells and day-view headers.
        /// </summary>
        static SingleItemTemplatedViewProviderContainer CreateSingleItemTemplatedViewProviderContainer(global::Android.Content.Context context, ViewBase parentView, IList viewModels, DataTemplate template, IViewLoader viewLoader) {

            var viewProvider = GetRecycledInstance<TemplatedViewProvider>() ?? new TemplatedViewProvider();
            viewProvider.Context = context;
            viewProvider.ParentView = parentView;
            viewProvider.Template = template;

            var viewProviderContainer = GetRecycledInstance<SingleItemTemplatedViewProviderContainer>() ?? new SingleItemTemplatedViewProviderContainer();
            viewProviderContainer.ViewInfos = viewModels;
            viewProviderContainer.ViewProvider = viewProvider;
            viewProviderContainer.ViewLoader = viewLoader;
            return viewProviderContainer;
        }
        /// <summary>
        /// The custom container keeps both the raw view models and the prebuilt view infos,
        /// alongside the supplied provider and loader. All four properties are set on pooled
        /// instances too.
        /// </summary>
        static CustomViewProviderContainer CreateCustomViewProviderContainer(IList viewModels, IList viewInfos, IViewLoader viewLoader, IViewProvider viewProvider) {
            var container = GetRecycledInstance<CustomViewProviderContainer>() ?? new CustomViewProviderContainer();
            container.ViewProvider = viewProvider;
            container.ViewLoader = viewLoader;
            container.ViewModels = viewModels;
            container.ViewInfos = viewInfos;
            return container;
        }
        /// <summary>
        /// Single-item variant of the custom container, pooled under its own type. It is used for
        /// all-day cells and day-view headers.
        /// </summary>
        static SingleItemCustomViewProviderContainer CreateSingleItemCustomViewProviderContainer(IList viewModels, IList viewInfos, IViewLoader viewLoader, IViewProvider viewProvider) {
            var container = GetRecycledInstance<SingleItemCustomViewProviderContainer>() ?? new SingleItemCustomViewProviderContainer();
            container.ViewProvider = viewProvider;
            container.ViewLoader = viewLoader;
            container.ViewModels = viewModels;
            container.ViewInfos = viewInfos;
            return container;
        }
    }
}
