/*
 * Holds one flag, LastWrittenByReceiver at bit 0, with None at 0.
 */
using System;

namespace DalneTor.GameAnalysis.Metadata
{
    [Flags]
    public enum TrxCricketUpdateFlags
    {
        None = 0,

        LastWrittenByReceiver = 1<<0
    }
}
