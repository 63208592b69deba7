using System;

namespace DalneTor.Core
{
    public static class FP
    {
        public const int UnknownId = 28;
        /// <summary>
        /// Follows UnknownId, so evaluates to -28.
        /// </summary>
        public const int NewUnknownId = -(UnknownId);

        public const int AllCombined = -1;

        /// <summary>
        /// Zero typed as Int32, so a field default given with it is an Int32 field.
        /// </summary>
        public const int Zero32 = 0;

        /// <summary>
        /// Colours stored as 0xBBGGRR integers: black is all components 0, white all 255.
        /// </summary>
        public const int BlackColorRgb = 0x000000;
        public const int WhiteColorRgb = 0xFFFFFF;

        /// <summary>
        /// Readonly, since DateTime cannot be const.
        /// </summary>
        public static readonly DateTime UnknownDate = new DateTime(1901, 1, 1);

        /// <summary>
        /// Benchmark set ids with a fixed meaning; Raw, the unknown id, shows values without
        /// benchmarking.
        /// </summary>
        public static class BenchmarkSet
        {
            public const int Raw = UnknownId;
        }
    }
}
