/*
 * Wraps a RecordData laid out by BenchmarkSetMetadata and exposes its six fields as typed
 * properties. Each property reads and writes one fixed position, from 0 for the id to 5 for the
 * modification date.
 */
using System;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;



namespace FenlaNor.AMS.Metadata
	{
	
	public sealed class BenchmarkSet
		{
		private readonly RecordData _data;
		
		public BenchmarkSet()
			{
			_data = new RecordData(BenchmarkSetMetadata.Invariant);
			}
			
		/// <summary>
		/// Passes the data and BenchmarkSetMetadata.Invariant to Utilities.ValidateRecordData
		/// before keeping it. The parameterless constructor does not need this because it builds
		/// its data from that same metadata.
		/// </summary>
		public BenchmarkSet(RecordData data)			
			{
			Utilities.ValidateRecordData(data, BenchmarkSetMetadata.Invariant);
			_data = data;
			}
		
		public static BenchmarkSet Create(RecordData data)
			{
			return new BenchmarkSet(data);
			}
		
		public RecordData RecordData { get { return _data; } }
		
		/// <summary>
		/// Wraps the result of _data.Clone() through Create, so the clone goes through the same
		/// validation as the constructor.
		/// </summary>
		public BenchmarkSet Clone()
			{
			return Create(_data.Clone());
			}
		
		public int BenchmarkSetId
			{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
			}
		
		public string Name
			{
			get { return _data.GetString(1); }
			set { _data.SetString(1, value); }
			}
		
		public int Creator
			{
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2, value); }
			}
		
		public int ModifiedBy
			{
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
			}
		
		public DateTime DateCreatedUTC
			{
			get { return _data.GetDateTime(4); }
			set { _data.SetDateTime(4, value); }
			}
		
		public DateTime DateModifiedUtc
			{
			get { return _data.GetDateTime(5); }
			set { _data.SetDateTime(5, value); }
			}
		}
	}
