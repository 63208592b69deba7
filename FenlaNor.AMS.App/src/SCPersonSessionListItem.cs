/*
 * Wraps one SCPersonSession as a read-only list row that carries a title, a description, an image
 * URL and colours. The static Create factory finds the title and image in lookup dictionaries,
 * choosing between a person and a group calendar by the session's EntityType. It then builds the
 * description from the session name and a when-text. The mutable properties raise PropertyChanged
 * so a bound view can refresh, and the behaviour flags return fixed answers, except CanDelete.
 */
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenlaNor.AMS.App
{
    public class SCPersonSessionListItem : ExtendedIListItem, IListItem
    {
        /// <summary>
        /// Backing values for Text, Description and ImageUrl; the constructor sets them directly,
        /// so no change events fire during construction.
        /// </summary>
        private string _text;
        private string _description;        
        private string _imageUrl;

        public bool CanEdit
        {
            get { return false; }
        }

        public bool IsEnabled { get { return true; } }

        public IFPImageSource ImageSource
        {
            get { return null; }
        }

        public SCPersonSession PersonSession { get; set; }

        /// <summary>
        /// Each colour starts from an FPColor default, and its setter raises PropertyChanged only
        /// when the new value differs from the stored one.
        /// </summary>
        private int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
        private int _foregroundColorArgb = FPColor.DefaultTextColor;
        private int _selectedBackgroundColorArgb = FPColor.LightBlue;
        private int _selectedForegroundColorArgb = FPColor.White;

        public SCPersonSessionListItem(SCPersonSession personSession, string text, string description, string imageUrl)
        {            
            PersonSession = personSession;
            _text = text;            
            _description = description;            
            _imageUrl = imageUrl;            
        }                

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation. CallerMemberName fills the name when none
        /// is passed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Both lookups use personSession.PersonId as the key. If the EntityType matches neither
        /// branch, or the key is missing from its dictionary, name and imageUrl stay empty strings
        /// and the item is still built.
        /// </summary>
        public static SCPersonSessionListItem Create(SCPersonSession personSession,
            Dictionary<int, Person> personDictionary, Dictionary<int, SCGroupCalendar> groupCalendarDictionary,
            IAMSStrings amsStrings,
            StoredFileImageUrlResolver imageUrlResolver)
        {
            string name = string.Empty;
            string imageUrl = string.Empty;

            if (personSession.EntityType == (int)SCPersonSessionEntityType.Person)
            {
                Person person;
                if (personDictionary.TryGetValue(personSession.PersonId, out person))
                {
                    name = PersonHelper.GetName(person);
                    imageUrl = imageUrlResolver.GetImagePathFromStoredFileId(person.PortraitSquareFileId);
                }
            }
            else
            {
                SCGroupCalendar groupCalendar;
                // The group-calendar type is checked explicitly here, so any other EntityType
                // value leaves name and image empty.
                if (personSession.EntityType == (int)SCPersonSessionEntityType.GroupCalendar && groupCalendarDictionary.TryGetValue(personSession.PersonId, out groupCalendar))
                {
                    name = groupCalendar.Name;
                    imageUrl = imageUrlResolver.GetImagePathFromStoredFileId(groupCalendar.Image);
                }
            }

            // The description is the session name, a " - " separator, then the text from
            // SCHelper.GetWhenText; a session named "Yoga" gives "Yoga - " followed by that text.
            string description = personSession.Name + " - " + SCHelper.GetWhenText(amsStrings, personSession.DateSession, personSession.DateSessionEnd, personSession.DateSession, personSession.TimeMinutes);

            return new SCPersonSessionListItem(personSession, name, description, imageUrl);
        }

        public bool HasProgress => false;

        public ListItemType ItemType => ListItemType.PersonSession;

        public string Text
        {
            get { return _text; }
            // Unlike the colour setters, this raises PropertyChanged on every assignment, even
            // when the value is unchanged; ImageUrl behaves the same way.
            set { _text = value; OnPropertyChanged(nameof(Text)); }
        }
        /// <summary>
        /// Value and Tooltip read through PersonSession on each access, so replacing PersonSession
        /// changes them without raising any event.
        /// </summary>
        public int Value { get { return PersonSession.PersonSessionId; } }
        public string Tooltip { get { return PersonSession.Description; } }

        public int BackgroundColorArgb
        {
            get { return _backgroundColorArgb; }
            set
            {
                if (_backgroundColorArgb != value)
                {
                    _backgroundColorArgb = value;
                    OnPropertyChanged(nameof(BackgroundColorArgb));
                }
            }
        }

        public int ForegroundColorArgb
        {
            get { return _foregroundColorArgb; }
            set
            {
                if (_foregroundColorArgb != value)
                {
                    _foregroundColorArgb = value;
                    OnPropertyChanged(nameof(ForegroundColorArgb));
                }
            }
        }

        public int SelectedBackgroundColorArgb
        {
            get { return _selectedBackgroundColorArgb; }
            set
            {
                if (_selectedBackgroundColorArgb != value)
                {
                    _selectedBackgroundColorArgb = value;
                    OnPropertyChanged(nameof(SelectedBackgroundColorArgb));
                }
            }
        }

        public int SelectedForegroundColorArgb
        {
            get { return _selectedForegroundColorArgb; }
            set
            {
                if (_selectedForegroundColorArgb != value)
                {
                    _selectedForegroundColorArgb = value;
                    OnPropertyChanged(nameof(SelectedForegroundColorArgb));
                }
            }
        }

        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; OnPropertyChanged(nameof(ImageUrl)); }
        }

        public string Description { get { return _description; } }

        /// <summary>
        /// Deletion is offered only when DbAccessLayer.IsForInsert returns true for this session's
        /// id; the result is recomputed on each read.
        /// </summary>
        public bool CanDelete => DbAccessLayer.IsForInsert(PersonSession.PersonSessionId);

        public bool CanView => true;
    }


}
