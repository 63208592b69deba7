/*
 * Adapts a ReportCustomFilterItem into a checkable selection-checkbox entry. Its text and value
 * are read through from the wrapped item, while the checked state is kept here. Every other
 * display property is fixed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.ReportEngine;

namespace AMSApp.Helpers
{
    public class ReportCustomFilterCheckableItem : IntCheckableItem, IGenericCheckableItem<int>
    {
        /// <summary>
        /// Text and Value are read from this item on each access rather than copied at
        /// construction.
        /// </summary>
        private ReportCustomFilterItem _item;

        private bool _checked;

        public string Description => string.Empty;

        public bool IsEnabled
            => true;

        public ReportCustomFilterCheckableItem(ReportCustomFilterItem value)
        {
            _item = value;
        }

        public int BackgroundColorArgb => FPColor.White;

        public int TextColorArgb => FPColor.Black;        

        /// <summary>
        /// CallerMemberName supplies the caller's member name when no name is passed. Checked
        /// passes its name explicitly.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool HasImage => false;


        public CheckableItemType Type => CheckableItemType.SelectionCheckBox;

        public string Text => _item.Text;

        public int Value => _item.Value;

        public bool Checked
        {
            get => _checked;
            // The event is raised on every assignment, even when the value is unchanged.
            set
            {
                _checked = value;
                OnPropertyChanged(nameof(Checked));
            }
        }
        public string Image => string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

    }


}
