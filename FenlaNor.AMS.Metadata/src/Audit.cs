using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Audit records are used to store the results of any actions the users performs, such as accessing a content file, modifying a person, or logging in.
	/// </summary>
	public sealed class Audit
	{
		/// <summary>
		/// This field is the only storage for the class. Every property reads and writes it by
		/// field position.
		/// </summary>
		private readonly RecordData _data;

		/// <overloads>
		/// Initializes a new instance of the <see cref="Audit"/> class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="Audit"/> class.
		/// </summary>
		/// <remarks>
		/// Initializes a new instance of the <see cref="Audit"/> class, setting default values in all fields.
		/// </remarks>
		public Audit()
		{
			// The record starts with the metadata defaults, which give fldDateTime the value
			// FP.UnknownDate.
			_data = new RecordData(AuditMetadata.Invariant);

			// Overrides the FP.UnknownDate default so a new audit entry carries its creation time
			// in UTC.
			this.DateTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Audit"/> class.
		/// </summary>
		/// <remarks>
		/// Initializes the class to use the data of the specified underlying record (rather than a copy).
		/// </remarks>
		/// <param name="data">The underlying data record.</param>
		/// <exception cref="InvalidOperationException">
		/// Thrown when the record data cannot be used to create this object because its invariant metadata is incorrect.
		/// If the field count is correct, usually the database table used to initialize <paramref name="data"/> has the wrong schema.
		/// </exception>
		public Audit(RecordData data)
		{
			// Validation runs before assignment, so a record whose metadata does not match never
			// becomes bound to the object.
			Utilities.ValidateRecordData(data, AuditMetadata.Invariant);
			// The record is shared rather than copied, so changes made here are visible to every
			// holder of data.
			_data = data;
		}
		/// <summary>
		/// Creates a new instance of the metadata object.
		/// </summary>
		/// <param name="data">The underlying data record.</param>
		/// <returns>A new instance of the class.</returns>
		public static Audit Create(RecordData data)
		{
			return new Audit(data);
		}

		/// <summary>
		/// Gets the underlying combined record.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Clones the item and the underlying data.
		/// </summary>
		/// <returns>A new instance of the class.</returns>
		public Audit Clone()
		{
			// Clones the record data as well, so edits to the clone do not reach the original
			// record.
			return Create(_data.Clone());
		}


		/// <summary>
		/// Gets or sets the log record's unique identifier.
		/// </summary>
		public int AuditId
		{
			get
			{
				// Field positions 0 to 10 follow the order in AuditMetadata.GetFields. Reordering
				// that list changes which column each property reads.
				return _data.GetInt32(0);
			}
			set
			{
				_data.SetInt32(0, value);
			}
		}

		/// <summary>
		/// Gets or sets the identifier of the person whose action created this log (0 if not known).
		/// </summary>
		public int PersonId
		{
			get
			{
				return _data.GetInt32(1);
			}
			set
			{
				_data.SetInt32(1, value);
			}
		}

		/// <summary>
		/// Gets or sets the date and time this log record was created.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return _data.GetDateTime(2);
			}
			set
			{
				_data.SetDateTime(2, value);
			}
		}

		/// <summary>
		/// Gets or sets the IP address of the client that performed the action generating the log (if available)
		/// or of the server that ran the business logic.
		/// </summary>
		/// <remarks>
		/// This field might be populated by the server with the address of the client when a web method is called remotely.
		/// The authenticated services include this field in the log table to enable auditing.
		/// </remarks>
		public string IPAddress
		{
			get
			{
				return _data.GetString(3);
			}
			set
			{
				_data.SetString(3, value);
			}
		}

		/// <summary>
		/// Gets or sets the action type this log record represents.
		/// </summary>
		public AuditAction Action
		{
			get
			{
				// The stored int is cast without a range check, so values outside the defined
				// AuditAction members pass through unchanged.
				return (AuditAction)_data.GetInt32(4);
			}
			set
			{
				_data.SetInt32(4, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the type of the log record's subject item.
		/// </summary>
		public AuditType AuditItem
		{
			get
			{
				// Values outside AuditType are cast through unchecked.
				return (AuditType)_data.GetInt32(5);
			}
			set
			{
				_data.SetInt32(5, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the first part of the log's primary key.
		/// </summary>
		/// <remarks>
		/// A log's primary key consists of the AuditItem, KeyValue1, and KeyValue2, although in many cases one or both of the
		/// KeyValue fields are zero.  This field is the identifier of the log's subject item, that is what this log entry is
		/// about.  Its meaning depends on the AuditItem.  For example, if AuditItem is LabelUnload, this field is the LabelId.
		/// </remarks>
		public int KeyValue1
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

		/// <summary>
		/// Gets or sets the second part of the log's primary key.
		/// </summary>
		/// <remarks>
		/// A log's primary key consists of the AuditItem, KeyValue1, and KeyValue2, although in many cases one or both of the
		/// KeyValue fields are zero.  This field is always zero, since no item types use it at this time.
		/// </remarks>
		public int KeyValue2
		{
			get
			{
				return _data.GetInt32(7);
			}
			set
			{
				_data.SetInt32(7, value);
			}
		}

		/// <summary>
		/// Gets or sets the log record's text.
		/// </summary>
		/// <remarks>
		/// This field is optional and depends on the AuditItem type and the Action type.  For example, if AuditItem is LabelUnload and
		/// the action is Upload, and if the upload was successful, this field is empty.  On the other hand, if the upload fails,
		/// this field typically describes the failure.  When the AuditItem is Person and the Action is Update, this field contains a description
		/// of the data fields that were changed by the update, such as "First Name: From Joseph to Tim\r\nLast Name: From Smith to Jones".
		/// </remarks>
		public string Text
		{
			get
			{
				return _data.GetString(8);
			}
			set
			{
				_data.SetString(8, value);
			}
		}

		/// <summary>
		/// Gets or sets the identifier of the content region of the item affected.
		/// </summary>
		public int RegionId
		{
			get
			{
				return _data.GetInt32(9);
			}
			set
			{
				_data.SetInt32(9, value);
			}
		}

		/// <summary>
		/// Gets or sets the identifier of the access role of the item affected.
		/// </summary>
		public int RoleId
		{
			get
			{
				return _data.GetInt32(10);
			}
			set
			{
				_data.SetInt32(10, value);
			}
		}
	}
}
