/*
 * Scroll request whose indexes default to -1, with animation on unless cleared.
 */
using System;

namespace AMSApp.Helpers
{
  public class ScrollToParams
  {
    public int Index { get; set; } = -1;
    public int GroupIndex { get; set; } = -1;
    public bool Animate { get; set; } = true;
    public FPScrollToPosition Position { get; set; }
  }
}
