/*
 * Plain holder for one setting row, with typed value slots plus a control type and width. By
 * default it is a button with no fixed width.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
  public class SettingItem : ISettingItem
  {

    public SettingItem()
    {
      Description = string.Empty;
      BooleanValue = false;
      Int32Value = 0;
      StringValue = string.Empty;
      ListValues = new List<IListItem>();
      SelectedListValue = null;
      ControlType = FPControlType.Button;
      // Value starts as the numeric Button control type, matching ControlType.
      Value = (int)FPControlType.Button;
      ControlWidth = -1d;
    }

    public int Value { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// True only when ControlWidth is zero or more, so the default -1 means not fixed.
    /// </summary>
    public bool IsFixedWidth
    {
      get { return ControlWidth >= 0d; }
    }
    public bool BooleanValue { get; set; }
    public DateTime DateTimeValue { get; set; }
    public int Int32Value { get; set; }
    public string StringValue { get; set; }
    public List<IListItem> ListValues { get; set; }
    public IListItem SelectedListValue { get; set; }
    public FPControlType ControlType { get; set; }
    public double ControlWidth { get; set; }
    /// <summary>
    /// Always empty.
    /// </summary>
    public string IsValid
    {
      get { return string.Empty; }
    }
    public FPValueType ValueType { get; set; }
  }
}
