/*
 * Typed wrapper over one DepthChart RecordData: each property reads or writes a fixed slot, and
 * slots 0 to 13 follow the field order declared in DepthChartMetadata.GetFields. The wrapper holds
 * no other state, so an independent object has to come from Clone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalneTor.Metadata;
using DalneTor.Core;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	public sealed class DepthChart
	{
		private readonly RecordData _data;

		public DepthChart()
		{
			_data = new RecordData(DepthChartMetadata.Invariant);
		}

		/// <summary>
		/// Checks data against DepthChartMetadata.Invariant through Utilities.ValidateRecordData
		/// before keeping it; the parameterless constructor skips this and builds a fresh record
		/// from the same metadata.
		/// </summary>
		public DepthChart(RecordData data)
		{
			Utilities.ValidateRecordData(data, DepthChartMetadata.Invariant);
			_data = data;
		}

		public static DepthChart Create(RecordData data)
		{
			return new DepthChart(data);
		}

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// The copy wraps whatever _data.Clone() returns, so setters on it write to that object and
		/// not to this instance's _data.
		/// </summary>
		public DepthChart Clone()
		{
			return Create(_data.Clone());
		}

		public int DepthChartId
		{
			get
			{
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}

		public string Name
		{
			get
			{
				return _data.GetString(1);
			}
			set
			{
				_data.SetString(1, value);
			}
		}

		public bool IsActive
		{
			get
			{
				return _data.GetBoolean(2);
			}
			set
			{
				_data.SetBoolean(2, value);
			}
		}

		public int CreatorId
		{
			get
			{
				return _data.GetInt32(3);
			}
			set
			{
				_data.SetInt32(3, value);
			}
		}

		public int ModifiedById
		{
			get
			{
				return _data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, value);
			}
		}

		public DateTime DateCreatedUTC
		{
			get
			{
				return _data.GetDateTime(5);
			}
			set
			{
				_data.SetDateTime(5, value);
			}
		}

		public DateTime DateModifiedUTC
		{
			get
			{
				return _data.GetDateTime(6);
			}
			set
			{
				_data.SetDateTime(6, value);
			}
		}

		/// <summary>
		/// Enum properties store the int value in their slot; the casts do not check that a stored
		/// int names a defined member.
		/// </summary>
		public DepthChartSecurityModel SecurityModel
		{
			get
			{
				return (DepthChartSecurityModel) _data.GetInt32(7);
			}
			set
			{
				_data.SetInt32(7, (int)value);
			}
		}

		/// <summary>
		/// Backed by slot 8, the fldAccessModel field, although the property type is
		/// DepthChartDataMode.
		/// </summary>
		public DepthChartDataMode AccessModel
		{
			get
			{
				return (DepthChartDataMode) _data.GetInt32(8);
			}
			set
			{
				_data.SetInt32(8, (int)value);
			}
		}

		public string RankingColumnVisibility
		{
			get
			{
				return _data.GetString(9);
			}
			set
			{
				_data.SetString(9, value);
			}
		}

		public string RankingColumnSkillArea
		{
			get
			{
				return _data.GetString(10);
			}
			set
			{
				_data.SetString(10, value);
			}
		}

		public string RankingColumnRankArea
		{
			get
			{
				return _data.GetString(11);
			}
			set
			{
				_data.SetString(11, value);
			}
		}

		public string RatingToolOption
		{
			get
			{
				return _data.GetString(12);
			}
			set
			{
				_data.SetString(12, value);
			}
		}

		public DepthChartShowMode ShowMode
		{
			get
			{
				return (DepthChartShowMode) _data.GetInt32(13);
			}
			set
			{
				_data.SetInt32(13, (int)value);
			}
		}
	}
}
