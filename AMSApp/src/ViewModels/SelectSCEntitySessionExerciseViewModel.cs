/*
 * Builds a pick list of session exercise rows and reports the row the user picks. The constructor
 * keeps the rows and works out the shown columns once through GetColumns. GetColumns hands
 * CommonSC the rows' elements, their field values keyed by exercise id, and the first row's
 * session column order. SelectionChanged takes a row or its index in Items and raises
 * OnItemSelected with that row; any other parameter raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.SC;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A grid of session exercises to pick one from, such as the earlier sessions holding an
    /// exercise. Only the columns that some row fills are shown, in the first session's column
    /// order.
    /// </summary>
    public class SelectSCEntitySessionExerciseViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _selectionChanged;
        private string _title;

        /// <summary>
        /// Raised with the row the user tapped.
        /// </summary>
        public event EventHandler<TypedEventArgs<SCEntitySessionExerciseItem>> OnItemSelected;

        public INavigationManager NavigationManager { get; set; }

        public SelectSCEntitySessionExerciseViewModel(string title, IList<SCEntitySessionExerciseItem> items, SCEntitySessionExerciseColumnHeaders columnHeaders, bool showSessionDate)
        {
            _title = title;
            Items = items;
            ColumnHeaders = columnHeaders;
            ShowSessionDate = showSessionDate;
            // Columns is computed only here, so it does not follow later changes to the contents
            // of the list passed in.
            Columns = GetColumns(items);
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(); }
        }

        public IList<SCEntitySessionExerciseItem> Items { get; private set; }
        public SCEntitySessionExerciseColumnHeaders ColumnHeaders { get; private set; }
        public bool ShowSessionDate { get; private set; }

        /// <summary>
        /// The columns that hold a value in at least one row.
        /// </summary>
        public IList<CommonSC.SessionColumnSortKey> Columns { get; private set; }

        private static IList<CommonSC.SessionColumnSortKey> GetColumns(IList<SCEntitySessionExerciseItem> items)
        {
            var exercises = items.Select(x => x.Element).ToList();
            var fields = new Dictionary<int, Dictionary<FenlaNor.AMS.Metadata.SCExerciseFieldType, FenlaNor.AMS.Metadata.SCEntitySessionExerciseField>>();
            foreach (var item in items)
            {
                // Rows sharing an exercise id keep one entry: the later row's fields replace the
                // earlier's. For two rows with id 7, only the second row's fields reach CommonSC.
                fields[item.Element.EntitySessionExerciseId] = item.Fields;
            }
            // With no rows, or a first row without a session, the order passed on is null. Only
            // the first row's order is used, even when rows come from different sessions.
            var sortOrder = items.FirstOrDefault()?.PersonSession?.ColumnSortOrder;
            return CommonSC.GetApplicableColumnsInOrder(exercises, fields, sortOrder);
        }

        /// <summary>
        /// The grid passes the tapped row's index in Items.
        /// </summary>
        public ICommand SelectionChanged
        {
            get
            {
                // The command is made on the first read and reused, so every binding gets the same
                // instance.
                _selectionChanged = _selectionChanged ?? _commandFactory.Create(s =>
                {
                    SCEntitySessionExerciseItem item = s as SCEntitySessionExerciseItem;
                    // An index outside the list, such as -1 or Items.Count, leaves item null, so
                    // nothing is raised.
                    if (item == null && s is int index && index >= 0 && index < Items.Count)
                    {
                        item = Items[index];
                    }
                    if (item != null)
                    {
                        OnItemSelected?.Invoke(this, new TypedEventArgs<SCEntitySessionExerciseItem>(item));
                    }
                });
                return _selectionChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
