/*
 * A FastCell whose initialize and setup steps are empty, so preparing or rebinding it changes
 * nothing.
 */
namespace AMSApp.Renderers
{
    public class FPFastCell : FastCell
    {
        public FPFastCell()
        {
        }

        protected override void InitializeCell()
        {
        }

        protected override void SetupCell(bool isRecycled)
        {
        }
    }
}
