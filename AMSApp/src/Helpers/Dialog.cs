/*
 * Adapts a Xamarin.Forms Page to IDialog by forwarding each alert, action sheet and prompt call to
 * the page and returning its task. The prompt first converts the app's Keyboard value into the
 * Forms keyboard. DialogFactory wraps the given page in a new adapter on each call.
 */
using FenlaNor.AMS.Xamarin.Core;
using System.Threading.Tasks;
using Xamarin.Forms;
using Keyboard = FenlaNor.AMS.Xamarin.Core.Keyboard;

namespace AMSApp.Helpers
{
    public class Dialog : IDialog
    {
        /// <summary>
        /// Every dialog opened through this adapter is shown by this page.
        /// </summary>
        private Page _page;
        public Dialog(Page page)
        {
            _page = page;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _page.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return _page.DisplayAlert(title, message, accept, cancel);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string desctruction, params string[] buttons)
        {
            return _page.DisplayActionSheet(title, cancel, desctruction, buttons);
        }

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, int maxLength = -1, Keyboard keyboard = Keyboard.Default, string initialValue = "")
        {
            // Every argument except the keyboard is passed through unchanged, including maxLength.
            return _page.DisplayPromptAsync(title, message, accept, cancel, placeholder, maxLength, TranslateKeyboard(keyboard), initialValue);
        }

        /// <summary>
        /// Each listed app keyboard value maps to the Forms keyboard of the same name. Any other
        /// value keeps the initial Default, so an added enum member falls back silently rather than
        /// throwing.
        /// </summary>
        public static Xamarin.Forms.Keyboard TranslateKeyboard(Keyboard value)
        {
            var k = Xamarin.Forms.Keyboard.Default;
            switch(value)
            {
                case Keyboard.Default:
                    k = Xamarin.Forms.Keyboard.Default;
                    break;
                case Keyboard.Chat:
                    k = Xamarin.Forms.Keyboard.Chat;
                    break;
                case Keyboard.Email:
                    k = Xamarin.Forms.Keyboard.Email;
                    break;
                case Keyboard.Numeric:
                    k = Xamarin.Forms.Keyboard.Numeric;
                    break;
                case Keyboard.Plain:
                    k = Xamarin.Forms.Keyboard.Plain;
                    break;
                case Keyboard.Telephone:
                    k = Xamarin.Forms.Keyboard.Telephone;
                    break;
                case Keyboard.Text:
                    k = Xamarin.Forms.Keyboard.Text;
                    break;
                case Keyboard.Url:
                    k = Xamarin.Forms.Keyboard.Url;
                    break;
            }

            return k;
        }
    }

    public static class DialogFactory
    {
        /// <summary>
        /// Nothing is cached, so each call returns a separate adapter.
        /// </summary>
        public static IDialog Get(Page page)
        {
            return new Dialog(page);
        }
    }
}
