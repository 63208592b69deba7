using DalneTor.Metadata;
using System;
namespace FenlaNor.Central.Metadata
{
  /// <summary>
  /// Object wrapper for SiteReferencePlatform metadata.
  /// </summary>
  public sealed class SiteReferencePlatform
  {
    /// <summary>
    /// Holds all field values. Property getters and setters read and write it by position.
    /// </summary>
    private readonly RecordData _data;

    /// <summary>
    /// Constructs a new object of SiteReferencePlatform with default-initialized data.
    /// </summary>
    public SiteReferencePlatform()
    {
      // The record is laid out from this table's metadata, so index 0 is fldSiteReferenceId and
      // index 1 is fldPlatform.
      _data = new RecordData(SiteReferencePlatformMetadata.Invariant);
    }

    /// <summary>
    /// Constructs a new object of SiteReferencePlatform with the given data.
    /// </summary>
    public SiteReferencePlatform(RecordData data)
    {
      // Make sure the data is valid for this table:
      Utilities.ValidateRecordData(data, SiteReferencePlatformMetadata.Invariant);
      // Save the validated data:
      _data = data;
    }

    /// <summary>
    /// Factory that matches the Create delegate shape used for bulk conversion. It validates
    /// through the constructor.
    /// </summary>
    public static SiteReferencePlatform Create(RecordData data)
    {
      return new SiteReferencePlatform(data);
    }

    /// <summary>
    /// Record data.
    /// </summary>
    public RecordData RecordData
    {
      get { return _data; }
    }

    public int SiteReferenceId
    {
      // Position 0 must stay in step with the first entry in the metadata field list.
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }

    public int Platform
    {
      // Position 1 must stay in step with the second entry in the metadata field list.
      get { return _data.GetInt32(1); }
      set { _data.SetInt32(1, value); }
    }
  }
}
