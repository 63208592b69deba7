/*
 * Wraps a Xamarin.Forms INavigation assigned through the Navigation property and forwards every
 * navigation call and stack query to it unchanged, so Navigation must be set before any member is
 * used. The one addition is PopModalFormSheetAsync, which also broadcasts a NavigationMessage
 * through MessagingCenter under the message name "popped".
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using AMSApp.Helpers;

namespace AMSApp.Shared
{
    public class NavigationMessage
	{
        /// <summary>
        /// Not set by the message this class sends, so subscribers to "popped" receive null here.
        /// </summary>
        public object Parameter { get; set; }
    }

    public class FPNavigation : IFPNavigation, INavigation
    {
        public INavigation Navigation { get; set; }

        public Task<Page> PopModalFormSheetAsync()
        {
            var lastPage = Navigation.PopModalAsync();

            // Sent as soon as the pop starts, before the returned task completes, so subscribers
            // may run while the modal page is still on the stack.
            MessagingCenter.Send(new NavigationMessage(), "popped");

            return lastPage;
        }

        public Task PushModalFormSheetAsync(Page page)
        {
            // Unlike the pop, pushing a form sheet sends no message.
            return Navigation.PushModalAsync(page);
        }

        public Task<Page> PopAsync()
        {
            return Navigation.PopAsync();
        }

        public Task<Page> PopModalAsync()
        {
            return Navigation.PopModalAsync();
        }

        public Task PopToRootAsync()
        {
            return Navigation.PopToRootAsync();
        }

        public Task PushAsync(Page page)
        {
            return Navigation.PushAsync(page);
        }

        public Task PushModalAsync(Page page)
        {
            return Navigation.PushModalAsync(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            Navigation.InsertPageBefore(page, before);
        }

        public IReadOnlyList<Page> ModalStack
        {
            get
            {
                // Returns the wrapped object's list, not a copy taken here.
                return Navigation.ModalStack;
            }
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get
            {
                return Navigation.NavigationStack;
            }
        }

        public Task<Page> PopAsync(bool animated)
        {
            return Navigation.PopAsync(animated);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            return Navigation.PopModalAsync(animated);
        }

        public Task PopToRootAsync(bool animated)
        {
            return Navigation.PopToRootAsync(animated);
        }

        public Task PushAsync(Page page, bool animated)
        {
            return Navigation.PushAsync(page, animated);
        }

        public Task PushModalAsync(Page page, bool animated)
        {
            return Navigation.PushModalAsync(page, animated);
        }

        public void RemovePage(Page page)
        {
            Navigation.RemovePage(page);
        }
    }
}
