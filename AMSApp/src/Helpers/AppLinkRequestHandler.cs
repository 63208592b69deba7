/*
 * Turns an incoming app link into navigation. Only a path of exactly two segments, "video-library"
 * followed by an integer, opens that exercise, and any other link is ignored without error.
 */
using System;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;

namespace AMSApp.Helpers
{
    public static class AppLinkRequestHandler
    {
        public static async Task OnReceived(Uri uri, DbAccessLayerContainer dalContainer, INavigationManager navigationManager, IReachability reachability, IAMSStrings amsStrings)
        {
            // Empty entries are dropped, so "/video-library/42" gives ["video-library","42"]. A
            // query string stays on the last segment, so "42?x=1" fails the integer parse.
            string[] uriParts = uri.PathAndQuery.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            int exerciseId;
            if (uriParts.Length == 2 && uriParts[0] == "video-library" &&
                               int.TryParse(uriParts[1], out exerciseId))
            {
                await ExerciseViewModel.OpenExercise(exerciseId, dalContainer, navigationManager, reachability, amsStrings, true);
            }
        }
    }
}
