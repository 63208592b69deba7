/*
 * Shows a horizontal row with a "Choose File" media picker followed by a button that shows the
 * chosen file's name. The selected file is held by the picker. When the picker reports a MediaFile
 * change, the button text is updated and the button's command parameter is reset to FP.UnknownId.
 */
using DalneTor.Core;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using System.ComponentModel;
using System.IO;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPAttachmentView : StackLayout
    {
        public const string NoFileChosenText = "No file chosen";
        public const string ChooseFileText = "Choose File";

        /// <summary>
        /// Stored on the picker, not on this view; the picker's own change notification is what
        /// updates the button text.
        /// </summary>
        public MediaFile MediaFile
        {
            get { return Picker.MediaFile; }
            set
            {
                Picker.MediaFile = value;
                OnPropertyChanged(nameof(MediaFile));
            }
        }

        /// <summary>
        /// Stored on the button; it is overwritten with FP.UnknownId each time the picker's file
        /// changes.
        /// </summary>
        public object CommandParameter
        {
            get { return Button.CommandParameter; }
            set
            {
                Button.CommandParameter = value;
                OnPropertyChanged(nameof(CommandParameter));
            }
        }

        public FPButtonView Button { get; set; }
        public FPMediaPickerView Picker { get; set; }

        public FPAttachmentView()
        {
            Button = new FPButtonView { HorizontalOptions = LayoutOptions.FillAndExpand, Text = NoFileChosenText, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.FillAndExpand };
            Picker = new FPMediaPickerView { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand, Text = ChooseFileText, BackgroundColor = Color.LightGray, BorderColor = Color.Gray, BorderWidth = 1, TextColor = Color.Black, Padding = new Thickness(8, 0) };
            Picker.PropertyChanged += Picker_PropertyChanged;
            Spacing = 4;
            Orientation = StackOrientation.Horizontal;
            Children.Add(Picker);
            Children.Add(Button);
        }

        private void Picker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof(MediaFile) is "MediaFile", matching the picker's property name. A null file
            // shows "No file chosen"; otherwise only the file name is shown, so a path ending in
            // "docs/report.pdf" shows "report.pdf".
            if (e.PropertyName == nameof(MediaFile))
            {
                Button.Text = MediaFile == null ? NoFileChosenText : Path.GetFileName(MediaFile.Path);
                CommandParameter = FP.UnknownId;
            }
        }
    }
}
