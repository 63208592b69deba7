/*
 * Adapts a MedicalEvent for display in a list. The text is the linked person's name, the
 * description is the injury date, the image is that person's portrait, and the value is the event
 * id. Colours and the view, edit and delete flags are fixed.
 */
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.SC;
using System;

namespace AMSApp.Helpers
{
    public class MedicalEventListItem : ExtendedIListItem
	{
        private StoredFileImageUrlResolver _resolver;
	    private Person _person;

        public bool CanEdit => false;
        public bool IsEnabled => true;
        public IFPImageSource ImageSource => null;

        public MedicalEvent Item { get; set; }

        public MedicalEventListItem(MedicalEvent item, StoredFileImageUrlResolver resolver, Person person)
        {
            _person = person;
            Item = item;
            _resolver = resolver;
        }

        public string Text => PersonHelper.GetName(_person);
        public int Value => Item.MedicalEventId;
	    public string Tooltip => String.Empty;

        public int BackgroundColorArgb => FPColor.White;
        public int ForegroundColorArgb => FPColor.Black;
        public int SelectedBackgroundColorArgb => FPColor.LightBlue;
        public int SelectedForegroundColorArgb => FPColor.White;
        /// <summary>
        /// When no person is given, FP.UnknownId is passed to the resolver in place of a portrait
        /// file id, so the resolver decides what path a missing portrait yields.
        /// </summary>
        public string ImageUrl => _resolver.GetImagePathFromStoredFileId(_person?.PortraitSquareFileId ?? FP.UnknownId);
        /// <summary>
        /// The "d" format gives the current culture's short date pattern with no time part.
        /// </summary>
        public string Description => Item.InjuryDateTime.ToString("d");

        public bool CanView => false;
        public bool CanDelete => false;

        public ListItemType ItemType => ListItemType.MedicalEvent;
        public bool HasProgress => false;

        public void Dispose()
        {

        }
    }
}
