/*
 * Holds a typed value for each parameter definition supplied at construction, and reads or writes
 * the whole set as the tilde-separated text described on the class. _params maps each definition's
 * Key to the definition, while _values holds only values that were set. Every getter therefore
 * falls back to the definition's DefaultValue until a setter or a load stores a value. Saving
 * walks _params and writes each definition through its typed getter. Loading tokenizes the text,
 * parses name(type)=value groups, and stores a value only when both name and type match a
 * definition, overwriting without clearing the others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DalneTor.Utilities
{
    /// <summary>
    /// Encapsulates a set of parameters and handles serialization/de-serialization of their values.
    /// </summary>
    /// <remarks>
    /// The serialization format is a very simple and easily human-readable text format.
    /// Each parameter is serialized as: &lt;name&gt;(&lt;type&gt;)=&lt;value&gt; where &lt;name&gt; is the name of the 
    /// parameter, &lt;type&gt; defines the data type of the parameter, and &lt;value&gt; is the value 
    /// assigned to the parameter. Multiple parameters are separated by tilde ('~').
    /// Each type may define its own further formatting of the value.
    /// For example, the Int32 type will be expressed as a signed 32-bit integer in 
    /// range -2147483648 to 2147483647 using standard invariant culture formatting.
    /// As another example, the String type will be expressed as a string 
    /// enclosed in inverted commas with inverted commas embedded in the string being
    /// expressed as double inverted commas. 
    /// </remarks>
    public sealed class ParameterStore
    {
        /// <summary>
        /// Definitions by key, fixed at construction. Saving and name lookup iterate this map, so
        /// values stored under undefined keys never appear in saved output.
        /// </summary>
        Dictionary<int, Parameter> _params;
        /// <summary>
        /// Only explicitly set or loaded values live here; a key absent here reads as its
        /// definition's default.
        /// </summary>
        Dictionary<int, object> _values = new Dictionary<int, object>();

        public ParameterStore(ICollection<Parameter> @params)
        {
            // Adding by Key means two definitions with the same key make the constructor throw, as
            // Dictionary.Add does for a duplicate.
            _params = new Dictionary<int, Parameter>(@params.Count);

            foreach (var p in @params)
                _params.Add(p.Key, p);
        }

        /// <summary>
        /// Setters accept any key without checking _params. All setters share the untyped _values
        /// map, so the matching getter's cast must agree with the type last stored for that key.
        /// </summary>
        public void SetInt32Value(int key, int value)
        {
            _values[key] = value;
        }

        public int GetInt32Value(int key)
        {
            // The cast unboxes whatever is stored or defaulted, and throws InvalidCastException
            // when that value is of another type.
            return (int)GetValueOrDefault(key);
        }

        public void SetStringValue(int key, string value)
        {
            _values[key] = value;
        }

        public string GetStringValue(int key)
        {
            return (string)GetValueOrDefault(key);
        }

        public void SetDoubleValue(int key, double value)
        {
            _values[key] = value;
        }

        public double GetDoubleValue(int key)
        {
            return (double)GetValueOrDefault(key);
        }

        public void SetBooleanValue(int key, bool value)
        {
            _values[key] = value;
        }

        public bool GetBooleanValue(int key)
        {
            return (bool)GetValueOrDefault(key);
        }

        public void SetDateTimeValue(int key, DateTime value)
        {
            _values[key] = value;
        }

        public DateTime GetDateTimeValue(int key)
        {
            return (DateTime)GetValueOrDefault(key);
        }

        public void SetInt32ArrayValue(int key, int[] value)
        {
            _values[key] = value;
        }

        public int[] GetInt32ArrayValue(int key)
        {
            return (int[])GetValueOrDefault(key);
        }

        public void SetStringArrayValue(int key, string[] value)
        {
            _values[key] = value;
        }

        public string[] GetStringArrayValue(int key)
        {
            return (string[])GetValueOrDefault(key);
        }

        public void SetBooleanArrayValue(int key, bool[] value)
        {
            _values[key] = value;
        }

        public bool[] GetBooleanArrayValue(int key)
        {
            return (bool[])GetValueOrDefault(key);
        }

        object GetValueOrDefault(int key)
        {
            object value;

            if (_values.TryGetValue(key, out value))
                return value;

            // A key that was neither set nor defined throws KeyNotFoundException from this lookup.
            return _params[key].DefaultValue;
        }
        
        public string SaveToString()
        {
            using (var writer = new StringWriter())
            {
                SaveToWriter(writer);
                return writer.ToString();
            }
        }

        public void SaveToStream(Stream stream)
        {
            // Disposing the StreamWriter flushes it and also disposes the stream passed in, so the
            // caller cannot keep using that stream afterwards.
            using (TextWriter writer = new StreamWriter(stream))
                SaveToWriter(writer);
        }

        void SaveToWriter(TextWriter writer)
        {
            // sep starts empty so '~' goes only between parameters, never before the first or
            // after the last.
            string sep = "";

            foreach (var p in _params)
            {
                writer.Write(sep);
                // Names are written as given, without escaping; loading matches them
                // case-insensitively.
                writer.Write(p.Value.Name);
                writer.Write('(');
                writer.Write(SerializeParameterType(p.Value.Type));
                writer.Write(")=");
                // The value is read through the typed getter, so an unset parameter saves its
                // default. Sample output: Count(Int32)=5~Title(String)="a
                // ""b"""~Flags(BooleanArray)={1, 0}.
                SerializeParamValue(writer, p.Value);
                sep = "~";
            }
        }

        public void LoadFromStream(Stream stream)
        {
            // Disposing the StreamReader also disposes the stream passed in.
            using (TextReader reader = new StreamReader(stream))
                LoadFromReader(reader);
        }
 
        void LoadFromReader(TextReader reader)
        {
            LoadFromString(reader.ReadToEnd());
        }

        public void LoadFromString(string value)
        {
            // The sample above tokenizes as Count ( Int32 ) = 5 ~ Title ( String ) = "a ""b""" ~
            // Flags ( BooleanArray ) = { 1 , 0 }. Empty text gives no tokens and loads nothing.
            string[] tokens = TokenizeParams(value);
            bool expectSep = false;

            for (int tokenIndex = 0; tokenIndex < tokens.Length; )
            {
                string token = tokens[tokenIndex];

                // The first group needs no leading '~', and every later group must start with one.
                if (expectSep)
                {
                    if (!string.Equals(token, "~"))
                        throw new InvalidOperationException("Unexpected token (expecting '~') = " + token);

                    ++tokenIndex;
                }
                else
                    expectSep = true;

                if (tokenIndex >= tokens.Length)
                    throw new InvalidOperationException("Unexpected EOF (expecting name)");

                string name = tokens[tokenIndex++];
                Parameter param = null;

                // Name lookup is a linear, case-insensitive scan. An unmatched name leaves param
                // null, and the value is still parsed so the following groups stay aligned.
                foreach (var p in _params)
                {
                    if (string.Equals(p.Value.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        param = p.Value;
                        break;
                    }
                }

                if (tokenIndex >= tokens.Length)
                    throw new InvalidOperationException("Unexpected EOF (expecting '(')");

                if (!string.Equals(tokens[tokenIndex], "("))
                    throw new InvalidOperationException("Unexpected token (expecting '(') = " + tokens[tokenIndex]);

                ++tokenIndex;

                if (tokenIndex >= tokens.Length)
                    throw new InvalidOperationException("Unexpected EOF (expecting type)");

                string typeString = tokens[tokenIndex++];
                ParameterType type;

                // A type string that names no member in range comes back as None.
                type = DeserializeParameterType(typeString);

                // Out-of-range types clear the target, but the type still reaches
                // DeserializeParamValue, whose default case throws for None.
                if (type <= ParameterType.None || type >= ParameterType.Count)
                    param = null;

                // A known name saved with a different type is parsed by the saved type and then
                // discarded, leaving the current value unchanged.
                if (param != null && type != param.Type)
                    param = null;

                if (tokenIndex >= tokens.Length)
                    throw new InvalidOperationException("Unexpected EOF (expecting ')')");

                if (!string.Equals(tokens[tokenIndex], ")"))
                    throw new InvalidOperationException("Unexpected token (expecting ')') = " + tokens[tokenIndex]);

                ++tokenIndex;

                if (tokenIndex >= tokens.Length)
                    throw new InvalidOperationException("Unexpected EOF (expecting '=')");

                if (!string.Equals(tokens[tokenIndex], "="))
                    throw new InvalidOperationException("Unexpected token (expecting '=') = " + tokens[tokenIndex]);

                ++tokenIndex;

                // The value parser advances tokenIndex past exactly the tokens it consumed, ready
                // for the next '~'.
                DeserializeParamValue(type, param, tokens, ref tokenIndex);
            }
        }

        /// <summary>
        /// Splits the text into tokens. Quoted strings and #…# date/time values stay whole,
        /// including their delimiters and inner spaces. Each of ( ) , = { } ~ becomes a
        /// one-character token, and spaces only separate.
        /// </summary>
        static string[] TokenizeParams(string value)
        {
            var tokens = new List<string>();
            bool inString = false;
            bool inDate = false;
            int startIndex = 0, endIndex;

            for (endIndex = 0; endIndex < value.Length; ++endIndex)
            {
                char c = value[endIndex];

                if (c == '"')
                {
                    if (inString)
                    {
                        // Inside a string a doubled quote is an escaped quote, so the second
                        // character is skipped and the string continues.
                        if (endIndex < value.Length - 1 && value[endIndex + 1] == '"')
                            ++endIndex;
                        else
                        {
                            // The closing quote ends the token, which keeps both quotes;
                            // DeserializeString strips them later.
                            tokens.Add(value.Substring(startIndex, endIndex - startIndex + 1));
                            startIndex = endIndex + 1;
                            inString = false;
                        }
                    }
                    else
                    {
                        // Text pending before an opening quote is flushed as its own token, so
                        // ab"c" yields ab and "c".
                        if (endIndex != startIndex)
                        {
                            tokens.Add(value.Substring(startIndex, endIndex - startIndex));
                            startIndex = endIndex;
                        }

                        inString = true;
                    }
                }
                else if (!inString)
                {
                    // Outside strings '#' opens and closes a date/time token the same way, which
                    // lets the space inside the value pass through.
                    if (c == '#')
                    {
                        if (inDate)
                        {
                            tokens.Add(value.Substring(startIndex, endIndex - startIndex + 1));
                            startIndex = endIndex + 1;
                            inDate = false;
                        }
                        else
                        {
                            if (endIndex != startIndex)
                            {
                                tokens.Add(value.Substring(startIndex, endIndex - startIndex));
                                startIndex = endIndex;
                            }

                            inDate = true;
                        }
                    }
                    else if (!inDate)
                    {
                        bool separate = false, include = false;

                        switch (c)
                        {
                            case '(':
                            case ')':
                            case ',':
                            case '=':
                            case '{':
                            case '}':
                            case '~':
                            {
                                separate = true; include = true;
                                break;
                            }
                            case ' ':
                            {
                                separate = true; include = false;
                                break;
                            }
                        }

                        if (separate)
                        {
                            // A separator right after another separator or at the start produces
                            // no empty token; startIndex just moves past it.
                            if (endIndex == startIndex)
                                ++startIndex;
                            else
                            {
                                tokens.Add(value.Substring(startIndex, endIndex - startIndex));
                                startIndex = endIndex + 1;
                            }

                            // Punctuation is added after the preceding text is flushed, so token
                            // order follows text order.
                            if (include)
                                tokens.Add(value.Substring(endIndex, 1));
                        }
                    }
                }
            }

            // Flushes trailing text, so an unterminated string or date still becomes a final token
            // for its value parser to check.
            if (endIndex == startIndex)
                ++startIndex;
            else
            {
                tokens.Add(value.Substring(startIndex, endIndex - startIndex));
                startIndex = endIndex + 1;
            }

            return tokens.ToArray();
        }

        static string SerializeParameterType(ParameterType value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Compares case-insensitively against the enum names from 0 to Count − 1, so "int32" gives
        /// Int32; anything else gives None.
        /// </summary>
        static ParameterType DeserializeParameterType(string value)
        {
            for (int i = 0; i < (int)ParameterType.Count; ++i)
            {
                ParameterType type = (ParameterType)i;

                if (string.Equals(value, type.ToString(), StringComparison.OrdinalIgnoreCase))
                    return type;
            }

            return ParameterType.None;
        }

        /// <summary>
        /// Each case reads through its typed getter; the three array cases reuse the element
        /// serializers through SerializeArray.
        /// </summary>
        void SerializeParamValue(TextWriter writer, Parameter parameter)
        {
            switch (parameter.Type)
            {
                case ParameterType.Int32:
                    writer.Write(SerializeInt32(GetInt32Value(parameter.Key)));
                    break;
                case ParameterType.String:
                    writer.Write(SerializeString(GetStringValue(parameter.Key)));
                    break;
                case ParameterType.Double:
                    writer.Write(SerializeDouble(GetDoubleValue(parameter.Key)));
                    break;
                case ParameterType.Boolean:
                    writer.Write(SerializeBoolean(GetBooleanValue(parameter.Key)));
                    break;
                case ParameterType.DateTime:
                    writer.Write(SerializeDateTime(GetDateTimeValue(parameter.Key)));
                    break;
                case ParameterType.Int32Array:
                    writer.Write(SerializeArray(GetInt32ArrayValue(parameter.Key), 
                        new SerializeFunction<int>(SerializeInt32)));
                    break;
                case ParameterType.StringArray:
                    writer.Write(SerializeArray(GetStringArrayValue(parameter.Key),
                        new SerializeFunction<string>(SerializeString)));
                    break;
                case ParameterType.BooleanArray:
                    writer.Write(SerializeArray(GetBooleanArrayValue(parameter.Key),
                        new SerializeFunction<bool>(SerializeBoolean)));
                    break;
                default:
                    throw new InvalidOperationException("Unexpected type = " + parameter.Type.ToString());
            }
        }

        /// <summary>
        /// The value is always parsed, even when parameter is null, so that tokenIndex moves past
        /// it. Only a non-null parameter receives the value through its setter.
        /// </summary>
        void DeserializeParamValue(ParameterType type, Parameter parameter, string[] tokens, ref int tokenIndex)
        {
            switch (type)
            {
                case ParameterType.Int32:
                {
                    int value = DeserializeInt32(tokens, ref tokenIndex);

                    if (parameter != null)
                        SetInt32Value(parameter.Key, value);

                    break;
                }
                case ParameterType.String:
                {
                    string value = DeserializeString(tokens, ref tokenIndex);

                    if (parameter != null)
                        SetStringValue(parameter.Key, value);

                    break;
                }
                case ParameterType.Double:
                {
                    double value = DeserializeDouble(tokens, ref tokenIndex);

                    if (parameter != null)
                        SetDoubleValue(parameter.Key, value);

                    break;
                }
                case ParameterType.Boolean:
                {
                    bool value = DeserializeBoolean(tokens, ref tokenIndex);

                    if (parameter != null)
                        SetBooleanValue(parameter.Key, value);

                    break;
                }
                case ParameterType.DateTime:
                {
                    DateTime value = DeserializeDateTime(tokens, ref tokenIndex);

                    if (parameter != null)
                        SetDateTimeValue(parameter.Key, value);

                    break;
                }
                case ParameterType.Int32Array:
                {
                    int[] value = DeserializeArray(tokens, ref tokenIndex,
                        new DeserializeFunction<int>(DeserializeInt32));

                    if (parameter != null)
                        SetInt32ArrayValue(parameter.Key, value);

                    break;
                }
                case ParameterType.StringArray:
                {
                    string[] value = DeserializeArray(tokens, ref tokenIndex,
                        new DeserializeFunction<string>(DeserializeString));

                    if (parameter != null)
                        SetStringArrayValue(parameter.Key, value);

                    break;
                }
                case ParameterType.BooleanArray:
                {
                    bool[] value = DeserializeArray(tokens, ref tokenIndex,
                        new DeserializeFunction<bool>(DeserializeBoolean));

                    if (parameter != null)
                        SetBooleanArrayValue(parameter.Key, value);

                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException("type", "Unexpected type = " + type.ToString());
            }
        }

        /// <summary>
        /// Matches the shape of the static element serializers, so SerializeArray can format any
        /// element type.
        /// </summary>
        delegate string SerializeFunction<T>(T value);

        static string SerializeArray<T>(T[] value, SerializeFunction<T> serializer)
        {
            StringBuilder builder = new StringBuilder();

            // A null array is written as the bare word null, while an empty array is written as
            // {}.
            if (value == null)
                builder.Append("null");
            else
            {
                builder.Append('{');
                string sep = "";

                for (int i = 0; i < value.Length; ++i)
                {
                    // Elements are joined by ", "; the tokenizer drops the space when reading
                    // back.
                    builder.Append(sep).Append(serializer(value[i]));
                    sep = ", ";
                }

                builder.Append('}');
            }

            return builder.ToString();
        }

        /// <summary>
        /// ref lets each element parser advance the shared token position.
        /// </summary>
        delegate T DeserializeFunction<T>(string[] tokens, ref int tokenIndex);

        static T[] DeserializeArray<T>(string[] tokens, ref int tokenIndex, DeserializeFunction<T> deserializer)
        {
            T[] values = null;

            // The bare null token restores a null array; anything else must open with '{'.
            if (string.Equals(tokens[tokenIndex], "null"))
                ++tokenIndex;
            else
            {
                if (!string.Equals(tokens[tokenIndex], "{"))
                    throw new ArgumentException("Unexpected token (expecting null or '{') = " + tokens[tokenIndex], nameof(tokens));

                ++tokenIndex;
                List<T> vals = new List<T>();
                bool expectSep = false;

                while (true)
                {
                    if (tokenIndex >= tokens.Length)
                        throw new InvalidOperationException("Unexpected EOF (expecting value, ',' or '}')");

                    string token = tokens[tokenIndex];

                    // '}' is tested before the separator check, so {} gives an empty array and no
                    // trailing comma is needed.
                    if (string.Equals(token, "}"))
                    {
                        ++tokenIndex;
                        break;
                    }

                    // After the first element, each further value must be preceded by a comma.
                    if (expectSep)
                    {
                        if (!string.Equals(token, ","))
                            throw new InvalidOperationException("Unexpected token (expecting ',') = " + token);
                        ++tokenIndex;

                        if (tokenIndex >= tokens.Length)
                            throw new InvalidOperationException("Unexpected EOF (expecting value)");
                    }
                    else
                        expectSep = true;

                    vals.Add(deserializer(tokens, ref tokenIndex));
                }

                values = vals.ToArray();
            }

            return values;
        }

        static string SerializeInt32(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        static int DeserializeInt32(string[] tokens, ref int tokenIndex)
        {
            // int.Parse with the invariant culture throws on text that is not a 32-bit integer,
            // including values out of range.
            int value = int.Parse(tokens[tokenIndex], CultureInfo.InvariantCulture);
            ++tokenIndex;
            return value;
        }

        static string SerializeString(string value)
        {
            if (value == null)
                return "null";

            // Null is written as bare null; any other string is quoted with inner quotes doubled,
            // so a "b" becomes "a ""b""".
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        static string DeserializeString(string[] tokens, ref int tokenIndex)
        {
            string value = null;

            // The unquoted token null maps back to a null string, whereas the quoted "null" is
            // four-letter text.
            if (!string.Equals(tokens[tokenIndex], "null"))
            {
                string valueString = tokens[tokenIndex];

                if (valueString.Length < 2 || valueString[0] != '"' || valueString[valueString.Length - 1] != '"')
                    throw new ArgumentException("Invalid string = " + valueString, nameof(tokens));

                // Strips the outer quotes and turns each doubled quote back into one.
                value = valueString.Substring(1, valueString.Length - 2).Replace("\"\"", "\"");
            }

            ++tokenIndex;
            return value;
        }

        static string SerializeDouble(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        static double DeserializeDouble(string[] tokens, ref int tokenIndex)
        {
            double value = double.Parse(tokens[tokenIndex], CultureInfo.InvariantCulture);
            ++tokenIndex;
            return value;
        }

        /// <summary>
        /// Booleans are written as 1 and 0, and DeserializeBoolean accepts only those two exact
        /// tokens.
        /// </summary>
        static string SerializeBoolean(bool value)
        {
            return value ? "1" : "0";
        }

        static bool DeserializeBoolean(string[] tokens, ref int tokenIndex)
        {
            string valueString = tokens[tokenIndex];
            bool value;

            if (string.Equals(valueString, "0"))
                value = false;
            else if (string.Equals(valueString, "1"))
                value = true;
            else
                throw new ArgumentException("Invalid boolean = " + valueString, nameof(tokens));

            ++tokenIndex;
            return value;
        }

        static string SerializeDateTime(DateTime value)
        {
            // The pattern uses a 12-hour clock with an AM/PM designator and no fractional seconds.
            // A time of 14:05:09.750 is written as 02:05:09 PM and reads back without the 750 ms.
            return "#" + value.ToString("yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture) + "#";
        }

        static DateTime DeserializeDateTime(string[] tokens, ref int tokenIndex)
        {
            string valueString = tokens[tokenIndex];

            if (valueString.Length < 2 || valueString[0] != '#' || valueString[valueString.Length - 1] != '#')
                throw new ArgumentException("Invalid date/time = " + valueString, nameof(tokens));

            // The '#' delimiters are checked first, then the inner text is parsed with the
            // invariant culture.
            DateTime value = DateTime.Parse(valueString.Substring(1, valueString.Length - 2), CultureInfo.InvariantCulture);
            ++tokenIndex;
            return value;
        }
    }
}
