/*
 * Builds the visual for one code list item: a fast cell holding a 45-by-45 content view that wraps
 * a cached image. The view's background comes from a multi-binding that compares the item with the
 * page's selected rating, and the image source comes from the item's ImageUrl through a converter
 * looked up by key. FindResource searches the parent chain's resource dictionaries first and then
 * the application's.
 */
using System.Collections.Generic;
using System.Linq;
using AMSApp.Converters;
using AMSApp.Helpers;
using AMSApp.Renderers;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Views
{
    public partial class GameAnalysisVideoViewerPage
    {
        private sealed partial class cg
        {
            internal object LoadDataTemplate()
            {
                // The owning page is taken from parentValues; FirstOrDefault leaves it null if no
                // such page is present.
                GameAnalysisVideoViewerPage page = parentValues.OfType<GameAnalysisVideoViewerPage>().FirstOrDefault();

                var cell = new FPFastCell();
                var scope = new NameScope();
                // Giving the cell its own name scope lets "CodeCell" be registered per cell
                // without clashing with other cells.
                NameScope.SetNameScope(cell, scope);

                var codeCell = new ContentView
                {
                    StyleId = "CodeCell",
                    WidthRequest = 45d,
                    HeightRequest = 45d
                };
                ((INameScope)scope).RegisterName("CodeCell", codeCell);

                // The converter receives four values in this order: the item bound to the view,
                // the page's SelectedRating2, Gray, and Transparent.
                var backgroundBinding = new MultiBinding { Converter = new IsEqualConverter() };
                backgroundBinding.Bindings.Add(new Binding("BindingContext", source: codeCell));
                backgroundBinding.Bindings.Add(new Binding("BindingContext.SelectedRating2", source: page));
                backgroundBinding.Bindings.Add(new Binding(".", source: Color.Gray));
                backgroundBinding.Bindings.Add(new Binding(".", source: Color.Transparent));
                codeCell.SetBinding(VisualElement.BackgroundColorProperty, backgroundBinding);

                var image = new CachedImage
                {
                    WidthRequest = 45d,
                    HeightRequest = 45d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The converter is resolved once, when the template is built, so a missing key
                // throws here instead of at bind time.
                image.SetBinding(CachedImage.SourceProperty,
                    new Binding(nameof(CodeListItem.ImageUrl), converter: (IValueConverter)FindResource("storedFileIdToImageSourceConverter")));

                codeCell.Content = image;
                cell.View = codeCell;
                return cell;
            }

            private object FindResource(string key)
            {
                // The first element in parentValues whose resources hold the key wins; the
                // application resources are only checked after all of them miss.
                foreach (VisualElement element in parentValues.OfType<VisualElement>())
                {
                    if (element.Resources != null && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
