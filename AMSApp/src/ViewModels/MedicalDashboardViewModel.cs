/*
 * Builds a person's medical dashboard: one entry for their consultations and one per layout
 * featured on the medical profile, each with a count of its records. It also keeps the page model
 * behind each entry so that a tap can open it. Load reads everything in one database session, and
 * runs from the constructor and again on every later appearance. It fills a local list and map,
 * then swaps in the map before assigning Items, so SelectItemCommand looks entries up in the map
 * that was built with the list on screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A person's medical dashboard (MedicalDashboardPage): their consultations and each medical
    /// profile layout featured on it, with how many records each holds. Picking one opens it.
    /// </summary>
    public class MedicalDashboardViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private readonly int _personId;
        private ICommand _selectItemCommand;
        private IList<ListControlValue> _items = new List<ListControlValue>();
        /// <summary>
        /// Maps each dashboard entry to the page model it opens; Load replaces it as a whole rather
        /// than editing it.
        /// </summary>
        private Dictionary<ListControlValue, object> _sections = new Dictionary<ListControlValue, object>();
        private string _title;
        /// <summary>
        /// False until OnAppearing has run once; it tells the first appearance, already covered by
        /// the constructor's load, from later ones.
        /// </summary>
        private bool _appeared;

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        public MedicalDashboardViewModel(DbAccessLayerContainer dalContainer, int personId)
        {
            DALContainer = dalContainer;
            _personId = personId;
            // The dashboard is filled before any page shows it, so the first OnAppearing need not
            // load again.
            Load();
        }

        public string Title
        {
            get { return _title; }
            private set { _title = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The consultations first, then one entry per featured layout in layout order.
        /// </summary>
        public IList<ListControlValue> Items
        {
            get { return _items; }
            private set { _items = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The model of each entry, as the medical menu builds them: one injury status shared by
        /// all of them.
        /// </summary>
        private void Load()
        {
            var items = new List<ListControlValue>();
            var sections = new Dictionary<ListControlValue, object>();
            using (var dal = DALContainer.OpenDAL())
            {
                var userContext = DALContainer.UserContext;
                var store = userContext.GetStore();
                var person = new Person();
                PersonOrm.Find(person, dal.Orm, _personId, false);
                Title = PersonHelper.GetName(person);

                // The injury codes are read once and keyed by id, and this one cache goes to the
                // consultation list and to every layout model; two codes with the same id would
                // make ToDictionary throw.
                var injuryCache = new InjuryStatusCache(_personId, InjuryCodeOrm.FindAll(dal.Orm).ToDictionary(x => x.InjuryCodeId));
                var consultations = new ConsultationListPageViewModel(DALContainer, _personId, injuryCache);
                // The consultations entry carries 0 as its value, while layout entries carry their
                // layout id.
                var consultationItem = new ListControlValue(consultations.TabName, 0)
                {
                    Description = GetCountText(consultations.FlatItems.Count)
                };
                items.Add(consultationItem);
                sections[consultationItem] = consultations;

                // Only layouts flagged for the medical profile, in SortOrder order; their
                // assessments for this person are then fetched in one query for all of them rather
                // than per layout.
                var layouts = LayoutOrm.FindAll(dal.Orm).Where(x => x.IsFeaturedOnMedicalProfile).OrderBy(x => x.SortOrder).ToList();
                var assessments = dal.GetAssessmentsByLayoutIdsPersonId(layouts.Select(x => x.LayoutId).ToList(), _personId);
                // Fields are grouped per assessment and keyed by field id, so a layout model can
                // find a field of a given test directly; two fields with the same id in one test
                // would make ToDictionary throw.
                var assessmentFields = dal.FindAssessmentFieldsByAssessmentIds(assessments.Select(x => x.TestId).ToList())
                    .GroupBy(x => x.TestId)
                    .ToDictionary(x => x.Key, x => x.ToList().ToDictionary(z => z.Id));
                var assessmentsByLayout = assessments.GroupBy(x => x.AssessmentLayoutId).ToDictionary(x => x.Key, x => x.ToList());
                // Ids of layouts that have a wizard, looked up per layout in the loop.
                var wizardLayoutIds = new HashSet<int>(dal.GetAssessmentLayoutsWithWizards().Select(x => x.LayoutId));
                var resolver = new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId());

                foreach (var layout in layouts)
                {
                    List<Assessment> layoutAssessments;
                    // A layout with no assessments for this person still gets an entry, with an
                    // empty list and the NoItemsFound text.
                    if (!assessmentsByLayout.TryGetValue(layout.LayoutId, out layoutAssessments))
                        layoutAssessments = new List<Assessment>();
                    var model = new MedicalLayoutPageViewModel(DALContainer, layout, AMSStrings, person, resolver, layoutAssessments, assessmentFields, wizardLayoutIds.Contains(layout.LayoutId), injuryCache);
                    var item = new ListControlValue(model.Title, layout.LayoutId)
                    {
                        Description = GetCountText(layoutAssessments.Count)
                    };
                    items.Add(item);
                    sections[item] = model;
                }
            }
            // The map is replaced before Items raises its change, so a handler reacting to the new
            // list finds the matching models.
            _sections = sections;
            Items = items;
        }

        private string GetCountText(int count)
        {
            // For example, 0 gives NoItemsFound, and 12 gives "12 " followed by the Items string,
            // with the number written in the UI culture.
            return count == 0 ? AMSStrings.NoItemsFound : $"{count.ToString(CultureInfo.CurrentUICulture)} {AMSStrings.Items}";
        }

        /// <summary>
        /// Opens the consultations or the layout of the entry tapped.
        /// </summary>
        public ICommand SelectItemCommand
        {
            get
            {
                // Built once and reused; a parameter that is not a ListControlValue, or an entry
                // not in the current map, does nothing.
                _selectItemCommand = _selectItemCommand ?? _commandFactory.Create(async s =>
                {
                    object model;
                    if (s is ListControlValue item && _sections.TryGetValue(item, out model))
                    {
                        await NavigationManager.GetNavigation().PushAsync(model);
                    }
                });
                return _selectItemCommand;
            }
        }

        /// <summary>
        /// Counts are read again when the dashboard shows, after records were added or synced.
        /// </summary>
        public async Task OnAppearing()
        {
            // The first appearance shows what the constructor read.
            if (_appeared)
            {
                // Rebuilds every entry and page model, so models opened before are replaced by new
                // ones.
                Load();
            }
            _appeared = true;
            // Nothing here awaits, so the task completes synchronously.
            await Task.CompletedTask;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
