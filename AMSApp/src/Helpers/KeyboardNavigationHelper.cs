using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using VisualTreeHelper = FenlaNor.AMS.Xamarin.Forms.VisualTreeHelper;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Finds the next or previous focusable field on a page by tab index and moves focus there,
    /// with extra handling for screen readers.
    /// </summary>
    public class KeyboardNavigationHelper
    {
        /// <summary>
        /// Steps back within the current tab index group first; past its start, moves to the last
        /// element of the nearest lower group, wrapping to the highest group. Updates tabIndex to
        /// the group it returns from, and returns null when tabIndex has no group.
        /// </summary>
        public static ITabStopElement FindPreviousElement(ITabStopElement element, IDictionary<int, List<ITabStopElement>> tabIndexes, ref int tabIndex)
        {
            // Fetch the list of elements with the index provided
            List<ITabStopElement> elementsAtIndex;
            if (!tabIndexes.TryGetValue(tabIndex, out elementsAtIndex))
                return null;

            // Get the index of the element on the current tab index
            var indexOfCurrentElement = elementsAtIndex.IndexOf(element);
            // If element is not in the group, IndexOf gives -1, so this becomes -2 and the search
            // falls through to the lower groups.
            indexOfCurrentElement -= 1;

            // If it has a valid index, that means its still the correct tab index, return it.
            if (indexOfCurrentElement >= 0 && indexOfCurrentElement < elementsAtIndex.Count)
                return elementsAtIndex[indexOfCurrentElement];

            // int.MinValue marks "not found", so a real key equal to int.MinValue would be treated
            // as missing.
            int previousIndex = int.MinValue;
            int highestIndex = int.MinValue;

            // Keys are scanned in full because the dictionary may not be sorted; for keys {1, 3,
            // 5} and tabIndex 3, previousIndex becomes 1 and highestIndex 5.
            foreach (int index in tabIndexes.Keys)
            {
                // If we find a new index that's lower than the current index
                // and higher than the max value we've preivously seen in our loop,
                // set the previousIndex. We need to check for previous values because
                // there might be multiple tab index group lower than the current one.
                if (index < tabIndex && previousIndex < index)
                    previousIndex = index;

                // At the same time, find the highest tab index in the group.
                // we'll use it if set the tabIndex to the last element first index 
                // we can find if we don't have a key smaller than it.
                if (highestIndex < index)
                {
                    highestIndex = index;
                }
            }

            // If we don't have a tab index smaller than us, get the last one in the whole control.
            tabIndex = previousIndex != int.MinValue ? previousIndex : highestIndex;
            // Throws if tabIndexes is empty, because tabIndex then stays int.MinValue and is not a
            // key.
            return tabIndexes[tabIndex].Last();
        }


        /// <summary>
        /// Keeps only the controls that are VisualElements and are visible along with all of their
        /// visual ancestors.
        /// </summary>
        private static List<ITabStopElement> GetVisibleControls(IEnumerable<ITabStopElement> controls)
        {
            return controls.Select(y => y as VisualElement).Where(y => y != null).Where(y =>
            {
                var toCheck = y.IsVisible;
                var parent = y?.Parent as VisualElement;
                while (parent != null && toCheck)
                {
                    toCheck = parent.IsVisible;
                    parent = parent.Parent as VisualElement;
                }

                return toCheck;
            }).Select<VisualElement, ITabStopElement>(y => y).ToList();
        }

        /// <summary>
        /// Backward moves use FindPreviousElement here; forward moves use the element's own
        /// FindNextElement extension.
        /// </summary>
        public static ITabStopElement FindNextElement(ITabStopElement element, bool forwardDirection, IDictionary<int, List<ITabStopElement>> tabIndexes, ref int tabIndex)
        {
            ITabStopElement nextElement;

            if (!forwardDirection)
            {
                nextElement = FindPreviousElement(element, tabIndexes, ref tabIndex);
            }
            else
            {
                nextElement = FindNextElementInternal(element, forwardDirection, tabIndexes, ref tabIndex);
            }
            return nextElement;
        }

        private static ITabStopElement FindNextElementInternal(ITabStopElement element, bool forwardDirection,
            IDictionary<int, List<ITabStopElement>> tabIndexes, ref int tabIndex)
        {
            return element.FindNextElement(forwardDirection, tabIndexes, ref tabIndex);
        }

        private static int GetTabIndex(ITabStopElement element)
        {
            return element.TabIndex;
        }

        private static SortedDictionary<int, List<ITabStopElement>> GetSortedTabIndexesOnParentPage(VisualElement element) => element.GetSortedTabIndexesOnParentPage();

        public static void Navigate(bool forwardDirection, VisualElement element)
        {
            Type[] controlWhiteList = new[]
            {
                typeof(FPEditorView),
                typeof(FPEntryView),
                typeof(FPDatePickerView),
                typeof(DateTimePicker),
                typeof(FPTimePickerView),
                typeof(VideoPicker),
                typeof(IListView),
                typeof(CheckBox),
                typeof(FPPickerView),
                typeof(FPButtonView),
                typeof(Switch)
            };
            // These groups are used only to detect a table layout; the table branch rebuilds its
            // groups from the table's cells.
            var tabIndexes = GetSortedTabIndexesOnParentPage(element);

            ITabStopElement control2Focus = null;

            // True when any layout renderer on the page directly holds an FPTableView and element
            // lies inside a table, in which case the groups are built from the table around element.
            if (tabIndexes.Any(kvp => kvp.Value.Where(c => c is LayoutRenderer)
                .Select(c => c as LayoutRenderer)
                .Any(lr => lr.Children.Any(child => child.GetType() == typeof(FPTableView))))
                && VisualTreeHelper.GetAncestor<FPTableView>(element) != null)
            {
                // Takes every view inside each FPViewCell of the enclosing table, keeps the listed
                // types and groups them by tab index; the enclosing table is known to exist here.
                var groupByIndex = GetVisibleControls(VisualTreeHelper
                    .GetAncestor<FPTableView>(element).Root.Where(x => x != null).ToList()
                    .SelectMany(y => y.SelectMany(z =>
                    {
                        var controlCollection = new List<View>();
                        if (z is FPViewCell cell)
                        {
                            controlCollection = VisualTreeHelper.GetDescendants<View>(cell.View).ToList();
                        }

                        return controlCollection;
                    })).Where(x => x != null).ToList().Where(v => controlWhiteList.Contains(v.GetType())))
                    .GroupBy(c => GetTabIndex(c))
                    .ToDictionary(g => g.Key, g => g.ToList());

                var tabIndex = GetTabIndex(element);

                control2Focus = FindNextElement(element, forwardDirection, groupByIndex, ref tabIndex);
            }
            else
            {
                var filteredTabIndexes =
                    tabIndexes.Select(x =>
                    {
                        var controls = GetVisibleControls(x.Value.Where(y => controlWhiteList.Contains(y.GetType())))
                            .Select(y => y).ToList();
                        return new KeyValuePair<int, List<ITabStopElement>>(x.Key, controls);
                    }).Where(x => x.Value.Count() > 0).ToList();

                var filteredTabIndexesAsDict = filteredTabIndexes.ToDictionary(x => x.Key, y => y.Value);

                var tabIndex = GetTabIndex(element);

                control2Focus = FindNextElement(element, forwardDirection, filteredTabIndexesAsDict, ref tabIndex);
            }

            if (control2Focus != null)
            {
                IAccessibilityHelper accessibilityHelper = Resolver.Resolve<IAccessibilityHelper>();

                var fpButtonViewElement = control2Focus as FPButtonView;

                // Buttons get accessibility focus on their containing StackLayout, and then also
                // the regular focus below.
                if (fpButtonViewElement != null)
                {
                    var parent = fpButtonViewElement.Parent as StackLayout;
                    if (parent != null)
                    {
                        AMSApp.Effects.ViewAccessibilityFocusEffect.CallDoAccessibilityFocus(parent, 0);
                    }
                }

                CheckBoxWithLabel checkBoxWithLabel = control2Focus as CheckBoxWithLabel;
                if (checkBoxWithLabel != null)
                {
                    // The inner CheckBox is taken to be the first child; when it is found, the
                    // method returns without calling Focus.
                    var checkBox = checkBoxWithLabel.Children[0] as CheckBox; 

                    if (checkBox != null)
                    {
                        AMSApp.Effects.ViewAccessibilityFocusEffect.CallDoAccessibilityFocus(checkBox, 0);
                        return;
                    }
                }

                //Default for all views where there are no special handling for accessibility
                (control2Focus as VisualElement)?.Focus();

                // A plain Focus call is not enough for a screen reader, so accessibility focus is
                // also requested while one is running.
                if (accessibilityHelper != null && accessibilityHelper.IsScreenReaderActive())
                {
                    AMSApp.Effects.ViewAccessibilityFocusEffect.CallDoAccessibilityFocus(control2Focus as BindableObject, 0);
                }
            }
        }

        /// <summary>
        /// The buttons are only shown while a screen reader is active; false when no
        /// IAccessibilityHelper is registered.
        /// </summary>
        public static bool AreNextAndPreviousButtonsVisible()
        {
            bool retVal = false;

            IAccessibilityHelper accessibilityHelper = Resolver.Resolve<IAccessibilityHelper>();

            if (accessibilityHelper != null)
            {
                retVal = accessibilityHelper.IsScreenReaderActive();
            }

            return retVal;
        }
    }
}
