using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A received message in a conversation, drawn as a bubble on the left: the message is Text,
    /// with its time, its sender in Status, and whether it carries an attachment.
    /// </summary>
    public class IncomingBubbleCell : TextCell
    {
        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create(nameof(Time), typeof(string), typeof(IncomingBubbleCell), string.Empty);

        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(string), typeof(IncomingBubbleCell), string.Empty);

        public static readonly BindableProperty HasAttachmentProperty =
            BindableProperty.Create(nameof(HasAttachment), typeof(bool), typeof(IncomingBubbleCell), false);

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

        public bool HasAttachment
        {
            get => (bool)GetValue(HasAttachmentProperty);
            set => SetValue(HasAttachmentProperty, value);
        }
    }
}
