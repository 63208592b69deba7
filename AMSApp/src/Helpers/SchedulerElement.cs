/*
 * Holds one timed block for a scheduler view: its row, start and end, title, tooltip, colors and
 * key. Setting Start, End, Title, Tooltip or Row raises PropertyChanged. The colors and Id raise
 * nothing. The constructor goes through those setters, but no handler can be attached yet.
 */
using System;
using System.ComponentModel;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
  public class SchedulerElement : ISchedulerElement, INotifyPropertyChanged
  {

    public int BackgroundColor { get; set; }

    private DateTime _start;
    private DateTime _end;

    private string _tooltip;

    private IPlaylistRow _row;

    public IPlaylistRow Row
    {
      get { return _row; }
      set
      {
        _row = value;
        OnPropertyChanged(nameof(Row));
      }
    }

    public int TextColor { get; set; }

    /// <summary>
    /// Start and End are stored as given, with no check that end follows start.
    /// </summary>
    public SchedulerElement(IPlaylistRow row, DateTime start, DateTime end, string title, int color, string tooltip, ConversationsViewModel.SchedulerElementKey id, int textColor)
    {
      TextColor = textColor;
      Id = id;
      Tooltip = tooltip;
      BackgroundColor = color;
      Row = row;
      Title = title;
      Start = start;
      End = end;
    }

    #region ISchedulerElement

    public DateTime Start
    {
      get { return _start; }
      set
      {
        _start = value;
        OnPropertyChanged(nameof(Start));
      }
    }

    public DateTime End
    {
      get { return _end; }
      set
      {
        _end = value;
        OnPropertyChanged(nameof(End));
      }
    }
    public ConversationsViewModel.SchedulerElementKey Id { get; set; }

    private string _title;
    public string Title
    {
      get { return _title; }
      set
      {
        _title = value;
        OnPropertyChanged(nameof(Title));
      }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set
      {
        _tooltip = value;
        OnPropertyChanged(nameof(Tooltip));
      }
    }

    #endregion ISchedulerElement

    #region INPC

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion INPC        
  }
}
