/*
 * Typed wrapper over one RecordData laid out by FavouriteMetadata.Invariant, whose four properties
 * read and write the Int32 values in slots 0 to 3 in the order of that metadata's field list.
 */
using System;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    public sealed class Favourite
    {
        /// <summary>
        /// Set once in a constructor and never replaced; every property reads and writes through
        /// it.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Initializes a new empty instance.
        /// </summary>
        public Favourite()
        {
            _data = new RecordData(FavouriteMetadata.Invariant);
        }

        /// <summary>
        /// Initializes a new instance with the specified values.
        /// </summary>
        public Favourite(RecordData data)
        {
            // Checks the supplied data against FavouriteMetadata.Invariant before storing it, so a
            // Favourite only ever wraps data that passed this check.
            Utilities.ValidateRecordData(data, FavouriteMetadata.Invariant);
            // The caller's instance is stored directly, so later changes through either reference
            // are seen by both.
            _data = data;
        }

        public static Favourite Create(RecordData data)
        {
            return new Favourite(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public Favourite Clone()
        {
            // Wraps a clone of the record data through Create, so the copy goes through the same
            // validation as the data constructor.
            return Create(_data.Clone());
        }

        /// <summary>
        /// Slot 0, which is the fldFavourite entry in FavouriteMetadata's field list.
        /// </summary>
        public int FavouriteId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Slot 1, matching fldPerson, the field the metadata links to tblPerson.
        /// </summary>
        public int PersonId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int Type
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int Id
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }
    }
}
