/*
 * Caches one person's injury status color, fetching it lazily through the consultation list view
 * model and raising change notification so bound views re-read it. The value -1 means not yet
 * loaded, so Reload computes on first use or when forced, and otherwise keeps the cached color.
 */
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.AMSData;
using AMSApp.ViewModels;
using DalneTor.Drawing;

namespace AMSApp.Helpers
{
    public class InjuryStatusCache : INotifyPropertyChanged
    {
        #region Vars
        private int _color;
        private int _personId;
        private Dictionary<int, InjuryCode> _injuryCodes;
        #endregion

        #region Constructor
        public InjuryStatusCache(int personId, Dictionary<int, InjuryCode> injuryCodes)
        {
            _injuryCodes = injuryCodes;
            _color = -1;
            _personId = personId;
        }
        #endregion

        #region Event Handler
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local means a subscriber removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler changed = PropertyChanged;

            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Properties
    public int InjuryStatusColor { get { return _color; } }
        #endregion

        #region Methods
        public void Reload(IDataAccess dal, UserContextRoleMember userContextRoleMember, SiteParametersContext store, bool force)
        {
            if (_color == -1 | force)
            {
                _color = ConsultationListPageViewModel.GetInjuryStatusColor(dal, userContextRoleMember, store, _personId, _injuryCodes);
            }

            // Raised on every call, even when the cached value was kept.
            OnPropertyChanged("InjuryStatusColor");
        }
        #endregion
    }
}
