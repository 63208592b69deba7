/*
 * Checkable item kinds: checkbox, select-all entry or radio button, numbered from 1.
 */
namespace AMSApp.ViewModels
{
    public enum CheckableItemType
    {
        SelectionCheckBox = 1,
        SelectAll = 2,
        SelectionRadioButton = 3
    }
}
