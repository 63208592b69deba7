/*
 * Contract for a multi-level progress display with a title, a cancel option, levels fetched by
 * index, and Load/Unload.
 */
using System;

namespace DalneTor.Utilities
{
    public interface IProgress
    {
        bool AllowCancel { get; set; }
        string Title { get; set; }
        int LevelCount { get; set; }

        IProgressLevel GetLevel(int levelIndex);

        bool Loaded { get; }
        bool Cancelled { get; }

        void Load();
        void Unload();
    }
}
