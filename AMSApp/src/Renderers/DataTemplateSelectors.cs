/*
 * Data template selectors for Xamarin.Forms lists, each choosing among template properties that
 * are set from outside, usually in XAML. Each selector's OnSelectTemplate is called per item, and
 * the choice rests on the item's runtime type, a flag or value on it, or the container's binding
 * context. A CollectionView subclass with no added behaviour sits alongside.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.Checkable;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using System;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class HideEmptyGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmptyTemplate { set; get; }
        public DataTemplate DefaultTemplate { set; get; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The direct cast throws for non-string items; a null item casts to null and so gets
            // EmptyTemplate, as does an empty string.
            string group = (string)item;

            if (!string.IsNullOrEmpty(group))
                return DefaultTemplate;

            return EmptyTemplate;
        }
    }

    public class MatchItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GenericTemplate { get; set; }
        public DataTemplate CricketTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item != null)
            {
                // Any non-null item must be a MatchItem or this cast throws; a null item skips the
                // check and gets GenericTemplate.
                var match = (MatchItem)item;

                if (match.IsCricket)
                {
                    return CricketTemplate;
                }
            }

            return GenericTemplate;
        }
    }

    public class ResourcesDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FileTemplate { get; set; }
        public DataTemplate FolderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Anything that is not a StoredFileListItem, including null, is shown with
            // FolderTemplate.
            return (item is StoredFileListItem) ? FileTemplate : FolderTemplate;
        }
    }

    public class SelectItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextCellTemplate { set; get; }
        public DataTemplate ImageCellTemplate { set; get; }
        public DataTemplate PortraitCellTemplate { set; get; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // ImageCellTemplate is the fallback when the container's binding context is not a
            // SelectItemViewModel; otherwise the choice comes from that view model rather than the
            // item, so every row in one container gets the same template.
            DataTemplate selectedTemplate = ImageCellTemplate;

            if (container.BindingContext is SelectItemViewModel vm)
            {
                // Portraits win over images: a view model with both flags set gets
                // PortraitCellTemplate.
                if (vm.HasPortraits)
                    selectedTemplate = PortraitCellTemplate;
                else if (vm.HasImages)
                    selectedTemplate = ImageCellTemplate;
                else
                    selectedTemplate = TextCellTemplate;
            }

            return selectedTemplate;
        }
    }

    public class SelectableItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RadioButtonTemplate { set; get; }
        public DataTemplate SelectAllTemplate { set; get; }
        public DataTemplate CheckBoxTemplate { set; get; }
        public DataTemplate PersonCheckBoxTemplate { set; get; }
        public DataTemplate TextTemplate { set; get; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item != null)
            {
                // A non-null item that does not implement ICheckableItem makes this cast throw.
                var vm = (ICheckableItem)item;

                switch (vm.Type)
                {
                    case CheckableItemType.SelectionCheckBox:
                        // Only these three types get the person layout; other selection checkboxes
                        // use CheckBoxTemplate.
                        if (item is PersonCheckableItem || item is OfficialCheckableItem || item is PlayerCheckableItem)
                            return PersonCheckBoxTemplate;

                        return CheckBoxTemplate;

                    case CheckableItemType.SelectAll:
                        return SelectAllTemplate;

                    case CheckableItemType.SelectionRadioButton:
                        return RadioButtonTemplate;
                }
            }

            // Reached for a null item or for any Type value not matched by the three cases above.
            return null;
        }
    }

    public class TileItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate ReportTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            DataTemplate template = DefaultTemplate;

            // Items that are not ReportItemViewModel, or whose Model is null, keep
            // DefaultTemplate.
            if ((item as ReportItemViewModel)?.Model != null)
            {
                template = ReportTemplate;
            }

            return template;
        }
    }

    /// <summary>
    /// Adds nothing to CollectionView; the empty constructor only runs the base one.
    /// </summary>
    public class CustomCollectionView : CollectionView
    {
        public CustomCollectionView()
        {
        }
    }
}
