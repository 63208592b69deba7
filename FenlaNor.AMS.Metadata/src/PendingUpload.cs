using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Typed wrapper over a RecordData row of the pending-upload table; field positions 0 to 2 match
  /// the order in PendingUploadMetadata.GetFields.
  /// </summary>
  public sealed class PendingUpload
  {
    private readonly RecordData _data;

    #region Public

    public PendingUpload()
    {
      _data = new RecordData(PendingUploadMetadata.Invariant);
    }

    public PendingUpload(RecordData data)
    {
      // Supplied data is checked against this table's metadata so a record of another table is
      // rejected instead of being wrapped.
      Utilities.ValidateRecordData(data, PendingUploadMetadata.Invariant);
      _data = data;
    }

    /// <summary>
    /// A factory method for creating instances of PendingUpload.
    /// </summary>
    /// <param name="data">Reference to a record data <see cref="RecordData"></see>.</param>
    /// <returns>Instance of type PendingUpload or throws an exception when the record data references to another type of table.</returns>
    public static PendingUpload Create(RecordData data)
    {
      return new PendingUpload(data);
    }

    public RecordData RecordData { get { return _data; } }

    public PendingUpload Clone()
    {
      // The underlying data is cloned and then revalidated through Create, so the copy shares no
      // storage with this instance.
      return PendingUpload.Create(_data.Clone());
    }
    /// <summary>
    /// The primary key for the table referenced to this class.
    /// </summary>
    public System.Int32 PendingUploadId
    {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }
    public System.String Table
    {
      get { return _data.GetString(1); }
      set { _data.SetString(1, value); }
    }
    public System.String PKFieldList
    {
      get { return _data.GetString(2); }
      set { _data.SetString(2, value); }
    }
    
    #endregion

    #region Public Api Methods on Complex Properties
    
    /// <summary>
    /// Created by the designer. Replace to own implementation if the format of PKFieldList is not up to date.
    /// </summary>
    public List< KeyValuePair< string, int > > GetPKFieldList()
    {
      List< KeyValuePair< string, int > > result = new List< KeyValuePair< string, int > >();
      // An empty list yields an empty result rather than one entry with an empty field name.
      if (this.PKFieldList.Length > 0)
      {
        foreach (string s1 in this.PKFieldList.Split(new char[] { ',' }))
        {
          // Each entry has the form field=id; an entry without '=' has no second part, and
          // indexing it would throw rather than be skipped.
          string[] keyValueParts = s1.Split(new char[] {'='});
          string field = keyValueParts[0];
          int id;
          // Entries whose id does not parse as an integer are dropped silently, so the result can
          // be shorter than the stored list.
          if (Int32.TryParse(keyValueParts[1], out id))
          {
            result.Add(new KeyValuePair<string, int>(field, id));
          }
        }
      }
      return result;
    }
    
    /// <summary>
    /// Created by the designer. Replace to own implementation if the format of PKFieldList is not up to date.
    /// </summary>
    public void SetPKFieldList( List< KeyValuePair< string, int > > data )
    {
      StringBuilder result = new StringBuilder();
      foreach (KeyValuePair<string, int> pair in data)
      {
        if (result.Length > 0)
          result.Append(",");
        // Ids are written with the invariant culture so GetPKFieldList can parse them back
        // regardless of the current culture; for example, pairs (A,5) and (B,7) give "A=5,B=7".
        result.Append(pair.Key).Append("=").Append(pair.Value.ToString(CultureInfo.InvariantCulture));
      }
      this.PKFieldList = result.ToString();
    }
    
    #endregion
  }
}
