/*
 * Holds one playlist row's column values as raw strings in a fixed array indexed by
 * PlaylistColumnId, preloaded with each column's default from PlaylistColumns.Invariant.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Video;

namespace DalneTor.Playlist
{
    public interface IPlaylistRowStore
    {
        void SetValue(PlaylistColumnId column, string value);
        string GetValue(PlaylistColumnId column);
    }

    public sealed class PlaylistRowStoreArray : IPlaylistRowStore
    {
        public PlaylistRowStoreArray()
        {
            // Every slot starts from its column default converted by PlaylistRow.ValueToRawValue,
            // so a column never set reads back as its default raw value.
            for (int i = 0; i < 352; i++)
            {
                PlaylistColumnInvariant invariant = PlaylistColumns.Invariant[i];
                _values[i] = PlaylistRow.ValueToRawValue(invariant.ValueType, invariant.DefaultValue);
            }
        }

        public void SetValue(PlaylistColumnId columnId, string value)
        {
            _values[(int)columnId] = value;
        }

        public string GetValue(PlaylistColumnId columnId)
        {
            return _values[(int)columnId];
        }

        private readonly string[] _values = new string[352];
    }
}
