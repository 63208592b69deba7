/*
 * Provides two template selectors for list views. BubbleCellDataTemplateSelector picks an incoming
 * or outgoing bubble template from a message item's MessageType. ConversationDataTemplateSelector
 * maps each kind of conversation item to one of five templates, and a new comment is told apart
 * from an existing one by its comment id.
 */
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using DalneTor.Data;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class BubbleCellDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Incoming { get; set; }
        public DataTemplate Outgoing { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item gets the Outgoing template.
            if (item == null)
                return Outgoing;

            // Any non-null item must be a MultiNotificationListItem, otherwise this cast throws
            // InvalidCastException.
            MultiNotificationListItem model = (MultiNotificationListItem)item;

            // Only Incoming selects the Incoming template. Every other MessageType falls back to
            // Outgoing.
            return model.MessageType != MessageType.Incoming ? Outgoing : Incoming;
        }
    }

    public class ConversationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ExistingComment { get; set; }
        public DataTemplate NewComment { get; set; }
        public DataTemplate ExistingThread { get; set; }
        public DataTemplate ExistingPlaylistRow { get; set; }
        public DataTemplate ExistingConversation { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Stays null for a non-null item that matches none of the types below, so such an item
            // gets no template.
            DataTemplate dataTemplate = null;
            if (item != null)
            {
                ConversationThreadPlaylistRow playlistRow = item as ConversationThreadPlaylistRow;
                AMSApp.Helpers.IPlaylistRow playlistRow2 = item as AMSApp.Helpers.IPlaylistRow;
                CommentItem commentItem = item as CommentItem;
                ConversationItem testItem = item as ConversationItem;
                // The checks run in priority order, so an item that is both a
                // ConversationThreadPlaylistRow and an IPlaylistRow gets ExistingThread.
                if (playlistRow != null)
                {
                    dataTemplate = ExistingThread;
                }
                else if (playlistRow2 != null)
                {
                    dataTemplate = ExistingPlaylistRow;
                }
                else if (commentItem != null)
                {
                    // A comment whose Id is still FP.UnknownId is one not yet stored, so it gets
                    // the NewComment template.
                    dataTemplate = commentItem.Comment.Id == FP.UnknownId ? NewComment : ExistingComment;
                }

                // This is a separate if, not part of the chain above, so a ConversationItem gets
                // ExistingConversation whatever was chosen before.
                if (testItem != null)
                {
                    dataTemplate = ExistingConversation;
                }
            }
            else
            {
                // A null item gets ExistingPlaylistRow.
                dataTemplate = ExistingPlaylistRow;
            }

            return dataTemplate;
        }
    }
}
