/*
 * Presents one assessment as an item in a list. It holds a description, the assessment metadata,
 * the creator's name and the assessed entities. The display text joins the entity names, the
 * item's value is the assessment's TestId, and the image comes from the first entity. Four colour
 * properties raise PropertyChanged only when their value really changes. Whether the item can be
 * deleted is asked of DbAccessLayer for the TestId each time CanDelete is read.
 */
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenlaNor.AMS.App
{
    public sealed class AssessmentItem : ExtendedIListItem, IListItem, IGenericListItem<int>, IListItemBase, INotifyPropertyChanged
    {
        #region Fields

        private string _description;

        private FenlaNor.AMS.Metadata.Assessment _assessment;

        private string _creatorName;
        

        #endregion

        #region Constructor

        public bool CanEdit
        {
            get { return false; }
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public FenlaNor.AMS.Metadata.Assessment Assessment
        {
            get
            {
                return _assessment;
            }
        }

        public bool HasProgress
        {
            get { return false; }
        }

        public string CreatorName
        { get { return _creatorName; } }
       
        /// <summary>
        /// Text and ImageUrl read this list on every access, so it must be non-null by then;
        /// otherwise the foreach or the Count call throws NullReferenceException.
        /// </summary>
        public List<AssessmentEntity> Entities { get; set; }

        /// <summary>
        /// Colours start from the FPColor defaults and change only through the setters below, which
        /// raise PropertyChanged.
        /// </summary>
        int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
        int _foregroundColorArgb = FPColor.DefaultTextColor;

        int _selectedBackgroundColorArgb = FPColor.LightBlue;
        int _selectedForegroundColorArgb = FPColor.White;

        public AssessmentItem(string description, FenlaNor.AMS.Metadata.Assessment assessment,
            string creatorName, List<AssessmentEntity> entities)
        {
            _description = description;
            _assessment = assessment;

            _creatorName = creatorName;
            Entities = entities;

        }

        /// <summary>
        /// Null or empty names are skipped, and the separator is set only after the first name is
        /// added, so there is no leading comma; for names "A", "", "B" the result is "A, B".
        /// </summary>
        public static string GetAssessmentText(List<AssessmentEntity> entities)
        {
            StringBuilder builder = new StringBuilder();
            string separator = string.Empty;
            foreach (AssessmentEntity entity in entities)
            {
                if (!string.IsNullOrEmpty(entity.Name))
                {
                    builder.Append(separator).Append(entity.Name);
                    separator = ", ";
                }
            }
            return builder.ToString();
        }

        #region IListItem Implementation

        /// <summary>
        /// Comma-separated names of the assessed entities, or "NA" if there are none
        /// </summary>
        public string Text
        {
            get
            {
                // The text is empty when there are no entities or every name is empty, and then
                // the item shows "NA".
                string text = GetAssessmentText(Entities);
                if (string.IsNullOrEmpty(text))
                {
                    text = "NA";
                }
                return text;
            }
        }

        /// <summary>
        /// Test Id of the assessment
        /// </summary>
        public int Value
        {
            get
            {
                // Assessment comes only from the constructor, so it must have been given non-null
                // for this to work.
                return Assessment.TestId;
            }
        }

        public string Tooltip
        {
            get
            {
                return string.Empty;
            }
        }

        public int BackgroundColorArgb
        {
            get { return _backgroundColorArgb; }
            set
            {
                // The equality guard stops the event from firing when the same colour is set
                // again, so bound views refresh only on a real change.
                if (_backgroundColorArgb != value)
                {
                    _backgroundColorArgb = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }
        #endregion


        #region INotifyPropertyChanged implementation

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from the
        /// BackgroundColorArgb setter raises the event with "BackgroundColorArgb".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Public properties

        public string ImageUrl
        {
            get
            {
                string url = string.Empty;
                // Only the first entity's image is used, and an empty list gives an empty string,
                // not null.
                if (Entities.Count > 0)
                {
                    url = Entities[0].ImageUrl;
                }
                return url;
            }
        }

        public string Description
        { get { return _description; } }


        #endregion

        #region Public Methods

        public bool CanDelete
        { get { return DbAccessLayer.IsForInsert(Assessment.TestId); } }

        public bool CanView
        {  get { return true; } }

        #endregion


        #region IListItem Implementation

        public ListItemType ItemType
        { get { return ListItemType.Assessment; } }

        /// <summary>
        /// Returns null, while ImageUrl carries the first entity's image path.
        /// </summary>
        public IFPImageSource ImageSource
        { get { return null; } }

        #endregion

    }


}
