using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// What the layout renderer draws one layout from: the layout and its fields (with the role's
    /// permissions), the value store that holds the record's values, the entities the fields pick
    /// from, the benchmarks, and how to render it (Mode). Built by LayoutViewModel.CreateLayoutModel.
    /// </summary>
    public class LayoutModel : INotifyPropertyChanged
    {
        private LayoutRenderMode _mode = LayoutRenderMode.Default;

        public IPersistableValueStore ValueStore { get; private set; }
        public LayoutControlDatasource LayoutControlDataSource { get; private set; }
        public EntityDictionary EntityDictionary { get; private set; }
        public StoredFileImageUrlResolver ImageResolver { get; private set; }
        public SiteParametersContext Store { get; private set; }
        public PreferencesHelper Preferences { get; private set; }

        /// <summary>
        /// The person who records (or recorded) the values; null when not in the local store.
        /// </summary>
        public Person Creator { get; private set; }

        /// <summary>
        /// The person the record is about; null when not in the local store.
        /// </summary>
        public Person Person { get; private set; }

        public Sport Sport { get; private set; }
        public IList<Benchmark> Benchmarks { get; private set; }

        public LayoutRenderMode Mode
        {
            get { return _mode; }
            set { _mode = value; OnPropertyChanged(); }
        }

        public LayoutModel(IPersistableValueStore valueStore, LayoutControlDatasource layoutControlDataSource, EntityDictionary entityDictionary, StoredFileImageUrlResolver imageResolver,
            SiteParametersContext store, PreferencesHelper preferences, Person creator, Person person, Sport sport, IList<Benchmark> benchmarks)
        {
            ValueStore = valueStore;
            LayoutControlDataSource = layoutControlDataSource;
            EntityDictionary = entityDictionary;
            ImageResolver = imageResolver;
            Store = store;
            Preferences = preferences;
            Creator = creator;
            Person = person;
            Sport = sport;
            Benchmarks = benchmarks;
        }

        /// <summary>
        /// The benchmark of the field's benchmark set that best fits the person (gender, age at
        /// the record's date); null for a field without a set or when the person is not known.
        /// </summary>
        public Benchmark GetBenchmark(int fieldId)
        {
            LayoutField field = LayoutControlDataSource.LayoutFields.FirstOrDefault(x => x.FieldId == fieldId);
            if (field == null || Person == null)
                return null;

            Benchmark[] benchmarks = Benchmarks.Where(x => x.BenchmarkSetId == field.BenchmarkSetId).ToArray();
            if (benchmarks.Length == 0)
                return null;

            return Benchmark.SelectBestMatchBenchmarkNoDB(benchmarks, Person.PersonId, Person.GenderId, ValueStore.Date, Person.DOB);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
