/*
 * A content view that turns swipes in four directions into bindable commands. The constructor
 * attaches one swipe recognizer per direction, and all four feed a single handler. That handler
 * switches on the reported direction and calls the matching public OnSwipe method. Each OnSwipe
 * method runs its bound command with a null parameter when a command is set. Because those methods
 * are public, other code can trigger the same commands without a gesture.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class GestureFrame : ContentView
    {
        /// <summary>
        /// The default is null and binding is one-way, so the command comes from the binding source
        /// and nothing is written back.
        /// </summary>
        public static readonly BindableProperty SwipeLeftCommandProperty =
            BindableProperty.Create("SwipeLeftCommand", typeof(Command), typeof(GestureFrame), null, BindingMode.OneWay);

        public Command SwipeLeftCommand
        {
            get
            {
                return (Command)GetValue(SwipeLeftCommandProperty);
            }
            set
            {
                SetValue(SwipeLeftCommandProperty, value);
            }
        }

        public static readonly BindableProperty SwipeRightCommandProperty =
            BindableProperty.Create("SwipeRightCommand", typeof(Command), typeof(GestureFrame), null, BindingMode.OneWay);

        public Command SwipeRightCommand
        {
            get
            {
                return (Command)GetValue(SwipeRightCommandProperty);
            }
            set
            {
                SetValue(SwipeRightCommandProperty, value);
            }
        }

        public static readonly BindableProperty SwipeUpCommandProperty =
            BindableProperty.Create("SwipeUpCommand", typeof(Command), typeof(GestureFrame), null, BindingMode.OneWay);

        public Command SwipeUpCommand
        {
            get
            {
                return (Command)GetValue(SwipeUpCommandProperty);
            }
            set
            {
                SetValue(SwipeUpCommandProperty, value);
            }
        }

        public static readonly BindableProperty SwipeDownCommandProperty =
            BindableProperty.Create("SwipeDownCommand", typeof(Command), typeof(GestureFrame), null, BindingMode.OneWay);

        public Command SwipeDownCommand
        {
            get
            {
                return (Command)GetValue(SwipeDownCommandProperty);
            }
            set
            {
                SetValue(SwipeDownCommandProperty, value);
            }
        }

        /// <summary>
        /// When no command is bound, a swipe in that direction is ignored; when one is bound, the
        /// command always receives a null parameter.
        /// </summary>
        public void OnSwipeLeft()
        {
            if (SwipeLeftCommand != null)
            {
                SwipeLeftCommand.Execute(null);
            }
        }

        public void OnSwipeRight()
        {
            if (SwipeRightCommand != null)
            {
                SwipeRightCommand.Execute(null);
            }
        }

        public void OnSwipeUp()
        {
            if (SwipeUpCommand != null)
            {
                SwipeUpCommand.Execute(null);
            }
        }

        public void OnSwipeDown()
        {
            if (SwipeDownCommand != null)
            {
                SwipeDownCommand.Execute(null);
            }
        }

        /// <summary>
        /// Each SwipeGestureRecognizer matches a single direction, so four are needed to cover
        /// every swipe. They share one handler so that dispatch happens in one place.
        /// </summary>
        public GestureFrame()
        {
            var left = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            left.Swiped += OnSwiped;
            var right = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            right.Swiped += OnSwiped;
            var up = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            up.Swiped += OnSwiped;
            var down = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            down.Swiped += OnSwiped;
            GestureRecognizers.Add(left);
            GestureRecognizers.Add(right);
            GestureRecognizers.Add(up);
            GestureRecognizers.Add(down);
        }

        /// <summary>
        /// A direction outside the four cases falls through the switch and does nothing.
        /// </summary>
        void OnSwiped(object sender, SwipedEventArgs e)
        {
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    OnSwipeLeft();
                    break;
                case SwipeDirection.Right:
                    OnSwipeRight();
                    break;
                case SwipeDirection.Up:
                    OnSwipeUp();
                    break;
                case SwipeDirection.Down:
                    OnSwipeDown();
                    break;
            }
        }
    }
}
