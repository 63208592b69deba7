/*
 * Lets a keyboard grid read or toggle the safe-area flag of the nearest FPContentPage above it in
 * the visual tree.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class KeyboardView : Grid
    {
        public void SetAncestorPageSafeArea(bool useSafeArea)
        {
            FPContentPage AncestorPage = GetAncestorFPContentPage();

            // When the view is not inside such a page, for example before it is attached, nothing
            // changes.
            if (AncestorPage != null)
            {
                AncestorPage.UseSafeArea = useSafeArea;
            }
        }

        public bool GetAncestorPageSafeArea()
        {
            FPContentPage AncestorPage = GetAncestorFPContentPage();
            // With no ancestor page, the view reports false, as if the safe area were off.
            if (AncestorPage == null)
                return false;

            return AncestorPage.UseSafeArea;
        }

        /// <summary>
        /// Walks the Parent chain upward from this view and returns the first FPContentPage found,
        /// or null when the chain ends first.
        /// </summary>
        private FPContentPage GetAncestorFPContentPage()
        {
            FPContentPage ancestorPage = null;
            Element element = this.Parent;
            while (element != null && ancestorPage == null)
            {
                if (element is FPContentPage thisPage)
                {
                    ancestorPage = thisPage;
                    break;
                }

                element = element.Parent;
            }
            return ancestorPage;
        }
    }
}
