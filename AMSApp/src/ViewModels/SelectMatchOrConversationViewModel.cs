/*
 * Pairs a match-selection view model with a conversation-list view model. Both are assigned after
 * construction.
 */
namespace AMSApp.ViewModels
{
    public class SelectMatchOrConversationViewModel
    {
        public SelectMatchViewModel SelectMatchViewModel { get; set; }
        public ConversationListViewModel ConversationListViewModel { get; set; }

        public SelectMatchOrConversationViewModel()
        {
        }
    }
}
