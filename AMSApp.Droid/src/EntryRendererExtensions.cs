/*
 * Translates Xamarin.Forms keyboard settings into Android IME action values for entry renderers.
 * One extension converts an entry's ReturnType and the other converts the Android-specific
 * ImeFlags platform setting; both map Default to Done.
 */
using Android.Views.InputMethods;
using System;
using Xamarin.Forms;

namespace AMSApp.Droid
{
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

    static class EntryRendererExtensions
    {
        /// <summary>
        /// Maps a Forms return key type to the matching Android editor action. A value outside the
        /// six listed cases throws NotImplementedException instead of falling back.
        /// </summary>
        internal static ImeAction ToAndroidImeAction(this ReturnType returnType)
        {
            switch (returnType)
            {
                case ReturnType.Default:
                    return ImeAction.Done;
                case ReturnType.Done:
                    return ImeAction.Done;
                case ReturnType.Go:
                    return ImeAction.Go;
                case ReturnType.Next:
                    return ImeAction.Next;
                case ReturnType.Search:
                    return ImeAction.Search;
                case ReturnType.Send:
                    return ImeAction.Send;
                default:
                    throw new NotImplementedException($"ReturnType {returnType} not supported");
            }
        }

        /// <summary>
        /// The switch matches exact values only. A combined flags value that equals no case goes to
        /// the default and yields Done, as do Default and any unlisted value.
        /// </summary>
        public static ImeAction ToAndroidImeOptions(this ImeFlags flags)
        {
            switch (flags)
            {
                case ImeFlags.Go:
                    return ImeAction.Go;
                case ImeFlags.Next:
                    return ImeAction.Next;
                case ImeFlags.Previous:
                    return ImeAction.Previous;
                case ImeFlags.Search:
                    return ImeAction.Search;
                case ImeFlags.Send:
                    return ImeAction.Send;
                case ImeFlags.Done:
                    return ImeAction.Done;
                case ImeFlags.Default:
                    return ImeAction.Done;
                case ImeFlags.None:
                    return ImeAction.None;
                case ImeFlags.NoFullscreen:
                    // Non-action flags have no ImeAction member of their own, so the numeric value
                    // of the matching Android ImeFlags member is cast to ImeAction and returned
                    // unchanged.
                    return (ImeAction)global::Android.Views.InputMethods.ImeFlags.NoFullscreen;
                case ImeFlags.NoPersonalizedLearning:
                    return (ImeAction)global::Android.Views.InputMethods.ImeFlags.NoPersonalizedLearning;
                case ImeFlags.NoExtractUi:
                    return (ImeAction)global::Android.Views.InputMethods.ImeFlags.NoExtractUi;
                case ImeFlags.ImeMaskAction:
                    return ImeAction.ImeMaskAction;
                case ImeFlags.NoAccessoryAction:
                    return (ImeAction)global::Android.Views.InputMethods.ImeFlags.NoAccessoryAction;
                default:
                    return ImeAction.Done;
            }
        }
    }
}
