namespace AMSApp.ViewModels
{
    /// <summary>
    /// The two tabs of the select events page: the matches, then the players and events picked
    /// within the ticked matches. The events model reads its matches from the same match model.
    /// </summary>
    public class SelectEventsViewModel
    {
        public string Title { get; set; }
        public SelectMatchViewModel SelectMatchViewModel { get; set; }
        public PlayersEventsViewModel SelectPlayersEventsViewModel { get; set; }

        public SelectEventsViewModel(string title, SelectMatchViewModel selectMatchViewModel, PlayersEventsViewModel selectPlayersEventsViewModel)
        {
            Title = title;
            SelectMatchViewModel = selectMatchViewModel;
            SelectPlayersEventsViewModel = selectPlayersEventsViewModel;
        }
    }
}
