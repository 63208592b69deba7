/*
 * Builds the Xamarin.Forms bindings that tie the page's grouping controls (five-minute periods,
 * possessions, phases, zones) and its loading flag to properties and commands of the
 * players-events view model. Each factory returns a new Binding whose path comes from nameof, so
 * renaming a view model member breaks the build instead of silently leaving a control unbound. No
 * Source is set, so each path resolves against the BindingContext of the element it is applied to.
 * Selection state uses TwoWay so user changes flow back to the view model, while the rest leave
 * the direction to the target property's default.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Helpers.GameAnalysis;

namespace AMSApp.Views
{
    public partial class PlayersEventsPage : AMSApp.Renderers.FPContentPage
    {
        // Five-minute periods grouping
        private static Binding CreatePeriods5minBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.Periods5min), BindingMode.TwoWay);

        // Possessions grouping
        private static Binding CreatePossessionsSupportedBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.PlayersEventsSupportsPossessionsSelection));

        /// <summary>
        /// No mode is given, so the text follows the target property's default direction, normally
        /// from view model to view.
        /// </summary>
        private static Binding CreatePossessionsTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.PossessionsText));

        /// <summary>
        /// TwoWay lets the "all possessions" toggle both show and set the view model flag.
        /// </summary>
        private static Binding CreateAllPossessionsBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllPossessions), BindingMode.TwoWay);

        /// <summary>
        /// No mode is set, so the target Command property's default direction carries the command
        /// from the view model to the control.
        /// </summary>
        private static Binding CreateChangeStateAllPossessionsCommandBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.ChangeStateAllPossessionsCommand));

        private static Binding CreateAllPossessionsTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllPossessionsText));

        /// <summary>
        /// TwoWay so individual possession selections made in the control are written back to the
        /// view model.
        /// </summary>
        private static Binding CreatePossessionsBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.Possessions), BindingMode.TwoWay);

        // Phases grouping
        private static Binding CreatePhasesSupportedBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.PlayersEventsSupportsPhasesSelection));

        private static Binding CreatePhasesTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.PhasesText));

        private static Binding CreateAllPhasesBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllPhases), BindingMode.TwoWay);

        private static Binding CreateChangeStateAllPhasesCommandBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.ChangeStateAllPhasesCommand));

        private static Binding CreateAllPhasesTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllPhasesText));

        /// <summary>
        /// Same pattern as possessions: TwoWay keeps per-phase selections in sync in both
        /// directions.
        /// </summary>
        private static Binding CreatePhasesBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.Phases), BindingMode.TwoWay);

        // Zones grouping
        private static Binding CreateZoneTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.ZoneText));

        /// <summary>
        /// Zones differ from possessions and phases here: a command opens a picker, and no
        /// supported-flag binding gates the section.
        /// </summary>
        private static Binding CreateOpenZonePickerCommandBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.OpenZonePickerCommand));

        private static Binding CreateAllZonesBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllZones), BindingMode.TwoWay);

        private static Binding CreateChangeStateAllZonesCommandBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.ChangeStateAllZonesCommand));

        private static Binding CreateAllZonesTextBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.AllZonesText));

        /// <summary>
        /// TwoWay lets the view write the loading flag back to the view model as well as display
        /// it.
        /// </summary>
        private static Binding CreateZonesBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.Zones), BindingMode.TwoWay);

        // Loading state
        private static Binding CreateIsLoadingBinding() =>
            new Binding(nameof(AMSApp.ViewModels.PlayersEventsViewModel.IsLoading), BindingMode.TwoWay);
    }
}
