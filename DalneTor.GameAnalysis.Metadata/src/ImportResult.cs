using System;

namespace DalneTor.GameAnalysis.Core
{
    /// <summary>
    /// The outcome of one import of external data into a match: which external id and folder it
    /// came from, when it ran, and how many items were valid and invalid.
    /// </summary>
    public sealed class ImportResult
    {
        public string ExternalId { get; set; }
        public DateTime FolderDate { get; set; }
        public DateTime DateTimeImported { get; set; }
        public int ValidCount { get; set; }
        public int InvalidCount { get; set; }
    }
}
