/*
 * Describes the tblIPAddressLookup record layout: fifteen named fields with defaults, a primary
 * key, and null for indexes and foreign keys. These are built once into static metadata objects.
 * The Invariant instance is what IPAddressLookup validates against and uses to create new records.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class IPAddressLookupMetadata
	{
		public const string TableName = "tblIPAddressLookup";

		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}
		public static RecordMetadata Instance {
			get { return _instance; }
		}

		/// <summary>
		/// Static field initializers run in textual order, so _invariantInstance is built before
		/// _instance wraps it. Swapping these two lines would hand RecordMetadata a null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		/// <summary>
		/// Array position is the slot number that the IPAddressLookup properties use. Inserting or
		/// moving an entry shifts the index of every later property.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			return new[]
			{
				new FieldInvariantMetadata("fldIPAddress", "", 50),
				new FieldInvariantMetadata("fldCity", "", 64),
				new FieldInvariantMetadata("fldContinent", "", 32),
				new FieldInvariantMetadata("fldCountry", "", 64),
				new FieldInvariantMetadata("fldLongitude", 0.0),
				new FieldInvariantMetadata("fldLatitude", 0.0),
				new FieldInvariantMetadata("fldTimeZone", "", 64),
				new FieldInvariantMetadata("fldPostalCode", "", 16),
				new FieldInvariantMetadata("fldSubdivisions", "", 128),
				new FieldInvariantMetadata("fldISP", "", 128),
				new FieldInvariantMetadata("fldOrganization", "", 128),
				new FieldInvariantMetadata("fldAutonomousSystemOrganization", "", 128),
				new FieldInvariantMetadata("fldDomain", "", 64),
				new FieldInvariantMetadata("fldUserType", "", 32),
				new FieldInvariantMetadata("fldDateTimeUpdatedUtc", FP.UnknownDate),
			};
		}
		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}
		/// <summary>
		/// For both indexes and foreign keys, null rather than an array is passed straight into
		/// RecordInvariantMetadata.
		/// </summary>
		private static RecordIndex[] GetIndexes()
		{
			return null;
		}
		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
	}
}
