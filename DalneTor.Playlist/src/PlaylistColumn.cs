namespace DalneTor.Playlist
{
    using System;
    using DalneTor;

    /// <summary>
    /// Playlist column metadata
    /// </summary>
    /// <remarks>
    /// Note that an instance of this class must be constant.
    /// </remarks>
    public sealed class PlaylistColumn
    {
        /// <summary>
        /// Mask for .Supported property
        /// </summary>
        private const int _maskSupported = 1;

        /// <summary>
        /// Mask for .AlignmentIsLeft property
        /// </summary>
        private const int _maskAlignmentIsLeft = 2;

        /// <summary>
        /// Mask for .VisibleByDefault property
        /// </summary>
        private const int _maskVisibleByDefault = 4;

        /// <summary>
        /// Mask for .Reorderable property
        /// </summary>
        private const int _maskReorderable = 8;

        /// <summary>
        /// Invariant for column (name, value type, default value, format)
        /// </summary>
        private readonly PlaylistColumnInvariant _invariant;

        /// <summary>
        /// Flags combining individual boolean values
        /// </summary>
        private readonly int _flags;

        /// <summary>
        /// Default width in pixels
        /// </summary>
        private readonly int _widthPixels;

        /// <summary>
        /// PlaylistColumnId under which to sort column, or PlaylistColumnId._Empty if this column cannot be sorted
        /// </summary>
        private readonly PlaylistColumnId _sortColumnId;

        /// <summary>
        /// Column title
        /// </summary>
        private readonly string _titleLong;

        /// <summary>
        /// Short form of the column title.
        /// </summary>
        private readonly string _titleShort;

        /// <summary>
        /// Constructor
        /// </summary>
        public PlaylistColumn(
            PlaylistColumnInvariant invariant,
            bool supported,
            string titleLong,
            string titleShort,
            int widthPixels,
            bool alignmentIsLeft,
            bool visibleByDefault,
            bool reorderable,
            PlaylistColumnId sortColumnId)
        {
            _invariant = invariant;

            _titleLong = titleLong;
            _titleShort = titleShort;
            _widthPixels = widthPixels;

            // The four booleans are packed into one bit field; each mask is a distinct power of
            // two, so the bits cannot overlap.
            _flags =
                (supported ? _maskSupported : 0) |
                (alignmentIsLeft ? _maskAlignmentIsLeft : 0) |
                (visibleByDefault ? _maskVisibleByDefault : 0) |
                (reorderable ? _maskReorderable : 0);

            // A value of PlaylistColumnId._Empty means the column cannot be sorted.
            _sortColumnId = sortColumnId;
        }

        /// <summary>
        /// Invariant for column (name, value type, default value, format)
        /// </summary>
        public PlaylistColumnInvariant Invariant
        {
            get
            {
                return _invariant;
            }
        }

        /// <summary>
        /// True if this column is currently supported
        /// </summary>
        /// <remarks>
        /// We don't delete unsupported columns because (a) they might come back in the future,
        /// (b) they might be used in some logs, and (c) someone editing a playlist may want
        /// to look at an old log file for reference in modifying the playlist for the new files.
        /// </remarks>
        public bool Supported
        {
            get
            {
                return (_flags & _maskSupported) == _maskSupported;
            }
        }

        /// <summary>
        /// Column title (long)
        /// </summary>
        public string TitleLong
        {
            get
            {
                return _titleLong;
            }
        }

        /// <summary>
        /// Column title (short)
        /// </summary>
        public string TitleShort
        {
            get
            {
                return _titleShort;
            }
        }

        /// <summary>
        /// Default width in pixels
        /// </summary>
        public int WidthPixels
        {
            get
            {
                return _widthPixels;
            }
        }

        /// <summary>
        /// True if values in column should be aligned to left
        /// </summary>
        /// <remarks>
        /// Right is used for numbers (example temperatures), left is used
        /// for strings (example time of day), with center and other types
        /// reserved for later expansion.
        /// </remarks>
        public bool AlignmentIsLeft
        {
            get
            {
                return (_flags & _maskAlignmentIsLeft) == _maskAlignmentIsLeft;
            }
        }

        /// <summary>
        /// True if this column should be visible by default
        /// </summary>
        public bool VisibleByDefault
        {
            get
            {
                return (_flags & _maskVisibleByDefault) == _maskVisibleByDefault;
            }
        }

        /// <summary>
        /// True if this column can be re-ordered
        /// </summary>
        public bool Reorderable
        {
            get
            {
                return (_flags & _maskReorderable) == _maskReorderable;
            }
        }

        /// <summary>
        /// PlaylistColumnId under which to sort column, or PlaylistColumnId._Empty if this column cannot be sorted
        /// </summary>
        public PlaylistColumnId SortColumnId
        {
            get
            {
                return _sortColumnId;
            }
        }
    }
}
