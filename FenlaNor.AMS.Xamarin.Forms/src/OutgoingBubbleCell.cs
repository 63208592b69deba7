using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A sent message in a conversation, drawn as a bubble on the right: the message is Text, with
    /// its time and its delivery status.
    /// </summary>
    public class OutgoingBubbleCell : TextCell
    {
        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create(nameof(Time), typeof(string), typeof(OutgoingBubbleCell), string.Empty);

        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(string), typeof(OutgoingBubbleCell), string.Empty);

        public string Time
        {
            get => (string)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public string Status
        {
            get => (string)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }
    }
}
