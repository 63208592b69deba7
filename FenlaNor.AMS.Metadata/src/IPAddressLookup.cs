/*
 * Gives typed access to one record held in a RecordData whose layout comes from
 * IPAddressLookupMetadata.Invariant. Each property reads or writes a slot by position, and those
 * positions follow the order of the field array in that metadata. For example, IPAddress is slot
 * 0, matching fldIPAddress as the first field, and DateTimeUpdatedUtc is slot 14, matching
 * fldDateTimeUpdatedUtc as the fifteenth field.
 */
using System;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class IPAddressLookup
	{
		private readonly RecordData _data;

		public IPAddressLookup()
		{
			_data = new RecordData(IPAddressLookupMetadata.Invariant);
		}
		/// <summary>
		/// Checks the given record against the IPAddressLookup layout with ValidateRecordData
		/// before storing it.
		/// </summary>
		public IPAddressLookup(RecordData data)
		{
			Utilities.ValidateRecordData(data, IPAddressLookupMetadata.Invariant);
			_data = data;
		}
		/// <summary>
		/// Has the RecordData-to-object shape needed for a converter method group, the same way
		/// HealthDataPoint.Create is used in FindAll.
		/// </summary>
		public static IPAddressLookup Create(RecordData data)
		{
			return new IPAddressLookup(data);
		}

		public RecordData RecordData {
			get { return _data; }
		}

		/// <summary>
		/// Goes through Create, so the cloned RecordData passes through the validating constructor
		/// before it is wrapped.
		/// </summary>
		public IPAddressLookup Clone()
		{
			return Create(_data.Clone());
		}

		public String IPAddress {
			get { return _data.GetString(0); }
			set { _data.SetString(0, value); }
		}
		public String City {
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
		}
		public String Continent {
			get { return _data.GetString(2); }
			set { _data.SetString(2, value); }
		}
		public String Country {
			get { return _data.GetString(3); }
			set { _data.SetString(3, value); }
		}
		/// <summary>
		/// Longitude and Latitude use the double accessors at slots 4 and 5, where the metadata
		/// declares fields with 0.0 defaults.
		/// </summary>
		public Double Longitude {
			get { return _data.GetDouble(4); }
			set { _data.SetDouble(4, value); }
		}
		public Double Latitude {
			get { return _data.GetDouble(5); }
			set { _data.SetDouble(5, value); }
		}
		public String TimeZone {
			get { return _data.GetString(6); }
			set { _data.SetString(6, value); }
		}
		public String PostalCode {
			get { return _data.GetString(7); }
			set { _data.SetString(7, value); }
		}
		public String Subdivisions {
			get { return _data.GetString(8); }
			set { _data.SetString(8, value); }
		}
		public String ISP {
			get { return _data.GetString(9); }
			set { _data.SetString(9, value); }
		}
		public String Organization {
			get { return _data.GetString(10); }
			set { _data.SetString(10, value); }
		}
		public String AutonomousSystemOrganization {
			get { return _data.GetString(11); }
			set { _data.SetString(11, value); }
		}
		public String Domain {
			get { return _data.GetString(12); }
			set { _data.SetString(12, value); }
		}
		public String UserType {
			get { return _data.GetString(13); }
			set { _data.SetString(13, value); }
		}
		public DateTime DateTimeUpdatedUtc {
			get { return _data.GetDateTime(14); }
			set { _data.SetDateTime(14, value); }
		}
	}
}
