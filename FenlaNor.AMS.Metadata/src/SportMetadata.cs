/*
 * Sport wraps one RecordData laid out by SportMetadata and exposes typed properties over it, while
 * SportMetadata builds that layout once in static initialization. The layout has four fixed fields
 * followed by nine blocks of MaxSkillCount per-skill fields. Every per-skill accessor turns a
 * 0-based skill index into a field position through SportMetadata.GetSkillFieldIndex, which adds
 * the index to the block's first SportFieldIndex value. So the enum values, the block order in
 * GetFields and the accessors must agree. Reads and writes go straight to the RecordData, so
 * anything holding the same RecordData sees the changes.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace FenlaNor.AMS.Metadata {
  /// <summary>
  /// Holds no state besides _data; every property and skill accessor reads or writes a field of it
  /// by position.
  /// </summary>
  public sealed class Sport {
    public const int MaxSkillCount = 50;

    /// <summary>
    /// Always built from or checked against SportMetadata.Invariant: the parameterless constructor
    /// creates it from that metadata, and the other constructor validates against it.
    /// </summary>
    private readonly RecordData _data;

    public Sport() {
      _data = new RecordData(SportMetadata.Invariant);
    }

    /// <summary>
    /// Adopts the given RecordData rather than copying it, after Utilities.ValidateRecordData
    /// checks it against SportMetadata.Invariant, so the caller and this Sport share one record.
    /// </summary>
    public Sport(RecordData data) {
      Utilities.ValidateRecordData(data, SportMetadata.Invariant);

      _data = data;
    }

    /// <summary>
    /// Has the shape of a converter (RecordData in, Sport out), so it can be passed as a delegate
    /// to Utilities.ConvertAll when turning read results into Sport objects.
    /// </summary>
    public static Sport Create(RecordData data) {
      return new Sport(data);
    }

    /// <summary>
    /// Returns the same instance the properties use, so edits made directly on it change this
    /// Sport.
    /// </summary>
    public RecordData RecordData {
      get { return _data; }
    }

    /// <summary>
    /// The new Sport wraps the result of RecordData.Clone rather than _data, so setters on the
    /// clone write to a different RecordData object.
    /// </summary>
    public Sport Clone() {
      return Create(_data.Clone());
    }

    /// <summary>
    /// Positions 0 to 2 match the first three entries created in SportMetadata.GetFields: fldSport,
    /// fldName and fldIsActive.
    /// </summary>
    public int SportId {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }

    public string Name {
      get { return _data.GetString(1); }
      set { _data.SetString(1, value); }
    }

    public bool IsActive {
      get { return _data.GetBoolean(2); }
      set { _data.SetBoolean(2, value); }
    }

    /// <summary>
    /// Each ByIndex accessor takes a 0-based skill index from 0 to MaxSkillCount - 1. An index
    /// outside that range makes the SportMetadata lookup throw ArgumentOutOfRangeException before
    /// any field is touched. Enum values are stored as their int value.
    /// </summary>
    public void SetSkillTextByIndex(int index, string value) {
      _data.SetString((int)SportMetadata.GetSkillTextFieldIndex(index), value);
    }

    public string GetSkillTextByIndex(int index) {
      return _data.GetString((int)SportMetadata.GetSkillTextFieldIndex(index));
    }

    public void SetSkillCodeTypeByIndex(int index, FPCodeTypeId value) {
      _data.SetInt32((int)SportMetadata.GetSkillCodeTypeFieldIndex(index), (int)value);
    }

    public FPCodeTypeId GetSkillCodeTypeByIndex(int index) {
      return (FPCodeTypeId)_data.GetInt32((int)SportMetadata.GetSkillCodeTypeFieldIndex(index));
    }

    public void SetSkillControlTypeByIndex(int index, FPControlType value) {
      _data.SetInt32((int)SportMetadata.GetSkillControlTypeFieldIndex(index), (int)value);
    }

    public FPControlType GetSkillControlTypeByIndex(int index) {
      return (FPControlType)_data.GetInt32((int)SportMetadata.GetSkillControlTypeFieldIndex(index));
    }

    public void SetSkillShowOnMedicalByIndex(int index, bool value) {
      _data.SetBoolean((int)SportMetadata.GetSkillShowOnMedicalFieldIndex(index), value);
    }

    public bool GetSkillShowOnMedicalByIndex(int index) {
      return _data.GetBoolean((int)SportMetadata.GetSkillShowOnMedicalFieldIndex(index));
    }

    /// <summary>
    /// Stores the role list as one string of invariant-culture integers joined by commas; for
    /// example 3, 7 and 12 become "3,7,12". A null or empty list stores an empty string.
    /// </summary>
    public void SetSkillShowOnProfileForRolesByIndex(int index, IEnumerable<int> values) {
      StringBuilder buf = new StringBuilder();
      if (values != null) {
        string delimiter = "";
        foreach (int value in values) {
          buf.Append(delimiter).Append(value.ToString(CultureInfo.InvariantCulture));
          delimiter = ",";
        }
      }
      _data.SetString((int)SportMetadata.GetSkillShowOnProfileForRolesFieldIndex(index), buf.ToString());
    }

    /// <summary>
    /// Reverses the setter's format: after trimming, an empty string gives an empty array, and
    /// otherwise each comma-separated token is parsed, so "3,7,12" returns {3, 7, 12}.
    /// </summary>
    public int[] GetSkillShowOnProfileForRolesByIndex(int index) {
      string s = _data.GetString((int)SportMetadata.GetSkillShowOnProfileForRolesFieldIndex(index)).Trim();
      if (s.Length == 0) {
        return new int[0];
      }
      // Int32.Parse throws FormatException on a token that is empty or not a number, such as the
      // middle token of "3,,7".
      return Utilities.ConvertAll<string, int>(s.Split(','), delegate (string token) { return Int32.Parse(token, CultureInfo.InvariantCulture); });
    }

    public void SetValidationTypeByIndex(int index, FPValidationType value) {
      _data.SetInt32((int)SportMetadata.GetSkillValidationTypeFieldIndex(index), (int)value);
    }

    public FPValidationType GetValidationTypeByIndex(int index) {
      return (FPValidationType)_data.GetInt32((int)SportMetadata.GetSkillValidationTypeFieldIndex(index));
    }

    public void SetIsActiveByIndex(int index, bool value) {
      _data.SetBoolean((int)SportMetadata.GetSkillIsActiveFieldIndex(index), value);
    }

    public bool GetIsActiveByIndex(int index) {
      return _data.GetBoolean((int)SportMetadata.GetSkillIsActiveFieldIndex(index));
    }

    public void SetSortOrderByIndex(int index, int value) {
      _data.SetInt32((int)SportMetadata.GetSkillSortOrderFieldIndex(index), value);
    }

    public int GetSortOrderByIndex(int index) {
      return _data.GetInt32((int)SportMetadata.GetSkillSortOrderFieldIndex(index));
    }

    public void SetEntityTypeByIndex(int index, EntityType value) {
      _data.SetInt32((int)SportMetadata.GetEntityTypeFieldIndex(index), (int)value);
    }

    public EntityType GetEntityTypeByIndex(int index) {
      return (EntityType)_data.GetInt32((int)SportMetadata.GetEntityTypeFieldIndex(index));
    }

    // ユーティリティメソッド

    public int[] GetSkillIndexesInSortOrder() {
      // Pairs each skill index 0 to 49 with its stored sort order. All MaxSkillCount skills are
      // read, whether active or not.
      int[] indexes = new int[MaxSkillCount];
      int[] sortOrders = new int[MaxSkillCount];
      for (int i = 0; i < MaxSkillCount; i++) {
        indexes[i] = i;
        sortOrders[i] = this.GetSortOrderByIndex(i);
      }
      // Orders the indexes by ascending sort order: with sort orders 3, 1 and 2 for skills 0, 1
      // and 2, skill 1 comes before skill 2, which comes before skill 0. Array.Sort is not stable,
      // so skills with equal sort orders can come out in any relative order. The checked
      // subtraction throws OverflowException when the difference of two values overflows an int.
      Array.Sort(indexes, delegate (int index1, int index2) {
        checked { return sortOrders[index1] - sortOrders[index2]; }
      });
      return indexes;
    }

    /// <summary>
    /// Counts the per-skill IsActive flags across all MaxSkillCount slots; the fldSkillCount field
    /// is not consulted.
    /// </summary>
    public int GetActiveSkillCount() {
      int count = 0;
      for (int index = 0; index < MaxSkillCount; index++) {
        if (this.GetIsActiveByIndex(index)) {
          count++;
        }
      }
      return count;
    }
  }

  /// <summary>
  /// Static initialization builds the table layout once, and Invariant and Instance hand out those
  /// same objects on every call.
  /// </summary>
  public static class SportMetadata {
    public const string TableName = "tblSport";

    public static RecordInvariantMetadata Invariant {
      get { return _invariantInstance; }
    }

    public static RecordMetadata Instance {
      get { return _instance; }
    }

    /// <summary>
    /// Static field initializers run in declaration order, so _invariantInstance must stay above
    /// _instance, which is built from it; if the two were swapped, _instance would receive null.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

    private static RecordInvariantMetadata GetInvariantMetadata() {
      return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
    }

    /// <summary>
    /// Each entry's position in the returned array is the field index RecordData uses. So the
    /// blocks below must follow the numeric order of SportFieldIndex that the Get...FieldIndex
    /// methods add offsets to.
    /// </summary>
    private static FieldInvariantMetadata[] GetFields() {
      // NOTE: 要素追加時はFieldIndexの順序に注意すること。
      FieldInvariantMetadata[] metadata = new FieldInvariantMetadata[] {
        new FieldInvariantMetadata("fldSport", 0),
        new FieldInvariantMetadata("fldName", "", 255),
        new FieldInvariantMetadata("fldIsActive", true),
        new FieldInvariantMetadata("fldSkillCount", 28),
      };
      // Grows the array from 4 fixed entries to 4 + 50 * 9 = 454, one slot per skill for each of
      // the nine per-skill blocks filled next.
      int startIndex = metadata.Length;
      Array.Resize(ref metadata, startIndex + Sport.MaxSkillCount * 9);

      // destIndex carries on across all nine loops, so each block starts where the previous one
      // ended: the text block takes positions 4 to 53, the code-type block 54 to 103, and so on.
      // Each field's name is the ToString of its SportFieldIndex value.
      int destIndex = startIndex;
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillTextFieldIndex(srcIndex).ToString(), "", 255);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillCodeTypeFieldIndex(srcIndex).ToString(), FP.UnknownId);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillControlTypeFieldIndex(srcIndex).ToString(), FP.UnknownId);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillValidationTypeFieldIndex(srcIndex).ToString(), FP.UnknownId);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillShowOnMedicalFieldIndex(srcIndex).ToString(), false);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillIsActiveFieldIndex(srcIndex).ToString(), false);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        // New skills default to sort order 1, so until changed they all tie in
        // GetSkillIndexesInSortOrder.
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillSortOrderFieldIndex(srcIndex).ToString(), 1);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetSkillShowOnProfileForRolesFieldIndex(srcIndex).ToString(), "", 0);
        destIndex++;
      }
      for (int srcIndex = 0; srcIndex < Sport.MaxSkillCount; srcIndex++) {
        metadata[destIndex] = new FieldInvariantMetadata(SportMetadata.GetEntityTypeFieldIndex(srcIndex).ToString(), FP.UnknownId);
        destIndex++;
      }

      return metadata;
    }

    /// <summary>
    /// Gets the field inxedx for the specified skill index.
    /// </summary>
    /// <param name="baseFieldIndex">The field index for index 0</param>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Specified field index offset by index</returns>
    private static SportFieldIndex GetSkillFieldIndex(SportFieldIndex baseFieldIndex, int index) {
      // Guards every per-skill lookup by accepting only 0 to MaxSkillCount - 1, so skill 50 or -1
      // throws instead of reaching a field in another block.
      if (index < 0 || index >= Sport.MaxSkillCount) {
        throw new ArgumentOutOfRangeException("index", String.Format("Invalid skill index = {0}", index));
      }
      // Adds the offset to the block's first value; for example, GetSkillTextFieldIndex(2) yields
      // fldSkill1Text + 2, the text field of the third skill.
      return (SportFieldIndex)checked((int)baseFieldIndex + index);
    }

    /// <summary>
    /// Gets the field index of skillXText for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXText</returns>
    public static SportFieldIndex GetSkillTextFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1Text, index);
    }

    /// <summary>
    /// Gets the field index of skillXCodeType for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXCodeType</returns>
    public static SportFieldIndex GetSkillCodeTypeFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1CodeType, index);
    }

    /// <summary>
    /// Gets the field index of skillXControlType for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXControlType</returns>
    public static SportFieldIndex GetSkillControlTypeFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1ControlType, index);
    }

    /// <summary>
    /// Gets the field index of skillXValidationType for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXValidationType</returns>
    public static SportFieldIndex GetSkillValidationTypeFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1ValidationType, index);
    }

    /// <summary>
    /// Gets the field index of skillXShowOnMedical for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXShowOnMedical</returns>
    public static SportFieldIndex GetSkillShowOnMedicalFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1ShowOnMedical, index);
    }

    /// <summary>
    /// Gets the field index of skillXShowOnProfileForRoles for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXShowOnProfileForRoles</returns>
    public static SportFieldIndex GetSkillShowOnProfileForRolesFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSkill1ShowOnProfileForRoles, index);
    }

    /// <summary>
    /// Gets the field index of isActiveX for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of isActiveX</returns>
    public static SportFieldIndex GetSkillIsActiveFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldIsActive1, index);
    }

    /// <summary>
    /// Gets the field index of skillXSortOrder for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXSortOrder</returns>
    public static SportFieldIndex GetSkillSortOrderFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldSortOrder1, index);
    }

    /// <summary>
    /// Gets the field index of skillXEntityType for the specified index.
    /// </summary>
    /// <param name="index">0-origin skill index</param>
    /// <returns>Field index of skillXEntityType</returns>
    public static SportFieldIndex GetEntityTypeFieldIndex(int index) {
      return GetSkillFieldIndex(SportFieldIndex.fldEntityType1, index);
    }

    private static RecordPrimaryKey GetPrimaryKey() {
      return new RecordPrimaryKey(1);
    }

    private static RecordIndex[] GetIndexes() {
      return null;
    }

    private static RecordForeignKey[] GetForeignKeys() {
      return null;
    }
  }
}
