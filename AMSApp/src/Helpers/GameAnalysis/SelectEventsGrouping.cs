/*
 * Groups checkable items under a string key for event selection and keeps a one-line summary of
 * the selection in Detail. The grouping listens to its own CollectionChanged event and to each
 * item's PropertyChanged event. It raises a Detail property change when items are added or
 * removed, or when an item reports a Checked change. ChangeStateCommand flips an item's Checked
 * flag, which re-enters that same notification path. GetGroupingTypeName maps a grouping type to
 * its display label and prefers product-specific plural wording when product parameters are
 * supplied.
 */
using AMSApp.ViewModels;
using DalneTor.GameAnalysis;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace AMSApp.Helpers.GameAnalysis
{
    public class SelectEventsGrouping : Grouping<String, ICheckableItem>
    {
        #region Fields

        /// <summary>
        /// Resolved when each instance is created, so Resolver must already have an ICommandFactory
        /// available before any grouping is constructed.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _changeStateCommand;

        #endregion

        #region Properties

        public ICommand ChangeStateCommand
        {
            // Created on first access and reused afterwards. The command parameter must be an
            // ICheckableItem or the cast throws; if the item reports the Checked change,
            // Item_PropertyChanged refreshes Detail.
            get { return _changeStateCommand ?? (_changeStateCommand = _commandFactory.Create(delegate (object x) { ICheckableItem checkableItem = (ICheckableItem)x; checkableItem.Checked = !checkableItem.Checked; })); }
        }

        public String Detail
        {
            get
            {
                String text = String.Empty;
                // The result depends on how many items are checked. One gives that item's text,
                // several give the count formatted in the current UI culture (three checked gives
                // "3"), and none gives "All".
                List<ICheckableItem> checkedItems = Items.Where(x => x.Checked).ToList();
                if (checkedItems.Count == 1)
                {
                    text = checkedItems[0].Text;
                }
                else if (checkedItems.Count > 1)
                {
                    text = checkedItems.Count.ToString(CultureInfo.CurrentUICulture);
                }
                else if (checkedItems.Count == 0)
                {
                    text = "All";
                }
                return text;
            }
        }

        /// <summary>
        /// Returns fixed English text when productParams is null; otherwise Series, Round, Club,
        /// Official and Players use the product's own wording. Season, Gender, FutureMatches,
        /// SourceEvents and SourceLevels use fixed text in both cases, and any unlisted value
        /// yields an empty string.
        /// </summary>
        public static String GetGroupingTypeName(SelectEventsGroupingType value, DalneTor.GameAnalysis.ProductParams productParams)
        {
            String groupingText = String.Empty;
            switch (value)
            {
                case SelectEventsGroupingType.Season:
                    groupingText = "Seasons";
                    break;
                case SelectEventsGroupingType.Series:
                    groupingText = productParams == null ? "Series" : productParams.SeriesLiteralPluralUL;
                    break;
                case SelectEventsGroupingType.Round:
                    groupingText = productParams == null ? "Round" : productParams.RoundLiteralPluralUL;
                    break;
                case SelectEventsGroupingType.Club:
                    groupingText = productParams == null ? "Club" : productParams.ClubLiteralPluralUL;
                    break;
                case SelectEventsGroupingType.Gender:
                    groupingText = "Gender";
                    break;
                case SelectEventsGroupingType.FutureMatches:
                    groupingText = "Future Matches";
                    break;
                case SelectEventsGroupingType.Official:
                    groupingText = productParams == null ? "Official" : productParams.OfficialLiteralPluralUL;
                    break;
                case SelectEventsGroupingType.SourceEvents:
                    groupingText = "Source Events";
                    break;
                case SelectEventsGroupingType.Players:
                    groupingText =  productParams == null ?  "Players" : productParams.PlayerLiteralUL;
                    break;
                case SelectEventsGroupingType.SourceLevels:
                    groupingText = "Source Level";
                    break;
            }
            return groupingText;
        }

        #endregion

        #region Constructors

        public SelectEventsGrouping(String key, IEnumerable<ICheckableItem> items)
            : base(key, items)
        {
            // AddHandlers covers the items already present after the base constructor runs; items
            // added later are picked up through the CollectionChanged handler.
            this.CollectionChanged += SelectEventsGrouping_CollectionChanged;
            AddHandlers();
        }

        public SelectEventsGrouping(String key)
            : base(key)
        {
            this.CollectionChanged += SelectEventsGrouping_CollectionChanged;
            AddHandlers();
        }

        #endregion

        #region Methods

        private void RemoveHandlers()
        {
            foreach (ICheckableItem item in this)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void AddHandlers()
        {
            // Removing before adding keeps one subscription per item, because this runs again on
            // every collection change over items that are already subscribed.
            foreach (ICheckableItem item in this)
            {
                item.PropertyChanged -= Item_PropertyChanged;
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        #endregion

        #region Events

        private void SelectEventsGrouping_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset can change which items are checked, so Detail is re-raised
            // and newly added items get subscribed.
            this.OnPropertyChanged(new PropertyChangedEventArgs("Detail"));
            AddHandlers();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Checked affects Detail; changes to other item properties are ignored.
            if (e.PropertyName == "Checked")
            {
                this.OnPropertyChanged(new PropertyChangedEventArgs("Detail"));
            }
        }

        #endregion
    }
}
