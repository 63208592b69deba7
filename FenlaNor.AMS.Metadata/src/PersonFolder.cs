/*
 * Wraps a RecordData for the person folder table in typed properties over slots 0 to 8: name,
 * owner id, folder type, parent link, audit ids and UTC timestamps. Instances either start from
 * PersonFolderMetadata.Invariant or validate a supplied record against it. Properties read and
 * write that shared record in place.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	public sealed class PersonFolder
	{
		/// <summary>
		/// A root folder's parent id: the shared unknown id 28.
		/// </summary>
		public const int RootParentFolderId = FP.UnknownId;

		/// <summary>
		/// The id of a folder that is not a stored row (a grouping node); -1 lists the top level.
		/// </summary>
		public const int UnsetPersonFolderId = -1;

		private readonly RecordData _data;
		
		public PersonFolder()
		{
			_data = new RecordData(PersonFolderMetadata.Invariant);
		}

		public PersonFolder(RecordData data)
		{
			// The record is checked against the folder schema before it is stored, so a record
			// built for another table is stopped here.
			Utilities.ValidateRecordData(data, PersonFolderMetadata.Invariant);
			_data = data;
		}

		public static PersonFolder Create(RecordData data)
		{
			return new PersonFolder(data);
		}
		
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}
		
		public PersonFolder Clone()
		{
			return Create(_data.Clone());
		}
		
		public Int32 PersonFolderId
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
		
		public String Name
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
		
		public Int32 PersonOrGroupId
		{
			get
			{
				return _data.GetInt32(2);
			}
			set
			{
				_data.SetInt32(2, value);
			}
		}
		
		public FPFolderType FolderType
		{
			get
			{
				// Plain cast: a stored number outside FPFolderType's named values comes back as
				// that raw number.
				return (FPFolderType)_data.GetInt32(3);
			}
			set
			{
				_data.SetInt32(3, (Int32)value);
			}
		}
		
		public Int32 ParentFolderId
		{
			get
			{
				// Compare with RootParentFolderId to tell whether this folder sits at the root.
				return _data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, value);
			}
		}
		
		public Int32 CreatorId
		{
			get
			{
				return _data.GetInt32(5);
			}
			set
			{
				_data.SetInt32(5, value);
			}
		}
		
		public Int32 ModifiedById
		{
			get
			{
				return _data.GetInt32(6);
			}
			set
			{
				_data.SetInt32(6, value);
			}
		}
		
		public DateTime DateCreatedUTC
		{
			get
			{
				return _data.GetDateTime(7);
			}
			set
			{
				// Stored as given; nothing here converts to UTC, so callers must pass values that
				// are already UTC.
				_data.SetDateTime(7, value);
			}
		}
		
		public DateTime DateModifiedUTC
		{
			get
			{
				return _data.GetDateTime(8);
			}
			set
			{
				_data.SetDateTime(8, value);
			}
		}
	}
}
