/*
 * Builds the Xamarin.Forms views for exercise steps 7 to 9 and a sync indicator, each wired
 * through binding paths to the BindingContext the views inherit. The three step builders pass only
 * different property names to one shared builder, which shows or hides a whole section from its
 * step flag.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class SCExercisePage : FPContentPage
    {
        private static View CreateStep7Section()
        {
            return CreateStepSection(
                nameof(ExerciseViewModel.HasStep7),
                nameof(ExerciseViewModel.Step7Heading),
                nameof(ExerciseViewModel.Step7));
        }

        private static View CreateStep8Section()
        {
            return CreateStepSection(
                nameof(ExerciseViewModel.HasStep8),
                nameof(ExerciseViewModel.Step8Heading),
                nameof(ExerciseViewModel.Step8));
        }

        private static View CreateStep9Section()
        {
            return CreateStepSection(
                nameof(ExerciseViewModel.HasStep9),
                nameof(ExerciseViewModel.Step9Heading),
                nameof(ExerciseViewModel.Step9));
        }

        /// <summary>
        /// The paths come from nameof on ExerciseViewModel, so renaming a view model property
        /// breaks the build instead of silently leaving a label empty.
        /// </summary>
        private static View CreateStepSection(string hasStepPath, string headingPath, string stepPath)
        {
            var section = new StackLayout();
            section.SetBinding(VisualElement.IsVisibleProperty, hasStepPath);

            var heading = new Label();
            heading.SetBinding(VisualElement.IsVisibleProperty, hasStepPath);
            heading.SetBinding(Label.TextProperty, headingPath);

            var step = new Label();
            // The step label has no visibility binding of its own and is hidden with its parent
            // section.
            step.SetBinding(Label.TextProperty, stepPath);

            // A StackLayout stacks vertically by default, so adding the heading first places it
            // above the step text.
            section.Children.Add(heading);
            section.Children.Add(step);
            return section;
        }

        private static View CreateSyncIndicator()
        {
            var activity = new ActivityIndicator();
            // These dotted paths walk nested properties and are plain strings, so a rename is not
            // caught at compile time.
            activity.SetBinding(ActivityIndicator.IsRunningProperty, "DALContainer.IsSyncInProgress");

            var progress = new ProgressBar();
            progress.SetBinding(ProgressBar.ProgressProperty, "DALContainer.Manager.ServiceIO.Progress");

            return new StackLayout
            {
                Children = { activity, progress }
            };
        }
    }
}
