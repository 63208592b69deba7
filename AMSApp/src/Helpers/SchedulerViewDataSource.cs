/*
 * Describes one scheduler row: a name, a key, its element collection and styling values. The
 * constructor sets gray borders of thickness 1, a black title on white, an empty name and an empty
 * collection. Only Name raises PropertyChanged.
 */
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace AMSApp.Helpers
{
  public class SchedulerViewDataSource : ISchedulerViewDataSource, INotifyPropertyChanged
  {

    public SchedulerViewDataSource()
    {
      RowBorderThickness = 1;
      RowBorderColor = FPColor.Gray;
      TitleBorderThickness = 1;
      TitleBorderColor = FPColor.Gray;
      // Adding or removing elements notifies through the ObservableCollection itself, but
      // assigning a new ItemsSource raises nothing.
      ItemsSource = new ObservableCollection<ISchedulerElement>();
      Name = string.Empty;
      TitleColor = FPColor.Black;
      TitleBackgroundColor = FPColor.White;
    }


    private string _name;
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value; OnPropertyChanged(nameof(Name));
      }
    }


    public ConversationsViewModel.SchedulerElementKey Value { get; set; }

    /// <summary>
    /// Not set by the constructor, so it stays 0.
    /// </summary>
    public int RowBackColor { get; set; }
    public ObservableCollection<ISchedulerElement> ItemsSource { get; set; }

    public int TitleColor { get; set; }
    public int TitleBackgroundColor { get; set; }
    public int TitleBorderThickness { get; set; }
    public int TitleBorderColor { get; set; }
    public int RowBorderThickness { get; set; }
    public int RowBorderColor { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
