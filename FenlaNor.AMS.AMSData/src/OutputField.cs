/*
 * Plain set of independent boolean flags, one per field property such as value, visibility,
 * colours, position and size. Each flag is false until set.
 */
namespace FenlaNor.AMS.AMSData
{
    public sealed class OutputField
    {
        public bool Value { get; set; }

        public bool Visibility { get; set; }

        public bool GoTo { get; set; }

        public bool BackgroundColorExpression { get; set; }

        public bool ForegroundColorExpression { get; set; }

        public bool Top { get; set; }

        public bool Left { get; set; }

        public bool Width { get; set; }

        public bool Height { get; set; }

        public bool Placeholder { get; set; }
    }
}
