using System;
using System.IO;
using System.Linq;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// The cricket region of the server's second seed (seed-cricket.json), used as its coach does: signed in through the
    /// app's pages against a server started on that seed, the match's scorecard and its deliveries from the menu.
    /// </summary>
    [Collection("App")]
    public sealed class CricketTests : IDisposable
    {
        readonly AppTestContext _app;
        readonly WebApplication _server;
        readonly string _centralUrl;
        readonly DbAccessLayerContainer _c;

        public CricketTests(AppTestContext app)
        {
            _app = app;
            _centralUrl = _app.ServerUrl;
            _server = CentralServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0", "--Store:File=" + Path.Combine(_app.DataFolder, "cricket-" + Guid.NewGuid() + ".db"),
                "--Store:Seed=" + Path.Combine(AppContext.BaseDirectory, "seed-cricket.json") });
            _server.StartAsync().Wait();
            MobileAuthServiceClient._fenlaNorWebsiteUrl = _server.Urls.First().Replace("127.0.0.1", "localhost");
            _c = _app.SignInAs("coach", "coach123");
        }

        public void Dispose()
        {
            MobileAuthServiceClient._fenlaNorWebsiteUrl = _centralUrl;
            _server.StopAsync().Wait();
            _server.DisposeAsync().AsTask().Wait();
        }

        // The main menu as the app shows it after sign-in, with the item tapped; the model of the page it opens (or of its tabs).
        T Open<T>(MenuItem item) where T : class
        {
            _app.OpenMenu(_c, item);
            T model = null;
            _app.WaitFor(() => (model = AppHelper.FPCurrent.GetCurrentPage() is Element page ? page.BindingContext as T ?? page.Parent?.BindingContext as T : null) != null);
            return model;
        }

        // Select events' deliveries tab with the match ticked.
        SelectDeliveriesViewModel Deliveries()
        {
            var tabs = Open<TabbedViewModel>(MenuItem.SelectEvents);
            var matches = (SelectMatchViewModel)tabs.Tabs[0].Item1;
            var deliveries = (SelectDeliveriesViewModel)tabs.Tabs[1].Item1;
            _app.WaitFor(() => matches.Items.Count == 1);
            _app.Run(() => matches.SelectItemCommand.Execute(matches.Items[0]));
            _app.Run(deliveries.OnAppearing);
            return deliveries;
        }

        // The rows of the playlist that the viewer in front shows.
        string[] ViewerRows() => _app.Current<GameAnalysisVideoViewerViewModel>().Playlist.PlaylistRows.Select(x => x.Text).ToArray();

        // Video: the match tapped opens its scorecard, one innings per batting team, with the batters' runs and the totals
        // that the deliveries add up to; a batter's name tapped on the host's screen opens that batter's deliveries in the
        // innings (Ben faced seven, a wide among them).
        [Fact]
        public void MatchOpensScorecardOfItsDeliveries()
        {
            var matches = Open<SelectMatchViewModel>(MenuItem.Videos);
            _app.WaitFor(() => matches.Items.Count == 1);
            _app.Tap(matches.SelectItemCommand, matches.Items[0]);
            var card = _app.Current<MatchScoreCardViewModel>();
            _app.WaitFor(() => card.LinesByInnings?.Count > 0);
            Assert.Equal(new[] { "Stand-in Cricket Club innings 1", "Riverside Rovers innings 1" }, card.LinesByInnings.Select(x => x.Title));
            var batting = card.LinesByInnings[0].Batting;
            Assert.Equal(("Ava Lindqvist", "not out", "12"), (batting[1].BatterBowler.Value, batting[1].HowOut.Value, batting[1].DataFields[0].Value));
            Assert.Equal(new[] { "15/1", "14/1" }, card.LinesByInnings.Select(x => x.Batting.Last().DataFields[0].Value));
            _app.Command("tap " + _app.Number("Ben Okafor"));
            string[] rows = ViewerRows();
            Assert.Equal(7, rows.Length);
            Assert.All(rows, x => Assert.Contains(" to Okafor, B - ", x));
        }

        // Select events: the deliveries tab lists the match's players; one batter ticked, Apply opens the playlist of
        // that batter's deliveries (Ava faced six).
        [Fact]
        public void BatterPickedOpensPlaylistOfDeliveries()
        {
            var deliveries = Deliveries();
            Assert.Equal(new[] { "Hale, Dana", "Lindqvist, Ava", "Marsh, Eli", "Okafor, Ben" }, deliveries.Batters.Select(x => x.Text));
            _app.Run(() => deliveries.Batters[1].Checked = true);
            _app.Tap(deliveries.ApplyCommand);
            Assert.Equal(6, ViewerRows().Length);
        }

        // Select events with only the match ticked: its deliveries innings by innings as played, the first innings' 13
        // (bowled by Hale and Marsh) whole before the second's.
        [Fact]
        public void MatchAloneListsDeliveriesInningsByInnings()
        {
            var deliveries = Deliveries();
            _app.Tap(deliveries.ApplyCommand);
            string[] rows = ViewerRows();
            Assert.Equal(26, rows.Length);
            Assert.All(rows.Take(13), x => Assert.Matches(@"^\d\.\d (Hale, D|Marsh, E) to ", x));
        }

        // Select events, How outs "Bowled" (a dismissal with a code of its own): the one bowled delivery.
        [Fact]
        public void HowOutBowledListsBowledDelivery()
        {
            var deliveries = Deliveries();
            _app.Run(() => deliveries.HowOuts.First(x => x.Text == "Bowled").Checked = true);
            _app.Tap(deliveries.ApplyCommand);
            Assert.StartsWith("0.4 Lindqvist, A to Marsh, E - 0 - Out: b.Lindqvist, A", Assert.Single(ViewerRows()));
        }

        // Bowler styles lists the styles; Orthodox Spin, Striker hands Right and Bowler hands Left ticked: Marsh's
        // deliveries to Ava, the right-handed batter (three).
        [Fact]
        public void BowlerStyleAndHandsListTheirDeliveries()
        {
            var deliveries = Deliveries();
            Assert.Equal(new[] { "Fast", "Medium", "Orthodox Spin", "Wrist Spin" }, deliveries.BowlerStyles.Select(x => x.Text));
            _app.Run(() =>
            {
                deliveries.BowlerStyles.First(x => x.Text == "Orthodox Spin").Checked = true;
                deliveries.StrikerHands.First(x => x.Text == "Right").Checked = true;
                deliveries.BowlerHands.First(x => x.Text == "Left").Checked = true;
            });
            _app.Tap(deliveries.ApplyCommand);
            string[] rows = ViewerRows();
            Assert.Equal(3, rows.Length);
            Assert.All(rows, x => Assert.StartsWith("1.", x));
            Assert.All(rows, x => Assert.Contains("Marsh, E to Lindqvist, A - ", x));
        }
    }
}
