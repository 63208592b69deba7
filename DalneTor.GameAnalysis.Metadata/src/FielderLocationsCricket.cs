/*
 * Wraps one fielder-locations record and maps a variable list of TrxCricketLocation values onto
 * its fixed set of location slots. Each slot is four columns, fielder ID, angle, length and
 * location ID, whose column positions come from index arrays on FielderLocationsCricketMetadata,
 * while the four scalar properties use fixed columns 0 to 3. SetLocations checks the whole input
 * first and then writes every slot, packing accepted entries from slot 0 and clearing the rest.
 * GetLocations reads back only slots with a positive fielder ID, so the two round-trip the
 * accepted entries in order, and FielderLocationsAreEqual compares two such lists position by
 * position.
 */
using System;
using System.Collections.Generic;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// <see cref="FielderLocationsCricketMetadata"/>
	/// </summary>
	public sealed class FielderLocationsCricket
	{
		#region Private fields

		/// <summary>
		/// All state lives in this record; Clone copies it through RecordData.Clone, and the
		/// RecordData property hands out this same reference.
		/// </summary>
		private readonly RecordData _data;

		#endregion

		#region Structors

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public FielderLocationsCricket()
		{
			_data = new RecordData(FielderLocationsCricketMetadata.Invariant);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public FielderLocationsCricket(RecordData data)
		{
			// Checks the given record against this table's metadata via
			// Utilities.ValidateRecordData before keeping it.
			Utilities.ValidateRecordData(data, FielderLocationsCricketMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public static FielderLocationsCricket Create(RecordData data)
		{
			return new FielderLocationsCricket(data);
		}

		#endregion

		#region Column data accessors

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public RecordData RecordData
		{
			get { return _data; }
		}

		#endregion

		#region General methods

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public FielderLocationsCricket Clone()
		{
			return Create(_data.Clone());
		}
		#endregion

		#region Regular properties

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Int32 BowlerId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Int32 StrikerId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Int16 SeqNo
		{
			get { return _data.GetInt16(2); }
			// The value is stored in a 16-bit column and may use the full Int16 range.
			set { _data.SetInt16(2, value); }
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public String Description
		{
			get { return _data.GetString(3); }
			set { _data.SetString(3, value); }
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public void SetLocationFielderIdByIndex(Int32 index, Int32 value)
		{
			// The slot index is turned into a column number through the metadata array, so it must
			// lie within that array's bounds; the same holds for the other seven slot accessors.
			_data.SetInt32((Int32)FielderLocationsCricketMetadata.LocationFielderIdFieldIndexes[index], value);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Int32 GetLocationFielderIdByIndex(Int32 index)
		{
			return _data.GetInt32((Int32)FielderLocationsCricketMetadata.LocationFielderIdFieldIndexes[index]);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public void SetLocationAngleByIndex(Int32 index, Int16 value)
		{
			_data.SetInt16((Int32)FielderLocationsCricketMetadata.LocationAngleFieldIndexes[index], value);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Int16 GetLocationAngleByIndex(Int32 index)
		{
			return _data.GetInt16((Int32)FielderLocationsCricketMetadata.LocationAngleFieldIndexes[index]);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public void SetLocationLengthByIndex(Int32 index, Byte value)
		{
			_data.SetByte((Int32)FielderLocationsCricketMetadata.LocationLengthFieldIndexes[index], value);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public Byte GetLocationLengthByIndex(Int32 index)
		{
			return _data.GetByte((Int32)FielderLocationsCricketMetadata.LocationLengthFieldIndexes[index]);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public void SetLocationIdByIndex(Int32 index, TrxCricketFielderLocationId value)
		{
			// The location ID lives in a byte column, so its enum value is cast to Byte on write
			// and back to the enum on read.
			_data.SetByte((Int32)FielderLocationsCricketMetadata.LocationIdFieldIndexes[index], (Byte)value);
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public TrxCricketFielderLocationId GetLocationIdByIndex(Int32 index)
		{
			return (TrxCricketFielderLocationId)_data.GetByte((Int32)FielderLocationsCricketMetadata.LocationIdFieldIndexes[index]);
		}

		#endregion

		#region Other methods



		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public void SetLocations(IList<TrxCricketLocation> locations)
		{
			if (locations == null) throw new ArgumentNullException("locations");

			// The slot count comes from the fielder-ID array alone; the angle, length and
			// location-ID arrays are indexed with the same slot numbers.
			var locationCount = FielderLocationsCricketMetadata.LocationFielderIdFieldIndexes.Length;

			// Holds the input positions of accepted entries, in input order; only the first
			// validLocationCount items are meaningful.
			var validLocationIndexes = new Int32[locationCount];

			var validLocationCount = 0;

			for (var sourceIndex = 0; sourceIndex < locations.Count; sourceIndex++) {
				var location = locations[sourceIndex];
				// A null entry throws ArgumentException naming its position.
				if (location == null) throw new ArgumentException(String.Format("{0}[{1}] was null", "locations", sourceIndex), "locations");
				// Entries with a fielder ID of zero or less are skipped without error and take no
				// slot.
				if (location.FielderId > 0) {
					// Throws as soon as one more positive-ID entry arrives than there are slots.
					if (validLocationCount >= locationCount) throw new ArgumentException(String.Format("More than {0} values", locationCount), "locations");
					// Rejects a fielder ID already accepted, except FP.UnknownId, which may
					// repeat. Example: IDs [5, 0, 9, 5] accept positions 0 and 2, skip position 1,
					// then throw on position 3 as a duplicate of 5. Because this pass finishes
					// before any write, a throw leaves the record unchanged.
					if (location.FielderId != FP.UnknownId && Array.FindIndex(validLocationIndexes, 0, validLocationCount, validLocationIndex => locations[validLocationIndex].FielderId == location.FielderId) >= 0) throw new ArgumentException(String.Format("Duplicate fielder = {0}", location.FielderId), "locations");
					validLocationIndexes[validLocationCount] = sourceIndex;
					validLocationCount++;
				}
			}

			// Every slot is written: accepted entries fill slots from 0 in input order, and the
			// remaining slots are reset to zero and TrxCricketFielderLocationId.Unknown so nothing
			// from an earlier call survives. Example: with three accepted entries, slots 0 to 2
			// hold them and every later slot is cleared.
			for (var destIndex = 0; destIndex < locationCount; destIndex++)
			{
				Int32 fielderId;
				Int16 angle;
				Byte length;
				TrxCricketFielderLocationId locationId;
				if (destIndex < validLocationCount) {
					var location = locations[validLocationIndexes[destIndex]];
					fielderId = location.FielderId;
					angle = location.Angle2;
					length = location.Length2;
					locationId = location.LocationId;
				} else {
					fielderId = 0;
					angle = 0;
					length = 0;
					locationId = TrxCricketFielderLocationId.Unknown;
				}
				SetLocationFielderIdByIndex(destIndex, fielderId);
				SetLocationAngleByIndex(destIndex, angle);
				SetLocationLengthByIndex(destIndex, length);
				SetLocationIdByIndex(destIndex, locationId);
			}
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public IList<TrxCricketLocation> GetLocations()
		{
			var locationCount = FielderLocationsCricketMetadata.LocationFielderIdFieldIndexes.Length;
			var list = new List<TrxCricketLocation>();
			for (var index = 0; index < locationCount; index++)
			{
				var playerId = GetLocationFielderIdByIndex(index);
				// Cleared slots hold fielder ID 0 after SetLocations, so this test drops them;
				// each call builds a new list.
				if (playerId > 0) {
					list.Add(new TrxCricketLocation() {
						FielderId = playerId,
						Angle2 = GetLocationAngleByIndex(index),
						Length2 = GetLocationLengthByIndex(index),
						LocationId = GetLocationIdByIndex(index)});
				}
			}
			return list;
		}

		/// <summary>
		/// <see cref="FielderLocationsCricketMetadata"/>
		/// </summary>
		public static Boolean FielderLocationsAreEqual(IList<TrxCricketLocation> locations1, IList<TrxCricketLocation> locations2)
		{
			// The comparison is positional and order-sensitive, so the same locations in a
			// different order count as unequal; a null list or null entry throws
			// NullReferenceException.
			if (locations1.Count != locations2.Count) {
				return false;
			}
			for (var index = 0; index < locations1.Count; index++)
			{
				if (locations1[index].FielderId != locations2[index].FielderId) {
					return false;
				}
				if (locations1[index].Angle2 != locations2[index].Angle2) {
					return false;
				}
				if (locations1[index].Length2 != locations2[index].Length2) {
					return false;
				}
				if (locations1[index].LocationId != locations2[index].LocationId) {
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
