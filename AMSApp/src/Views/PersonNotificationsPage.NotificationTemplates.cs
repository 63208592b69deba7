/*
 * Builds the page's two notification cell templates, incoming and outgoing bubble cells, each
 * bound by property name to a MultiNotificationListItem.
 */
using System.Diagnostics;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Debug = System.Diagnostics.Debug;
using AMSApp.Helpers;

namespace AMSApp.Views
{
    public partial class PersonNotificationsPage : FPContentPage
    {
        /// <summary>
        /// These are static, so every page instance shares one pair of templates, while
        /// DataTemplate calls the factory for each cell it needs, so every row gets its own cell.
        /// </summary>
        private static readonly DataTemplate IncomingNotificationTemplate = new DataTemplate(CreateIncomingNotificationCell);
        private static readonly DataTemplate OutgoingNotificationTemplate = new DataTemplate(CreateOutgoingNotificationCell);

        private static object CreateIncomingNotificationCell()
        {
            var cell = new IncomingBubbleCell();
            // The paths use nameof, so renaming an item property fails the build instead of only
            // breaking the binding at run time.
            cell.SetBinding(TextCell.TextProperty, nameof(MultiNotificationListItem.Text));
            cell.SetBinding(IncomingBubbleCell.TimeProperty, nameof(MultiNotificationListItem.Time));
            // The incoming status line is bound to the sender text, while the outgoing cell binds
            // it to the item's Status.
            cell.SetBinding(IncomingBubbleCell.StatusProperty, nameof(MultiNotificationListItem.SenderText));
            cell.SetBinding(IncomingBubbleCell.HasAttachmentProperty, nameof(MultiNotificationListItem.HasAttachment));
            return cell;
        }

        private static object CreateOutgoingNotificationCell()
        {
            var cell = new OutgoingBubbleCell();
            // The outgoing cell has no HasAttachment binding.
            cell.SetBinding(TextCell.TextProperty, nameof(MultiNotificationListItem.Text));
            cell.SetBinding(OutgoingBubbleCell.TimeProperty, nameof(MultiNotificationListItem.Time));
            cell.SetBinding(OutgoingBubbleCell.StatusProperty, nameof(MultiNotificationListItem.Status));
            return cell;
        }
    }
}
