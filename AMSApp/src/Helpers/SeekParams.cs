/*
 * Seek request: a target time and whether to skip it during a seek.
 */
namespace AMSApp.Helpers
{
  public class SeekParams
  {
    public double Time { get; set; }
    public bool IgnoreIfSeeking { get; set; }
  }
}
