/*
 * Flag bits: Left 1 and Right 2 fall inside HorizontalMask 0xF, and Up 16 and Down 32 fall inside
 * VerticalMask 0xF0.
 */
using System;

namespace AMSApp.Renderers
{
    [Flags]
    public enum Directionality
    {
        None = 0x0,
        Left = 0x1,
        Right = Left << 1,
        Up = 1 << 4,
        Down = Up << 1,
        HorizontalMask = 0xF,
        VerticalMask = 0xF0
    }
}
