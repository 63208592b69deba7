/*
 * Visible range reported after a scroll; each index stays -1 until set.
 */
namespace AMSApp.Helpers
{
  public class ScrolledEventArgs
  {
    public int FirstVisibleItemIndex { get; set; } = -1;
    public int CenterItemIndex { get; set; } = -1;
    public int LastVisibleItemIndex { get; set; } = -1;
  }
}
