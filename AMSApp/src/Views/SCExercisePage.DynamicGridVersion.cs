/*
 * Part of the exercise page that resets the asset collection controls in the dynamic grid and then
 * empties and rebuilds the exercise view, replaces the app's main page when pending sync is
 * clicked, and builds a row template showing an exercise type beside its tags. The reset only
 * clears the exercise data after every control has reported success.
 */
namespace AMSApp.Views
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using DalneTor.Drawing.Generic;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.SC;
    using FenlaNor.AMS.Xamarin.Core;
    using FenlaNor.AMS.Xamarin.Forms;
    using FenlaNor.AMS.Xamarin.Forms.Resources;
    using FenlaNor.AMS.Xamarin.Forms.SC;
    using FenlaNor.Central.Orchestration;
    using AMSApp.Renderers;
    using AMSApp.ViewModels;

    /// <summary>
    /// Exercise page for a selected player (optional).
    /// </summary>
    public partial class SCExercisePage : FPContentPage
    {
        private bool IsParentExercisePage => Exercise != null && Exercise.IsParentExercise;

        /// <summary>
        /// Clears the asset & exercise data.
        /// </summary>
        /// <remarks>
        /// This is for use when the concept of exercise context isn't applicable.
        /// </remarks>
        public async Task ClearAssetAndExerciseDataAsync()
        {
            // Both flags start true and are ANDed with each control's result, so one failure makes
            // them false. An empty grid leaves them true.
            var removeExercisesSucceeded = true;
            var clearAssetDataSucceeded = true;
            // The controls are collected into a list before the awaited loop begins.
            foreach (var control in DynamicGrid.GetDataTypeControlsInGrid<AssetCollectionControl>().ToList())
            {
                // The right side is awaited and combined with a non-short-circuit &, so both calls
                // still run for every control after an earlier failure.
                clearAssetDataSucceeded &= await control.ClearValueAsync().ConfigureAwait(true);
                removeExercisesSucceeded &= await control.RemoveExercisesAsync().ConfigureAwait(true);
                control.ResetMediaCommand();
            }

            // On failure, a toast is shown and the method returns, leaving the exercise, grid and
            // text fields unchanged.
            if (!removeExercisesSucceeded || !clearAssetDataSucceeded)
            {
                await Utils.ToastErrorTranslateMsg("Controls did not reset successfully").ConfigureAwait(false);
                return;
            }

            // The exercise is cleared and re-parsed before the grid is rebuilt from it, so the
            // rebuilt media controls reflect the emptied exercise.
            Exercise.Clear();
            await OrchestratorParser.OrchestrateParserAsync(Exercise).ConfigureAwait(true);
            DynamicGrid.Clear();
            await OrchestratorLoader.UpdateAllMediaControlChildrenRendererGridAsync(Exercise, DynamicGrid, false)
                .ConfigureAwait(true);
            ExerciseSynopsis = AmsResources.MsgNoData;
            ExerciseDescription = AmsResources.MsgNoData;
        }

        /// <summary>
        /// Command handler for pending sync clicks.
        /// </summary>
        private async Task SCPagePendingSyncClicked()
        {
            // Does nothing while the app is busy.
            if (App.IsBusy)
                return;
            var settings = await UserSettings.GetSessionSettings().ConfigureAwait(true);
            var featureConfig = settings.GetValueOrDefault<FeatureConfig>();

#pragma warning disable ISSUE157
            // Replaces the whole main page, passing the event ID from the session's feature config
            // and this page's type.
            Xamarin.Forms.Application.Current.MainPage = await GameAvailabilityCompletionCheckPage.GetGameAvailabilityCompletionCheckPagesAsync(Utils.GetEventID(featureConfig), typeof(SCExercisePage)).ConfigureAwait(true);
#pragma warning restore ISSUE157
        }

        /// <summary>
        /// Returns a horizontal StackLayout with a bold type label followed by a tags label, both
        /// bound to the current binding context.
        /// </summary>
        private object LoadDataTemplate()
        {
            var typeLabel = new ExtendedLabel()
            {
                TextColor = Color.Black,
                LabelFont = Font.SystemFontOfSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            // The binding path comes from nameof, so it follows a rename of the Type property.
            typeLabel.SetBinding(Label.TextProperty, nameof(SCExerciseTypeTags.Type));

            var tagsLabel = new ExtendedLabel()
            {
                TextColor = Color.Black,
                LabelFont = Font.SystemFontOfSize(NamedSize.Small),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            // TagsText is bound one way, from source to label only.
            tagsLabel.SetBinding(Label.TextProperty, new Binding(nameof(SCExerciseTypeTags.TagsText), BindingMode.OneWay));

            var stackLayout =  new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
    {
        typeLabel,
        tagsLabel
    }
            };
            return stackLayout;
        }
    }
}
