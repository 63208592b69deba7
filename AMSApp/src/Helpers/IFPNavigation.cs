using System.Threading.Tasks;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A page's navigation, with the form-sheet modal that iPad shows as a smaller sheet (a plain
    /// modal elsewhere).
    /// </summary>
    public interface IFPNavigation : INavigation
    {
        Task PushModalFormSheetAsync(Page page);
        Task<Page> PopModalFormSheetAsync();
    }
}
