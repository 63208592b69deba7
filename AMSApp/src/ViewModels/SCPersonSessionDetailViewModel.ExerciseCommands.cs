/*
 * Manages the exercise rows of a person's session list: opening a row's view page, deleting rows
 * after confirmation, opening the linked library exercise, and picking exercises to add or remove.
 * When a view page is opened, this view model subscribes to its save and delete events, and
 * page_OnDelete unsubscribes again before dropping the matching row. RefreshElement rebuilds the
 * session's column sort keys from all rows plus the incoming element, then either updates the
 * matching row or appends a new one. Each change raises HasElements and/or HasSuperSets so bound
 * views update.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Runs when a pushed view page deletes its exercise. It detaches both handlers from that
        /// page, then looks up the row by EntitySessionExerciseId. If no row matches, nothing is
        /// removed and no notifications are raised.
        /// </summary>
        void page_OnDelete(object sender, TypedEventArgs<SCEntitySessionExercise> e)
        {
            var page = (SCEntitySessionExerciseViewModel)sender;
            page.OnSaveComplete -= page_OnSaveComplete;
            page.OnDelete -= page_OnDelete;
            var remove = Items.FirstOrDefault(x => x.Element.EntitySessionExerciseId == e.Item.EntitySessionExerciseId);
            if (remove != null)
            {
                RemoveExercise(remove);
                OnPropertyChanged("HasElements");
                OnPropertyChanged("HasSuperSets");
            }
       }

        public async Task GoToSCEntitySessionExerciseViewPageAsync(SCEntitySessionExerciseListItem listItem)
        {
            // The row must be viewable and still be in the list, matched by id rather than by
            // reference. The page gets Clone() results instead of the row's own Element and Fields
            // objects.
            if (listItem.CanView && Items.Any(x => x.Element.EntitySessionExerciseId == listItem.Element.EntitySessionExerciseId))
            {
                var page = new SCEntitySessionExerciseViewModel(
                    this.DALContainer,
                    this.Item,
                    listItem.Element.Clone(),
                    listItem.Fields.ToDictionary(x => x.Key, x => x.Value.Clone()),
                    true,
                    PageAction.View,
                    SelectedCalendarItemType?.Item);

                // The handlers are attached before the push so that events the page raises reach
                // this view model.
                page.OnSaveComplete += page_OnSaveComplete;
                page.OnDelete += page_OnDelete;

                await NavigationManager.GetNavigation().PushAsync(page, "SCEntitySessionExerciseViewPage");
            }
        }

        /// <summary>
        /// Each command is created on first access of its property and then reused.
        /// </summary>
        private ICommand _selectExerciseCommand;
        private ICommand _deleteExerciseCommand;
        private ICommand _openExerciseLinkCommand;

        public string AboutExerciseText => AMSStrings.OpenExercise;

        /// <summary>
        /// A tapped exercise row of the page (SCPersonSessionPage's row) shows its sets.
        /// </summary>
        public ICommand SelectExerciseCommand => _selectExerciseCommand ?? (_selectExerciseCommand = _commandFactory.Create(async s =>
            await GoToSCEntitySessionExerciseViewPageAsync((SCEntitySessionExerciseListItem)s)));

        /// <summary>
        /// Once confirmed, the row's exercise leaves the session; saving the session removes it from the store.
        /// </summary>
        public ICommand DeleteExerciseCommand => _deleteExerciseCommand ?? (_deleteExerciseCommand = _commandFactory.Create(async s =>
        {
            var listItem = (SCEntitySessionExerciseListItem)s;
            // The && short-circuits, so the confirmation dialog only appears when CanDeleteSession
            // is true. The row is removed only when the user answers Yes.
            if (listItem.CanDeleteSession && await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
            {
                RemoveExercise(listItem);
                OnPropertyChanged("HasElements");
                OnPropertyChanged("HasSuperSets");
            }
        }));

        /// <summary>
        /// Opens the library exercise that the row's exercise comes from.
        /// </summary>
        public ICommand OpenExerciseLinkCommand => _openExerciseLinkCommand ?? (_openExerciseLinkCommand = _commandFactory.Create(async s =>
            await ExerciseViewModel.OpenExercise(((SCEntitySessionExerciseListItem)s).Element.ExerciseId, DALContainer, NavigationManager, _reachability, AMSStrings, true)));

        public ICommand AddRemoveCommand
        {
            get
            {
                // The command is built once and cached in the field.
                _addRemoveCommand = _addRemoveCommand ??
                                    _commandFactory.Create(async () =>
                                    {
                                        // The DAL stays open while the selectable items are built
                                        // and the page is pushed. It is disposed once the push
                                        // completes.
                                        using (var dal = DALContainer.OpenDAL())
                                        {
                                            var page = new SelectableItemViewModel(GetAddRemoveItems(dal), AddRemoveText, Store, AMSStrings.Search);

                                            page.OnDone += SelectableItemViewModel_OnDone_AddOrRemoveSessions;
                                            await NavigationManager.GetNavigation().PushModalFormSheetAsync(page, "SelectableItemPage");
                                        }
                                    });
                return _addRemoveCommand;
            }
        }


        public void RefreshElement(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            // There is one key list per PersonSessionId. It is created on first use and then
            // cleared and refilled in place, so rows that were constructed with this same list see
            // the new column order.
            if (!_keysDictionary.TryGetValue(Item.PersonSessionId, out var personSessionKeys))
                _keysDictionary[Item.PersonSessionId] = personSessionKeys = new List<CommonSC.SessionColumnSortKey>();
            personSessionKeys.Clear();
            var elements = Items.Select(x => x.Element).ToList();
            // ToDictionary throws if two rows share an EntitySessionExerciseId.
            var allFields = Items.ToDictionary(x => x.Element.EntitySessionExerciseId, x => x.Fields);
            // The element is appended even when a row already holds it. For example, rows A and B
            // with B refreshed give elements A,B,B, while allFields maps B to the new fields.
            elements.Add(element);
            allFields[element.EntitySessionExerciseId] = fields;
            var list = CommonSC.GetApplicableColumnsInOrder(elements, allFields, Item.ColumnSortOrder, null);
            personSessionKeys.AddRange(list);

            var updated = false;

            foreach (var collectionItem in Items)
            {
                // Every row whose Value equals the element's id is updated, with Checked
                // recomputed from the new fields.
                if (collectionItem.Value == element.EntitySessionExerciseId)
                {
                    collectionItem.Checked = SCHelper.IsSessionElementComplete(fields, true);
                    collectionItem.OnPropertyChanged("SuperSets");
                    collectionItem.OnPropertyChanged("Text");
                    collectionItem.OnPropertyChanged("Description");
                    updated = true;
                }
            }
            // If no row matched, a new row is appended using the shared key list.
            if (!updated)
            {
                AddExercise(new SCEntitySessionExerciseListItem(this.Item, element, fields, personSessionKeys, Store, AMSStrings, _exercises, CanEdit));
                OnPropertyChanged("HasElements");
            }
            OnPropertyChanged("HasSuperSets");
            
        }
    }
}
