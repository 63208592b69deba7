/*
 * Connects a Xamarin.Forms day view element to the native Android day view, and supplies the
 * machinery that produces item views for native panels. The wrapper creates the native view,
 * registers one delegate for its interop, idle and gesture callbacks, and forwards element events
 * to it; during scrolling it navigates the element while holding back layout resets, so that it
 * can return view infos for only the newly created containers. Native hit info is turned into
 * gesture event args by polling indices from a queue in a fixed order. Provider containers first
 * try a cache of recycled views and otherwise ask a view loader. ThreadedViewLoader builds those
 * views on a background thread per owner panel and posts each one back to the main thread through
 * ViewLoaded.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XamarinAndroid.Scheduler;
using DevExpress.XamarinAndroid.Scheduler.Visual;
using DevExpress.XamarinAndroid.Scheduler.Visual.Data;
using DevExpress.XamarinForms.Scheduler.Internal;
using Java.Interop;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Java.Util;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
	public abstract class DayViewBaseWrapper<T> : SchedulerViewWrapper<T, DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase> where T:DayViewBase {
		/// <summary>
		/// While true, ApplyChanges only records its descriptor instead of resetting the native
		/// layout; it is set only for the duration of RequestContainers.
		/// </summary>
		bool disableApplyChanges;
		/// <summary>
		/// Descriptor captured during navigation in RequestContainers; it is cleared there after
		/// its NewContainers have been read.
		/// </summary>
		UpdateDescriptor currentUpdateDescriptor;
		DayViewBaseWrapperDelegate<T> dayViewBaseWrapperDelegate;
		/// <summary>
		/// Passed by ref to CreateDayViewInfo, so the factory may replace it; the same loaders are
		/// then reused for containers built during scrolling.
		/// </summary>
		ViewLoaders viewLoaders = new ViewLoaders();
		/// <summary>
		/// A single delegate instance serves as the interop, idle provider and gesture listener,
		/// and routes native calls back to this wrapper.
		/// </summary>
		public override DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase CreateNativeView() {
			DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase dayView = new DevExpress.XamarinAndroid.Scheduler.Visual.DayViewBase(Context);
			dayViewBaseWrapperDelegate = new DayViewBaseWrapperDelegate<T>(this);
			dayView.SetNativeDayViewBaseInterop(dayViewBaseWrapperDelegate);
			dayView.SetNativeIdleProvider(dayViewBaseWrapperDelegate);
			dayView.SetNativeGestureListener(dayViewBaseWrapperDelegate);
			return dayView;
		}
		public override void InitializeNativeView(T element) {
			element.UseWideExtraRanges = true;
			// Handlers are attached before OnInitialized, so changes raised during initialization
			// already reach the native view.
			element.ApplyChanges += OnApplyChanges;
			element.RequestNativeIdle += OnRequestNativeIdle;
			element.TopRowTimeChanged += OnTopRowTimeChanged;
			element.CurrentTimePositionChanged += OnCurrentTimePositionChanged;
			element.OnInitialized();
			element.StartCurrentTimeTimer();
		}
		/// <summary>
		/// Detaches the four handlers attached in InitializeNativeView; the null check covers an
		/// element that was never set.
		/// </summary>
		public override void Disconnect() {
			if(Element != null) {
				Element.ApplyChanges -= OnApplyChanges;
				Element.RequestNativeIdle -= OnRequestNativeIdle;
				Element.TopRowTimeChanged -= OnTopRowTimeChanged;
				Element.CurrentTimePositionChanged -= OnCurrentTimePositionChanged;
			}
			base.Disconnect();
		}
		/// <summary>
		/// Normally rebuilds the whole native layout from the element; inside RequestContainers
		/// only the descriptor is stored, so a scroll request does not reset the layout it is
		/// extending.
		/// </summary>
		void OnApplyChanges(object sender, UpdateDescriptorEventArgs e) {
			if(disableApplyChanges) {
				currentUpdateDescriptor = e.UpdateDescriptor;
				return;
			}
			Control.ResetLayout(ViewInfoFactory.CreateDayViewInfo<T>(Context, Element, ref viewLoaders));
		}
		void OnRequestNativeIdle(object sender, EventArgs e) {
			Control.RequestIdle();
		}
		void OnCurrentTimePositionChanged(object sender, TimeToPositionEventArgs e) {
			Control.SetCurrentTimePosition(e.RowIndex);
		}
		void OnTopRowTimeChanged(object sender, TimeToPositionEventArgs e) {
			Control.SetTopRowIndex(e.RowIndex);
		}
		/// <summary>
		/// The sign of scrollDelta picks the direction: 3 calls NavigateForward(3), -2 calls
		/// NavigateBackward(2), and 0 calls NavigateBackward(0). If navigation raised no
		/// ApplyChanges, an empty array is returned; otherwise view infos are built only for
		/// containers whose logical index is listed in NewContainers.
		/// </summary>
		internal DayContainerViewInfo[] RequestContainers(int scrollDelta) {
			disableApplyChanges = true;
			if(scrollDelta > 0) {
				Element.NavigateForward(scrollDelta);
			} else {
				Element.NavigateBackward(-scrollDelta);
			}
			if(currentUpdateDescriptor == null) {
				disableApplyChanges = false;
				return new DayContainerViewInfo[0];
			}
			List<DayContainerViewInfo> dayContainers = new List<DayContainerViewInfo>(currentUpdateDescriptor.NewContainers.Count);
			var visualData = Element.VisualData as DayViewVisualData;
			IList<DayCellContainerViewModel> cellContainers = visualData.CellContainers;
			IList<AllDayCellContainerViewModel> allDayCellContainers = visualData.AllDayCellContainers;
			// Cell containers, all-day containers and date headers are read at the same position
			// i, so the three lists must stay in the same order.
			for(int i = 0, count = cellContainers.Count; i < count; i++) {
				DayCellContainerViewModel dayCellContainerViewModel = cellContainers[i];
				if(currentUpdateDescriptor.NewContainers.Contains(dayCellContainerViewModel.LogicalIndex)) {
					dayCellContainerViewModel.Invalidate();
					AllDayCellContainerViewModel allDayCellContainerViewModel = allDayCellContainers[i];
					DayViewHeaderItemViewModel header = visualData.DateHeaders[i];
					DayContainerViewInfo dayContainer = ViewInfoFactory.CreateDayContainerViewInfo<T>(Context, 
						allDayCellContainerViewModel, 
						dayCellContainerViewModel, 
						Element, 
						header,
						header.IsToday,
						viewLoaders);
					dayContainers.Add(dayContainer);
				}
			}
			// Both fields are reset, so later ApplyChanges events rebuild the layout again and the
			// next call does not reuse this descriptor.
			disableApplyChanges = false;
			currentUpdateDescriptor = null;
			return dayContainers.ToArray();
		}
		/// <summary>
		/// The native view reports the top row as a fractional row index, which the visual data
		/// converts back to a time.
		/// </summary>
		internal void DayViewTopRowIndexChanged(double rowIndex) {
			((DayViewVisualData)Element.VisualData).UpdateTopRowTime(rowIndex);
		}
		internal void Idle() {
			Element.RaiseIdle();
		}
		/// <summary>
		/// Tap, DoubleTap and LongPress share one conversion and raise the matching element event
		/// only when it yields args.
		/// </summary>
		internal void Tap( Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo) {
			SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
			if(args != null)
				Element.RaiseTapEvent(args);
		}
		internal void DoubleTap(Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo) {
			SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
			if(args != null)
				Element.RaiseDoubleTapEvent(args);
		}
		internal void LongPress(Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo) {
			SchedulerGestureEventArgs args = ConvertHitInfoToEventArgs(hitInfo);
			if(args != null)
				Element.RaiseLongPressEvent(args);
		}
		/// <summary>
		/// Indices is consumed head first: the container logical index, then a cell index for time
		/// and month cells, then an appointment id (all-day area) or appointment position (time
		/// area). All-day hits poll no cell index and use the container's interval. Hits on neither
		/// cells nor appointments return args with only the point.
		/// </summary>
		SchedulerGestureEventArgs ConvertHitInfoToEventArgs( Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitInfo hitInfo) {
			Xamarin.Forms.Point point = new Xamarin.Forms.Point((double)hitInfo.X, (double)hitInfo.Y);
			bool isCell = hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.Cell ||
				hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.AllDayAreaCell;
			bool isAppointment = hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.Appointment ||
				hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.AllDayAreaAppointment;
			bool isAllDayArea = hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.AllDayAreaCell ||
				hitInfo.HitTest == Com.Devexpress.Scheduler.Views.Hittesting.SchedulerHitTest.AllDayAreaAppointment;
			if(!isCell && !isAppointment)
				return new SchedulerGestureEventArgs(point);
			DateTimeRange interval;
			ICellContainerViewModel containerViewModel = null;
			ViewVisualData visualData = Element.VisualData;
			// Poll removes the head, so the order of the Poll calls below must match the order in
			// which the native side filled the queue.
			int logicalIndex = (int)hitInfo.Indices.Poll();
			if(visualData is DayViewVisualData dayVisualData) {
				if(isAllDayArea) {
					// BinarySearch maps the logical index to a list position by LogicalIndex,
					// relying on the containers being ordered by that key.
					int index = dayVisualData.AllDayCellContainers.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
					containerViewModel = dayVisualData.AllDayCellContainers[index];
					interval = containerViewModel.Interval;
				} else {
					int index = dayVisualData.CellContainers.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
					containerViewModel = dayVisualData.CellContainers[index];
					int cellIndex = (int)hitInfo.Indices.Poll();
					interval = containerViewModel.Cells[cellIndex].Interval;
				}
			} else if(visualData is MonthViewVisualData monthVisualData) {
				int index = monthVisualData.Weeks.BinarySearch(logicalIndex, vm => vm.LogicalIndex);
				containerViewModel = monthVisualData.Weeks[index];
				interval = containerViewModel.Cells[(int)hitInfo.Indices.Poll()].Interval;
			} else
				return new SchedulerGestureEventArgs(point);
			IntervalInfo intervalInfo = new IntervalInfo(interval.Start, interval.End, isAllDayArea);
			if(isAppointment) {
				AppointmentViewModel appointmentModel;
				if(isAllDayArea) {
					// All-day appointments are matched by their long Id, while time-area
					// appointments are taken by their position in the container.
					long appointmentModelId = (long)hitInfo.Indices.Poll();
					appointmentModel = containerViewModel.Appointments.SingleOrDefault(aptVm => aptVm.Id == appointmentModelId);
				} else {
					appointmentModel = containerViewModel.Appointments[(int)hitInfo.Indices.Poll()];
				}
				return new SchedulerGestureEventArgs(point, intervalInfo, new AppointmentInfo(appointmentModel.Appointment));
			}
			return new SchedulerGestureEventArgs(point, intervalInfo);
		}
	}

	/// <summary>
	/// Creates Forms content from a DataTemplate inside a renderer-backed WrapperContainer, and
	/// caches recycled views per resolved template.
	/// </summary>
	public class TemplatedViewProvider {
		/// <summary>
		/// Static, so it is shared by every provider: a view recycled by one provider can be handed
		/// out by another that resolves to the same template.
		/// </summary>
		static readonly Dictionary<Xamarin.Forms.DataTemplate, HashSetQueue<global::Android.Views.View>> viewCache = new Dictionary<Xamarin.Forms.DataTemplate, HashSetQueue<global::Android.Views.View>>();
		/// <summary>
		/// Applied to each visual element before rebinding; it enables the platform and, when the
		/// element already has a width and height other than -1, calls Layout with a rectangle
		/// whose size is -1 by -1.
		/// </summary>
		static readonly Action<Xamarin.Forms.VisualElement> EnableLayoutAction = element => {
			element.IsNativeStateConsistent = true;
			element.IsPlatformEnabled = true;
			if(element.Width != -1 && element.Height != -1)
				element.Layout(new Xamarin.Forms.Rectangle(0, 0, -1, -1));
		};
		/// <summary>
		/// Applied to newly created content, which stays platform-disabled until BindView runs
		/// EnableLayoutAction on it.
		/// </summary>
		static readonly Action<Xamarin.Forms.VisualElement> DisableLayoutAction = element => {
			element.IsNativeStateConsistent = true;
			element.IsPlatformEnabled = false;
		};
		global::Android.Content.Context context;
		public global::Android.Content.Context Context {	set { context = value; } }
		public ViewBase ParentView { get; set; }
		public Xamarin.Forms.DataTemplate Template { get; set; }
		protected Dictionary<Xamarin.Forms.DataTemplate, HashSetQueue<global::Android.Views.View>> ViewCache { get { return viewCache; } }
		/// <summary>
		/// The template is resolved per view model first, so a selector only reuses views built
		/// from the template it picks. The dequeued view is retagged with the new logical index so
		/// that BindView finds its view model; null means the caller has to request a new view.
		/// </summary>
		public virtual global::Android.Views.View GetViewFromCache(int logicalIndex, object viewModel) {
			Xamarin.Forms.DataTemplate dataTemplate = GetDataTemplate(Template, viewModel);
			if(ViewCache.TryGetValue(dataTemplate, out var queue)) {
				if(queue.Count != 0) {
					var view = queue.Dequeue();
					view.SetTag(Resource.Id.logicalIndex, logicalIndex);
					return view;
				}
			}
			return null;
		}
		/// <summary>
		/// Views that are not WrapperContainers, or that have no element, are left unbound.
		/// </summary>
		public virtual void BindView(global::Android.Views.View view, object viewModel) {
			WrapperContainer wrapper = view as WrapperContainer;
			if(wrapper == null || wrapper.Element == null)
				return;
			wrapper.Element.IterateOverVisualElements(EnableLayoutAction);
			wrapper.Element.BindingContext = viewModel;
			wrapper.Element.Parent = ParentView;
		}
		public void Recycle() {
		}
		/// <summary>
		/// Keyed by the template recorded on the wrapper at creation, not by the Template property;
		/// recycling the same view twice queues it only once.
		/// </summary>
		public virtual void RecycleView(global::Android.Views.View view) {
			WrapperContainer wrapper = view as WrapperContainer;
			if(wrapper == null || wrapper.Template == null)
				return;
			var queue = ViewCache.GetOrAdd(wrapper.Template, () => new HashSetQueue<global::Android.Views.View>());
			queue.Enqueue(view);
		}
		/// <summary>
		/// Can run on a ThreadedViewLoader background thread, because ProcessQueue calls it through
		/// the container. logicalIndex is not used here; the loader tags the returned view itself.
		/// </summary>
		public virtual global::Android.Views.View CreateNewView(int logicalIndex, object viewModel, global::Android.Content.Context context) {
			Xamarin.Forms.DataTemplate dataTemplate = GetDataTemplate(Template, viewModel);
			Xamarin.Forms.VisualElement visualElement = (Xamarin.Forms.VisualElement)dataTemplate.CreateContent();
			visualElement.IterateOverVisualElements(DisableLayoutAction);
			Xamarin.Forms.Platform.Android.IVisualElementRenderer vr = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(visualElement, context);
			Xamarin.Forms.Platform.Android.Platform.SetRenderer(visualElement, vr);
			WrapperContainer viewGroup = new WrapperContainer(context, vr);
			viewGroup.Template = dataTemplate;
			return viewGroup;
		}
		public int GetStubColor() {
			return 0;
		}
		/// <summary>
		/// Resolves recursively because a selector may return another selector; e.g. a selector
		/// returning a plain template A yields A. A non-selector value, null included, is returned
		/// unchanged.
		/// </summary>
		protected Xamarin.Forms.DataTemplate GetDataTemplate(Xamarin.Forms.DataTemplate selector, object item) {
			if(!(selector is Xamarin.Forms.DataTemplateSelector dataTemplateSelector))
				return selector;
			return GetDataTemplate(dataTemplateSelector.SelectTemplate(item, ParentView), item);
		}
	}
	/// <summary>
	/// Adapts an IViewProvider to a panel: the view info and view model for a logical index come
	/// from parallel lists, and caching is used only when the provider implements
	/// ICachedViewProvider.
	/// </summary>
	public class CustomViewProviderContainer : Java.Lang.Object, IViewProviderContainer, IRecyclable {
		public IViewProvider ViewProvider { get; set; }
		public ManagedLayoutViewGroup OwnerPanel { get; set; }
		public IList ViewInfos { get; set; }
		public IList ViewModels { get; set; }
		public IViewLoader ViewLoader { get; set; }
		public bool IsRecycled { get; set; }
		public void BindView(global::Android.Views.View view) {
			// The logical index comes from the tag set by the loader or by a cache lookup, so
			// every view passed here must already carry it.
			int logicalIndex = (int)view.GetTag(Resource.Id.logicalIndex);
			ViewProvider.BindView(view, (ItemViewInfo)GetViewInfo(logicalIndex), (ItemViewModel)GetViewModel(logicalIndex));
		}
		public global::Android.Views.View CreateNewView(int logicalIndex, global::Android.Content.Context context) {
			return ViewProvider.CreateNewView(logicalIndex, (ItemViewInfo)GetViewInfo(logicalIndex), (ItemViewModel)GetViewModel(logicalIndex), context);
		}
		public int GetStubColor(int logicalIndex) {
			return ViewProvider.GetStubColor(logicalIndex, (ItemViewInfo)GetViewInfo(logicalIndex), (ItemViewModel)GetViewModel(logicalIndex));
		}
		/// <summary>
		/// Drops the panel, lists and loader and hands the instance back to ViewInfoFactory;
		/// ViewProvider is kept.
		/// </summary>
		public void Recycle() {
			if(ViewProvider is ICachedViewProvider cachedViewProvider)
				cachedViewProvider.Recycle();
			OwnerPanel = null;
			ViewInfos = null;
			ViewModels = null;
			ViewLoader = null;
			ViewInfoFactory.RecycleInstance(this);
		}
		public void RecycleView(global::Android.Views.View view) {
			if(ViewProvider is ICachedViewProvider cachedViewProvider)
				cachedViewProvider.RecycleView(view);
		}
		/// <summary>
		/// Returns a cached view at once, or returns null after queuing a request; the created view
		/// arrives later through OwnerPanel.ViewLoaded.
		/// </summary>
		public global::Android.Views.View RequestView(int logicalIndex) {
			if(ViewProvider is ICachedViewProvider cachedViewProvider) {
				var cachedView = cachedViewProvider.RequestViewFromCache(logicalIndex, (ItemViewInfo)GetViewInfo(logicalIndex), (ItemViewModel)GetViewModel(logicalIndex));
				if(cachedView != null)
					return cachedView;
			}
			ViewLoader.RequestNewView(this, logicalIndex);
			return null;
		}
		protected virtual object GetViewModel(int logicalIndex) {
			return ViewModels[logicalIndex];
		}
		protected virtual object GetViewInfo(int logicalIndex) {
			return ViewInfos[logicalIndex];
		}
	}
	/// <summary>
	/// Every logical index resolves to the first entry; e.g. index 5 uses ViewInfos[0] and
	/// ViewModels[0].
	/// </summary>
	public class SingleItemCustomViewProviderContainer : CustomViewProviderContainer {
		protected override object GetViewInfo(int logicalIndex) {
			return ViewInfos[0];
		}
		protected override object GetViewModel(int logicalIndex) {
			return ViewModels[0];
		}
	}
	/// <summary>
	/// FIFO queue that refuses items already queued: Enqueue returns false for a duplicate, and
	/// once an item is dequeued it can be enqueued again. Dequeue on an empty queue throws, like
	/// Queue&lt;T&gt;.
	/// </summary>
	public class HashSetQueue<T> {
		Queue<T> queue = new Queue<T>();
		HashSet<T> duplicateCheckSet = new HashSet<T>();
		public int Count => queue.Count;
		public bool Enqueue(T item) {
			if(duplicateCheckSet.Contains(item))
				return false;
			duplicateCheckSet.Add(item);
			queue.Enqueue(item);
			return true;
		}
		public T Dequeue() {
			var item = queue.Dequeue();
			duplicateCheckSet.Remove(item);
			return item;
		}
	}
	/// <summary>
	/// Keeps one ViewGenerator, with its own background thread, for each owner panel.
	/// </summary>
	public class ThreadedViewLoader : Java.Lang.Object, IViewLoader, IRecyclable {
		/// <summary>
		/// The thread is created unstarted, started on the first Enqueue, replaced when it has
		/// stopped, and pulsed when it is waiting for work.
		/// </summary>
		class ViewGenerator : IDisposable {
			readonly ManagedLayoutViewGroup ownerPanel;
			readonly ThreadedViewLoader viewLoader;
			System.Threading.Thread thread;
			bool isInterrupted;
			bool isDisposed;
			public readonly ConcurrentQueue<QueuedView> generatorQueue = new ConcurrentQueue<QueuedView>();
			readonly object signal = new object();
			public ViewGenerator(ManagedLayoutViewGroup ownerPanel, ThreadedViewLoader viewLoader) {
				this.ownerPanel = ownerPanel;
				this.viewLoader = viewLoader;
				thread = new System.Threading.Thread(ProcessQueue);
			}
			public void Enqueue(IViewProviderContainer viewProviderContainer, int logicalIndex) {
				generatorQueue.Enqueue(new QueuedView(viewProviderContainer, logicalIndex));
				// Only Dispose sets the interrupt flag; a new request clears it again.
				isInterrupted = false;
				switch(thread.ThreadState) {
					case System.Threading.ThreadState.Stopped:
						thread = new System.Threading.Thread(ProcessQueue);
						thread.Start();
						break;
					case System.Threading.ThreadState.Unstarted:
						thread.Start();
						break;
					case System.Threading.ThreadState.WaitSleepJoin:
						lock(signal)
							System.Threading.Monitor.Pulse(signal);
						break;
				}
			}
			/// <summary>
			/// Drops pending requests, flags the thread to stop and wakes it if it is waiting. A
			/// disposed generator does not remove itself from the dictionary, since its callers
			/// have already removed it or cleared the dictionary.
			/// </summary>
			public void Dispose() {
				generatorQueue.Clear();
				isInterrupted = true;
				lock(signal)
					System.Threading.Monitor.Pulse(signal);
				isDisposed = true;
			}
			/// <summary>
			/// Drains the queue on the background thread. When the queue is empty it waits up to
			/// 60000 ms (one minute) for a pulse; if still empty, it removes its own generator
			/// entry and ends, so a later request creates a new generator.
			/// </summary>
			void ProcessQueue() {
				while(true) {
					if(isInterrupted) {
						if(!isDisposed)
							viewLoader.generators.TryRemove(ownerPanel, out var junk);
						return;
					}
					if(generatorQueue.IsEmpty) {
						lock(signal) {
							System.Threading.Monitor.Wait(signal, 60000);
							if(generatorQueue.IsEmpty) {
								if(!isDisposed)
									viewLoader.generators.TryRemove(ownerPanel, out var junk);
								break;
							}
						}
					}
					// An item is dequeued before the interrupt check, so one dequeued request may
					// be dropped when Dispose interrupts the loop.
					while(generatorQueue.TryDequeue(out QueuedView queuedView) && !isInterrupted) {
						var view = queuedView.ViewProviderContainer.CreateNewView(queuedView.LogicalIndex, ownerPanel.Context);
						view.SetTag(Resource.Id.logicalIndex, queuedView.LogicalIndex);
						// A view finished after disposal is not delivered to the panel.
						if(isDisposed)
							continue;
						var viewProviderContainer = queuedView.ViewProviderContainer;
						// The container is copied into a local so the main-thread callback
						// delivers the view to the panel of this request.
						Xamarin.Forms.Device.BeginInvokeOnMainThread(() => viewProviderContainer.OwnerPanel.ViewLoaded(viewProviderContainer, view));
					}
				}
			}
		}
		class QueuedView {
			public QueuedView(IViewProviderContainer viewProviderContainer, int logicalIndex) {
				ViewProviderContainer = viewProviderContainer;
				LogicalIndex = logicalIndex;
			}
			public IViewProviderContainer ViewProviderContainer { get; }
			public int LogicalIndex { get; }
		}
		readonly ConcurrentDictionary<ManagedLayoutViewGroup, ViewGenerator> generators;
		public ThreadedViewLoader() {
			generators = new ConcurrentDictionary<ManagedLayoutViewGroup, ViewGenerator>();
		}
		public bool IsRecycled { get; set; }
		public void RequestNewView(IViewProviderContainer viewProviderContainer, int logicalIndex) {
			// GetOrAdd gives each owner panel exactly one generator, created on the first request
			// for that panel.
			ViewGenerator generator = generators.GetOrAdd(viewProviderContainer.OwnerPanel, panel => new ViewGenerator(viewProviderContainer.OwnerPanel, this));
			generator.Enqueue(viewProviderContainer, logicalIndex);
		}
		/// <summary>
		/// Removes the panel's generator and disposes it, discarding its queued requests.
		/// </summary>
		public void CancelRequestedViews(ManagedLayoutViewGroup viewGroup) {
			if(generators.TryRemove(viewGroup, out var generator))
				generator.Dispose();
		}
		/// <summary>
		/// IsRecycled makes repeated calls no-ops; every generator is disposed before the instance
		/// goes back to ViewInfoFactory.
		/// </summary>
		public void Recycle() {
			if(IsRecycled)
				return;
			foreach(var generator in generators.Values)
				generator.Dispose();
			generators.Clear();
			ViewInfoFactory.RecycleInstance(this);
			IsRecycled = true;
		}
	}
	/// <summary>
	/// Same request, cache and bind flow as CustomViewProviderContainer, but backed by
	/// TemplatedViewProvider, with ViewInfos entries used as template view models.
	/// </summary>
	public class TemplatedViewProviderContainer : Java.Lang.Object, IViewProviderContainer, IRecyclable {
		public ManagedLayoutViewGroup OwnerPanel { get; set; }
		public IList ViewInfos { get; set; }
		public IViewLoader ViewLoader { get; set; }
		public TemplatedViewProvider ViewProvider { get; set; }
		public bool IsRecycled { get; set; }
		public global::Android.Views.View RequestView(int logicalIndex) {
			var cachedView = ViewProvider.GetViewFromCache(logicalIndex, GetViewModel(logicalIndex));
			if(cachedView != null)
				return cachedView;
			ViewLoader.RequestNewView(this, logicalIndex);
			return null;
		}
		public void BindView(global::Android.Views.View view) {
			int logicalIndex = (int)view.GetTag(Resource.Id.logicalIndex);
			ViewProvider.BindView(view, GetViewModel(logicalIndex));
		}
		public global::Android.Views.View CreateNewView(int logicalIndex, global::Android.Content.Context context) {
			return ViewProvider.CreateNewView(logicalIndex, GetViewModel(logicalIndex), context);
		}
		public int GetStubColor(int logicalIndex) {
			// The color comes from the provider's GetStubColor, which returns 0.
			return ViewProvider.GetStubColor();
		}
		/// <summary>
		/// Recycles the provider, drops all references including ViewProvider, and returns the
		/// instance to ViewInfoFactory.
		/// </summary>
		public void Recycle() {
			ViewProvider.Recycle();
			OwnerPanel = null;
			ViewInfos = null;
			ViewLoader = null;
			ViewProvider = null;
			ViewInfoFactory.RecycleInstance(this);
		}
		public void RecycleView(global::Android.Views.View view) {
			ViewProvider.RecycleView(view);
		}
		protected virtual object GetViewModel(int logicalIndex) {
			return ViewInfos[logicalIndex];
		}
	}
	/// <summary>
	/// Every logical index binds to ViewInfos[0].
	/// </summary>
	public class SingleItemTemplatedViewProviderContainer : TemplatedViewProviderContainer {
		protected override object GetViewModel(int logicalIndex) {
			return ViewInfos[0];
		}
	}
}

namespace DevExpress.XamarinForms.Scheduler.Android {
	/// <summary>
	/// A custom IViewProvider implements this to opt into the cache and recycle calls made by
	/// CustomViewProviderContainer.
	/// </summary>
	public interface ICachedViewProvider : IViewProvider {
		global::Android.Views.View RequestViewFromCache(int logicalIndex, ItemViewInfo viewInfo, ItemViewModel viewModel);
		void RecycleView(global::Android.Views.View view);
		void Recycle();
	}
	/// <summary>
	/// ThreadedViewLoader reads and sets this flag so that a second Recycle call does nothing.
	/// </summary>
	internal interface IRecyclable {
		bool IsRecycled { get; set; }
	}
}
