using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    /// <summary>
    /// What the value stores of the layout pages share: the values of one record by layout field
    /// id, held in the record's ILayoutValues (one slot per layout field, in the order of
    /// LayoutFields); files picked for file fields wait beside them until the record is saved.
    /// Values the page's controls write raise no ValueChanged; values put back by Cancel do, so
    /// the controls show them again.
    /// </summary>
    public abstract class ValueStoreViewModel : IPersistableValueStore
    {
        private readonly Dictionary<int, int> _fieldIndexes = new Dictionary<int, int>();
        private readonly IDictionary<int, LayoutFieldRolePermission> _fieldPermissions;
        private readonly LayoutPermission _layoutPermission;
        private PageAction _pageAction;

        protected IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        protected DbAccessLayerContainer DALContainer { get; private set; }
        protected Layout Layout { get; private set; }
        protected Dictionary<int, MediaFile> Files { get; private set; }

        public event EventHandler<TypedEventArgs<int>> ValueChanged;

        protected ValueStoreViewModel(DbAccessLayerContainer dalContainer, IList<LayoutField> layoutFields, Layout layout, PageAction pageAction, IDictionary<int, LayoutFieldRolePermission> fieldPermissions)
        {
            DALContainer = dalContainer;
            LayoutFields = layoutFields.ToList();
            Layout = layout;
            _pageAction = pageAction;
            _fieldPermissions = fieldPermissions;
            Files = new Dictionary<int, MediaFile>();
            for (int i = 0; i < LayoutFields.Count; i++)
            {
                _fieldIndexes[LayoutFields[i].FieldId] = i;
            }
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                _layoutPermission = LayoutPermissionDB.GetPermissionByLayout(dal, layout.LayoutId, dalContainer.UserContext.Role);
            }
        }

        public IList<LayoutField> LayoutFields { get; private set; }
        public abstract ILayoutValues LayoutValues { get; }
        public abstract int CreatorId { get; }
        public abstract int ModifierId { get; }
        public abstract DateTime Date { get; }
        public abstract DateTime DateCreatedUTC { get; }
        public abstract DateTime DateModifiedUTC { get; }

        public PageAction PageAction
        {
            get { return _pageAction; }
            set
            {
                _pageAction = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// The layout's name when viewed; "New ..." or "Edit ..." while entered.
        /// </summary>
        public string Title => PageAction == PageAction.View ? LayoutHelper.GetName(Layout) : AssessmentHelper.GetLayoutPageTitle(AMSStrings, PageAction, Layout);

        public abstract bool CanDelete { get; }
        public abstract bool CanEdit { get; }
        public abstract bool CanAdd { get; }
        public virtual bool CanFollowUp => false;
        public bool CanCancel => true;

        /// <summary>
        /// Each store saves its whole record at once, so there is nothing more for "save all".
        /// </summary>
        public bool CanSaveAll => false;

        public abstract Task<SyncResult> Save(SaveOptions options);
        public abstract Task<IList<string>> Validate(SaveOptions options);
        public abstract Task<bool> Delete();

        /// <summary>
        /// Puts back the values as loaded (or last saved).
        /// </summary>
        protected abstract void Restore();

        public void Cancel()
        {
            Files.Clear();
            Restore();
            foreach (LayoutField field in LayoutFields)
            {
                ValueChanged?.Invoke(this, new TypedEventArgs<int>(field.FieldId));
            }
        }

        /// <summary>
        /// Where the layout's permissions apply, the role may edit records it created, about its
        /// own person, or of the groups of its own or other regions; elsewhere field permissions
        /// alone decide.
        /// </summary>
        protected bool MayEdit(int creatorId, int personId)
        {
            if (!LayoutDataAccess.SupportsLayoutPermissions((LayoutType)Layout.LayoutType))
                return true;
            int user = DALContainer.UserContext.User;
            return _layoutPermission != null &&
                ((_layoutPermission.CanEditIfCreatedByMe && creatorId == user)
                || (_layoutPermission.CanEditIfAboutMe && personId == user)
                || _layoutPermission.CanEditGroupsMyRegion
                || _layoutPermission.CanEditGroupsOtherRegions);
        }

        protected bool MayAdd()
        {
            return !LayoutDataAccess.SupportsLayoutPermissions((LayoutType)Layout.LayoutType) || (_layoutPermission != null && _layoutPermission.CanAdd);
        }

        /// <summary>
        /// The sport of the site, which formulas and validation read.
        /// </summary>
        protected static Sport GetSport(IDataAccess dal)
        {
            return SportOrm.FindAll(dal.Orm).FirstOrDefault();
        }

        private int IndexOf(int fieldId)
        {
            return _fieldIndexes.TryGetValue(fieldId, out int index) ? index : -1;
        }

        private bool IsPresent(int index)
        {
            return index >= 0 && LayoutValues.GetFieldIsPresent(index);
        }

        public int GetIntValue(int fieldId)
        {
            int index = IndexOf(fieldId);
            return IsPresent(index) ? LayoutValues.GetInt32Value(index) : 0;
        }

        public string GetStringValue(int fieldId)
        {
            int index = IndexOf(fieldId);
            return IsPresent(index) ? LayoutValues.GetStringValue(index) : string.Empty;
        }

        public bool GetBoolValue(int fieldId)
        {
            int index = IndexOf(fieldId);
            return IsPresent(index) && LayoutValues.GetBooleanValue(index);
        }

        public double GetDoubleValue(int fieldId)
        {
            int index = IndexOf(fieldId);
            return IsPresent(index) ? LayoutValues.GetDoubleValue(index) : 0;
        }

        public DateTime GetDateTimeValue(int field)
        {
            int index = IndexOf(field);
            return IsPresent(index) ? LayoutValues.GetDateTimeValue(index) : FP.UnknownDate;
        }

        public bool HasValue(int fieldId)
        {
            return Files.ContainsKey(fieldId) || IsPresent(IndexOf(fieldId));
        }

        public void SetValue(int fieldId, MediaFile file)
        {
            if (file == null)
                ClearValue(fieldId);
            else
                Files[fieldId] = file;
        }

        public void SetValue(int fieldId, int value)
        {
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetInt32Value(index, value);
        }

        public void SetValue(int fieldId, string value)
        {
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetStringValue(index, value);
        }

        public void SetValue(int fieldId, double value)
        {
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetDoubleValue(index, value);
        }

        public void SetValue(int fieldId, bool value)
        {
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetBooleanValue(index, value);
        }

        public void SetValue(int fieldId, DateTime value)
        {
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetDateTimeValue(index, value);
        }

        public void ClearValue(int fieldId)
        {
            Files.Remove(fieldId);
            int index = IndexOf(fieldId);
            if (index >= 0)
                LayoutValues.SetFieldIsPresent(index, false);
        }

        /// <summary>
        /// The role's level on a field; a field without a permission row is editable.
        /// </summary>
        public LayoutFieldRolePermissionLevel GetLevel(int fieldId)
        {
            return _fieldPermissions != null && _fieldPermissions.TryGetValue(fieldId, out LayoutFieldRolePermission permission)
                ? permission.PermissionLevel
                : LayoutFieldRolePermissionLevel.Full;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
