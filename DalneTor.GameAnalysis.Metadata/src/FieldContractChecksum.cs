/*
 * Two IFieldSecurity implementations convert one field value to and from its secured form. Each
 * reads other fields of the same record as parameters for the Security routines: mode, match and
 * period, plus an id or a milliseconds field. Each is built with the column indexes of those
 * fields and reports the field type it expects through the explicitly implemented
 * ExpectedDataType.
 */
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;
using System.Runtime.CompilerServices;

namespace DalneTor.GameAnalysis.Metadata
{
  internal sealed class FieldSecurity_SecureMillisecs : IFieldSecurity
  {
    public const FieldType ExpectedDataType = FieldType.Int32;
    readonly int _modeFieldIndex;
    readonly int _matchFieldIndex;
    readonly int _idFieldIndex;
    readonly int _periodFieldIndex;

    public FieldSecurity_SecureMillisecs(int modeFieldIndex, int matchFieldIndex, int idFieldIndex, int periodFieldIndex)
    {
      _modeFieldIndex = modeFieldIndex;
      _matchFieldIndex = matchFieldIndex;
      _idFieldIndex = idFieldIndex;
      _periodFieldIndex = periodFieldIndex;
    }

    FieldType IFieldSecurity.ExpectedDataType
    {
      get { return ExpectedDataType; }
    }

    /// <summary>
    /// Parameter fields are read with GetValue and unboxed by direct casts, so they must already
    /// hold boxed ints, and value must be a boxed int too.
    /// </summary>
    public object SecureValue(RecordData data, object value)
    {
      return Security.SecureMillisecs(
        (SecureMillisecsMode)(int)data.GetValue(_modeFieldIndex),
        (int)data.GetValue(_matchFieldIndex), (int)data.GetValue(_idFieldIndex), (int)data.GetValue(_periodFieldIndex),
        (int)value);
    }

    /// <summary>
    /// Unlike SecureValue, this reads parameters via GetInt32 and converts value with
    /// Convert.ToInt32, so the value being cleared may arrive as any convertible type.
    /// </summary>
    public object ClearValue(RecordData data, object value)
    {
      return Security.ClearMillisecs(
        (SecureMillisecsMode)data.GetInt32(_modeFieldIndex),
        data.GetInt32(_matchFieldIndex), data.GetInt32(_idFieldIndex), data.GetInt32(_periodFieldIndex),
        Convert.ToInt32(value));
    }
  }

  internal sealed class FieldSecurity_SecureTrace : IFieldSecurity
  {
    public const FieldType ExpectedDataType = FieldType.Double;

    readonly int _modeFieldIndex;
    readonly int _matchFieldIndex;
    readonly int _periodFieldIndex;
    readonly int _milliSecsFieldIndex;
    /// <summary>
    /// Picks which of the two outputs of the XY routines this instance returns: X when true, Y when
    /// false.
    /// </summary>
    readonly bool _coordIsX;

    public FieldSecurity_SecureTrace(int modeFieldIndex, int matchFieldIndex, int periodFieldIndex, int milliSecsFieldIndex, bool coordIsX)
    {
      _modeFieldIndex = modeFieldIndex;
      _matchFieldIndex = matchFieldIndex;
      _periodFieldIndex = periodFieldIndex;
      _milliSecsFieldIndex = milliSecsFieldIndex;
      _coordIsX = coordIsX;
    }

    FieldType IFieldSecurity.ExpectedDataType
    {
      get { return ExpectedDataType; }
    }

    public object SecureValue(RecordData data, object value)
    {
      // The same value is passed as both the X and the Y input, and only the output chosen by
      // _coordIsX is returned.
      Security.SecureTraceXY(
        (SecureTraceMode)(int)data.GetValue(_modeFieldIndex),
        (int)data.GetValue(_matchFieldIndex), (int)data.GetValue(_periodFieldIndex), (int)data.GetValue(_milliSecsFieldIndex),
        (double)value, (double)value, out var secureX, out var secureY);
      if (_coordIsX)
        return secureX;
      return secureY;
    }

    public object ClearValue(RecordData data, object value)
    {
      // The value is converted once and fed to both coordinates, mirroring SecureValue.
      var convValue = Convert.ToDouble(value);
      Security.ClearTraceXY(
        (SecureTraceMode)data.GetInt32(_modeFieldIndex),
        data.GetInt32(_matchFieldIndex), data.GetInt32(_periodFieldIndex), data.GetInt32(_milliSecsFieldIndex),
        convValue, convValue, out var clearX, out var clearY);
      if (_coordIsX)
        return clearX;
      return clearY;
    }
  }
}
