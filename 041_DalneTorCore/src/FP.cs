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
        /// Readonly, since DateTime cannot be const.
        /// </summary>
        public static readonly DateTime UnknownDate = new DateTime(1901, 1, 1);
    }
}
