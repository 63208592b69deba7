/*
 * Gesture kinds, with Unknown as zero and therefore the default.
 */
namespace AMSApp.Renderers
{
    public enum GestureType
    {
        Unknown = 0,
        SingleTap = 1,
        DoubleTap = 2,
        LongPress = 3,
        Swipe = 4,
        Pinch = 5,
        Move = 6,
        Up = 7,
        Down = 8
    }
}
