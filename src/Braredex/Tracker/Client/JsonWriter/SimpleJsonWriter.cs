/*
 * Builds the text of one JSON object step by step in a StringBuilder that every DTO writes into
 * through chained Write calls. The first named member opens the root brace, and ToString closes
 * it. A shared comma flag records whether the next member or array element needs a separator.
 * Nested objects and arrays reset that flag on entry, pass the writer to each DTO's ToJson so its
 * members land inside them, and set the flag again on exit. Null references and zero numbers are
 * skipped entirely, while false booleans are still written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Braredex.Tracker.Client.Dto;

namespace Braredex.Tracker.Client.JsonWriter
{
    // ReSharper disable once ClassNeverInstantiated.Global
    sealed class SimpleJsonWriter : ISimpleJsonWriter
    {
        private static readonly DateTime Date1970 = new DateTime(1970, 1, 1);

        private StringBuilder _sb;
        /// <summary>
        /// True once something has been written at the current nesting level, so the next member or
        /// element gets a leading comma.
        /// </summary>
        private bool _comma;

        public ISimpleJsonWriter Write(string name, bool value)
        {
            // bool.ToString yields True or False, and lowercasing turns that into the JSON
            // literals true and false.
            WriteName(name).Append(value.ToString().ToLowerInvariant());
            return this;
        }

        public ISimpleJsonWriter Write<T>(string name, IEnumerable<T> array) where T:class, ITrackerDto
            {
            if (array == null) return this;

            WriteName(name).Append('[');
            // Elements start a fresh comma sequence inside the brackets. Each one goes through the
            // unnamed object overload, which puts commas between them.
            _comma = false;

            foreach (var obj in array)
            {
                Write(obj);
            }

            _sb.Append(']');
            _comma = true;
            return this;
        }

        public ISimpleJsonWriter Write(string name, int?[] array)
        {
            if (array == null) return this;

            if (_sb == null)
                _sb = new StringBuilder().Append('{');

            WriteName(name);
            _sb.Append('[');

            for (int i = 0; i < array.Length; i++)
            {
                // Null entries stay as the literal null so element positions are kept, e.g. {18,
                // null} becomes [18,null].
                if(array[i] == null)
                    _sb.Append("null");
                else
                    _sb.Append(array[i].Value.ToString(NumberFormatInfo.InvariantInfo));

                if(i != array.Length - 1)
                    _sb.Append(',');
            }

            _sb.Append(']');
            return this;
        }

        /// <summary>
        /// Writes a bare array with no name. On an empty builder it starts at the bracket instead
        /// of an object brace.
        /// </summary>
        public ISimpleJsonWriter Write(IEnumerable<ITrackerDto> array)
        {
            if (array != null)
            {
                if (_sb == null)
                    _sb = new StringBuilder();
                _sb.Append('[');

                _comma = false;

                foreach (var obj in array)
                {
                    Write(obj);
                }

                _sb.Append(']');
                _comma = true;
            }

            return this;
        }

        public ISimpleJsonWriter Write(string name, ITrackerDto obj)
        {
            if (obj == null) return this;

            WriteName(name).Append('{');

            // The nested object's first member gets no leading comma. After the closing brace the
            // flag is set so the next sibling member is separated.
            _comma = false;
            
            obj.ToJson(this);

            _sb.Append('}');
            _comma = true;

            return this;
        }

        public ISimpleJsonWriter Write(ITrackerDto obj)
        {
            if (obj == null) return this;

            if (_comma)
            {
                _sb.Append(',');
            }

            _sb.Append('{');

            _comma = false;
            
            obj.ToJson(this);

            _sb.Append('}');
            _comma = true;

            return this;
        }

        public ISimpleJsonWriter Write(string name, DateTime value)
        {
            // Example: 1970-01-02 00:00 gives 86400000. The epoch itself gives 0, which the long
            // overload then drops.
            Write(name, (long)(value - Date1970).TotalMilliseconds);
            return this;
        }

        public ISimpleJsonWriter Write(string name, DateTime? value)
        {
            if(value == null) return this;

            return Write(name, value.Value);
        }

        public ISimpleJsonWriter Write(string name, string value)
        {
            if (value == null) return this;
            WriteName(name).Append('"');
            WriteValue(value);
            _sb.Append('"');
            return this;
        }

        public ISimpleJsonWriter Write(string name, int value)
        {
            // Zero is treated as unset and is not written. The long and double overloads follow
            // the same rule.
            if (value == 0) return this;
            WriteName(name).Append(value.ToString(NumberFormatInfo.InvariantInfo));
            return this;
        }

        public ISimpleJsonWriter Write(string name, long value)
        {
            if (value == 0) return this;
            WriteName(name).Append(value.ToString(NumberFormatInfo.InvariantInfo));
            return this;
        }

        public ISimpleJsonWriter Write(string name, double value)
        {
            if (value == 0) return this;
            WriteName(name).Append(value.ToString(NumberFormatInfo.InvariantInfo));
            return this;
        }

        public ISimpleJsonWriter Write(string name, int? value)
        {
            if (value == null) return this;
            return Write(name, value.Value);
        }

        public ISimpleJsonWriter Write(string name, long? value)
        {
            if (value == null) return this;
            return Write(name, value.Value);
        }

        public ISimpleJsonWriter Write(string name, double? value)
        {
            if (value == null) return this;
            return Write(name, value.Value);
        }

        /// <summary>
        /// Opens the root object on first use, then writes the quoted name and a colon, with a
        /// comma in front when a member already precedes it. Names are inserted without escaping,
        /// so they must be plain keys.
        /// </summary>
        private StringBuilder WriteName(string name)
        {
            if (_sb == null)
                _sb = new StringBuilder().Append('{');
            if (_comma)
                return _sb.AppendFormat(",\"{0}\":", name);
            _comma = true;
            return _sb.AppendFormat("\"{0}\":", name);
        }

        /// <summary>
        /// Copies runs of characters that need no escaping in a single Append, with start marking
        /// where the current run began. The run is flushed before each character that needs
        /// escaping. Example: for the text a, quote, b the output is a, then backslash and quote,
        /// then b, which is flushed after the loop.
        /// </summary>
        private void WriteValue(string value)
        {
            int start = -1;
            int len = value.Length;
            for (int i = 0; i < len; i++)
            {
                char c = value[i];
                string replacement = null;
                switch (c)
                {
                    case '\0':
                        replacement = "\\u0000";
                        break;
                    case '\a':
                        replacement = "\\u0007";
                        break;
                    case '\b':
                        replacement = "\\b";
                        break;
                    case '\f':
                        replacement = "\\f";
                        break;
                    case '\n':
                        replacement = "\\n";
                        break;
                    case '\r':
                        replacement = "\\r";
                        break;
                    case '\t':
                        replacement = "\\t";
                        break;
                    case '\v':
                        replacement = "\\u000b";
                        break;
                    // Quote and backslash have no replacement string, so they fall through to the
                    // backslash-plus-character append below.
                    case '"':
                    case '\\':
                        break;
                    default:
                        if (c < ' ')
                        {
                            replacement = "\\u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture);
                            break;
                        }
                        if (start == -1)
                            start = i;
                        continue;
                }
                if (start != -1)
                {
                    _sb.Append(value, start, i - start);
                    start = -1;
                }
                if (replacement != null)
                {
                    _sb.Append(replacement);
                }
                else
                {
                    _sb.Append('\\').Append(c);
                }
            }
            if (start != -1)
            {
                _sb.Append(value, start, len - start);
            }
        }

        public override string ToString()
        {
            // An empty writer yields {}; otherwise the root object is closed here.
            return _sb == null ? "{}" : _sb.Append('}').ToString();
        }
    }
}
