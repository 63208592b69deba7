/*
 * Holds grouped list items for a picking screen. A view calls SelectItemCommand with the chosen
 * item, and the item is passed on to ItemSelected subscribers. Items, IsBusy and CancelText raise
 * PropertyChanged so bound views refresh. When IsFormSheet is set, back navigation closes the
 * modal form sheet through NavigationManager.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;


namespace AMSApp.ViewModels
{
    public class VideoUrlRequestResult
    {
        public VideoUrlRequestItem Item { get; set; }
        public string Url { get; set; }
    }

    public class SelectItemViewModel : System.ComponentModel.INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Both dependencies are resolved once, when the view model is constructed.
        /// </summary>
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        public FenlaNor.AMS.App.IAMSStrings _amsStrings = Resolver.Resolve<FenlaNor.AMS.App.IAMSStrings>();
        IList<IGrouping<string, IListItem>> _items;
        bool _isBusy;
        public INavigationManager NavigationManager { get; set; }
        public delegate void ItemSelectedEventHandler(object sender, TypedEventArgs<IListItem> e);
        public bool HasPortraits { get; set; }
        public bool IsFormSheet { get; set; }
        public event ItemSelectedEventHandler ItemSelected;
        public DbAccessLayerContainer DALContainer { get; set; }

        public IList<IGrouping<string, IListItem>> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged();
            }
        }
        public bool HasItems => Items.Count > 0;
        public string SearchBarText => _amsStrings.SearchBar;
        public string Title { get; set; }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }
        ICommand _selectItemCommand;
        public ICommand SelectItemCommand
        {
            get
            {
                // The command is built the first time it is read and then reused. The argument
                // must be an IListItem, or the cast throws. CanExecute always returns true.
                return _selectItemCommand ??
                       (_selectItemCommand = _commandFactory.Create(_ => { if (ItemSelected != null) ItemSelected(this, new TypedEventArgs<IListItem>((IListItem)_)); }, _ => true));
            }
        }
        string _cancelText;
        public string CancelText
        {
            get
            {
                return _cancelText;
            }
            set
            {
                _cancelText = value;
                OnPropertyChanged();
            }
        }
        void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from leaving a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public SelectItemViewModel(DbAccessLayerContainer dalContainer, string title, IList<IGrouping<string, IListItem>> items)
        {
            Title = title;
            // Setting Items through the property raises PropertyChanged, which reaches only
            // handlers subscribed inside the constructor.
            Items = items;
            DALContainer = dalContainer;
        }

        public bool HasImages { get; set; }

        /// <summary>
        /// Groups results by Url and adds a 0 for each occurrence, so a list's count is how many
        /// results share that URL. For example, three results with URLs a, a, b give a→{0,0} and
        /// b→{0}.
        /// </summary>
        static Dictionary<string, List<double>> GetDictionary(IEnumerable<VideoUrlRequestResult> items)
        {
            var dictionary = new Dictionary<string, List<double>>();
            foreach (var x in items)
            {
                if (dictionary.ContainsKey(x.Url))
                {
                    dictionary[x.Url].Add(0);
                    continue;
                }
                dictionary[x.Url] = new List<double> { 0 };
            }
            return dictionary;
        }


        public async Task OnGoBack(OnBackEventArgs args)
        {
            // Acts only for form sheets whose back action no other handler has already cancelled.
            // Setting Cancel stops the default back navigation, so the sheet is closed only once,
            // by the pop. NavigationManager must be set by then.
            if (IsFormSheet && !args.Cancel)
            {
                args.Cancel = true;
                await NavigationManager.GetNavigation().PopModalFormSheetAsync();
            }
        }
    }
}
