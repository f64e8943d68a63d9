/*
 * Wraps an insertion-ordered, string-keyed dictionary as a JSON object that can be built from
 * key/value sequences, parsed from a LitJson reader or string, filled through typed Put methods
 * and read back through typed Get methods. Parsing goes through Read, which walks tokens and hands
 * each value to ReadObject. Writing goes through WriteTo, which walks the dictionary's linked
 * nodes, so output keeps insertion order. Put methods lead into the indexer setter or Add, which
 * check IsValidObject before storing, while Get methods lead into the indexer getter and
 * Convert.ChangeType. The key comparer chosen at construction governs every lookup and is passed
 * to ReadObject for parsed values.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.Network
{
    public class JsonObject : BaseJsonObject, IDictionary<string, object>
    {
        /// <summary>
        /// Holds every property in insertion order; its comparer decides key equality, so with
        /// StringComparer.OrdinalIgnoreCase "Id" and "id" name the same property.
        /// </summary>
        private readonly OrderedDictionary<string, object> _dict;

        /// <summary>
        /// Every public constructor ends here, so each instance wraps exactly the dictionary built
        /// by its chained call.
        /// </summary>
        private JsonObject(OrderedDictionary<string, object> dict)
        {
            this._dict = dict;
        }

        /// <summary>
        /// Builds from pairs without the IsValidObject check that Add and the indexer apply; a
        /// repeated key keeps its first position but takes the last value, so (a,x),(b,y),(a,z)
        /// gives a=z then b=y.
        /// </summary>
        public JsonObject(IEnumerable<KeyValuePair<string, JsonObject>> enumerable) : this(CreateOrderedDictFromEnumerableKeyValues(enumerable))
        {
        }

        public JsonObject(IEnumerable<KeyValuePair<string, string>> enumerable) : this(CreateOrderedDictFromEnumerableKeyValues(enumerable))
        {
        }

        public JsonObject(IEnumerable<KeyValuePair<string, string[]>> enumerable) : this(CreateOrderedDictFromEnumerableKeyValues(enumerable))
        {
        }

        /// <summary>
        /// Creates a one-property object with the default comparer; the value is stored as given,
        /// without the IsValidObject check.
        /// </summary>
        public JsonObject(string key, object value) : this(new OrderedDictionary<string, object>(EqualityComparer<string>.Default) { { key, value } })
        { }

        public JsonObject(IEqualityComparer<string> comparer) : this(new OrderedDictionary<string, object>(comparer))
        { }

        public JsonObject() : this(EqualityComparer<string>.Default)
        { }

        public JsonObject(int capacityHint, IEqualityComparer<string> comparer) : this(new OrderedDictionary<string, object>(capacityHint, comparer))
        { }

        public JsonObject(int capacityHint) : this(capacityHint, EqualityComparer<string>.Default)
        { }

        /// <summary>
        /// Copies entries in order with the source's comparer; nested JsonObject or JsonArray
        /// values are the same instances as in the source, so changing them shows in both.
        /// </summary>
        public JsonObject(JsonObject objectToCopy) : this(new OrderedDictionary<string, object>(objectToCopy._dict, objectToCopy.Comparer))
        { }

        /// <summary>
        /// Parses immediately, so a reader not positioned on an object (after the optional first
        /// Read) makes construction throw a JsonException.
        /// </summary>
        public JsonObject(JsonReader reader, bool readFirstToken, IEqualityComparer<string> comparer) : this(comparer)
        {
            Read(reader, readFirstToken);
        }

        public JsonObject(JsonReader reader, bool readFirstToken) : this(reader, readFirstToken, EqualityComparer<string>.Default)
        { }

        /// <summary>
        /// Parses a whole JSON text; for example "[1]" throws because its first token is
        /// ArrayStart, not ObjectStart.
        /// </summary>
        public JsonObject(string json) : this(new JsonReader(json), true, EqualityComparer<string>.Default)
        {
        }

        public JsonObject(string json, IEqualityComparer<string> comparer) : this(new JsonReader(json), true, comparer)
        {
        }

        /// <summary>
        /// Strings pass through unchanged, message objects become their ToJSON form, IConvertible
        /// values become int, long, double or string, and lists are converted element by element
        /// into a JsonArray. Anything else is returned as it came in.
        /// </summary>
        public static object GetValidatedObject(object input)
        {
            object result = input;
            if (!(input is string))
            {
                // Message objects are handled before the IConvertible test, so their ToJSON result
                // is returned as is, with no further conversion.
                RxNetMessageBase batchMessage = input as RxNetMessageBase;
                if (batchMessage != null)
                {
                    return batchMessage.ToJSON();
                }
                IConvertible convertibleInput = input as IConvertible;
                if (convertibleInput != null)
                {
                    // Fractional numbers become double and whole numbers wider than int become
                    // long; a DateTime becomes its string, which Get<DateTime> reads back. Any other
                    // IConvertible becomes an int, so a bool becomes 0 or 1.
                    TypeCode typeCode = convertibleInput.GetTypeCode();
                    result = Convert.ChangeType(convertibleInput, typeCode == TypeCode.DateTime ? typeof(string) : typeCode >= TypeCode.Single ? typeof(double) : typeCode >= TypeCode.UInt32 ? typeof(long) : typeof(int));
                }
                else
                {
                    // Only reached for values that are not IConvertible; nested lists convert
                    // recursively, so a List<float[]> becomes a JsonArray of JsonArrays of
                    // doubles.
                    System.Collections.IList inputAsList = input as System.Collections.IList;
                    if (inputAsList != null)
                    {
                        JsonArray outputArray = new JsonArray();
                        foreach (var e in inputAsList)
                        {
                            outputArray.Add(GetValidatedObject(e));
                        }
                        result = outputArray;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Always uses the default comparer; dict[key] = value means a repeated key updates the
        /// earlier entry in place rather than moving it to the end.
        /// </summary>
        private static OrderedDictionary<string, object> CreateOrderedDictFromEnumerableKeyValues<T>(IEnumerable<KeyValuePair<string, T>> enumerable) where T : class
        {
            OrderedDictionary<string, object> dict = new OrderedDictionary<string, object>(EqualityComparer<string>.Default);
            foreach (var kvp in enumerable)
            {
                dict[kvp.Key] = kvp.Value;
            }
            return dict;
        }

        /**
         * Read from a JsonReader into this JsonObject.
         * Specify if we should read the first token prior to reading.  
         * This is useful when you have a huge object, and calling reader.Read() in the binding code
         * gets really tedious.
         */
        protected void Read(JsonReader reader, bool readFirstToken)
        {
            // Clearing first means reading into an existing object replaces its content rather
            // than merging with it.
            _dict.Clear();

            //We have to disable comment token processing, as we are ignoring all tokens unless matched
            //due to that, any read of a Comment token type causes the reader to go into an infinite loop
            reader.AllowComments = false;

            if (readFirstToken)
            {
                reader.Read();
            }

            if (reader.Token != JsonToken.ObjectStart)
            {
                throw new JsonException("Expected ObjectStart but instead found " + reader.Token + ".");
            }
            // Steps past ObjectStart so the loop starts on the first property name or, for {},
            // directly on ObjectEnd.
            reader.Read();

            while (reader.Token != JsonToken.ObjectEnd)
            {
                if (reader.Token != JsonToken.PropertyName)
                {
                    throw new JsonException("Expected PropertyName but instead found " + reader.Token + ".");
                }
                string key = (string)reader.Value;

                // Moves onto the value's first token; the Read after Add must land on the next
                // PropertyName or ObjectEnd, so the loop relies on ReadObject leaving the reader
                // on the value's last token.
                reader.Read();
                // Add replaces a duplicate key and moves it to the end, so {"a":1,"b":2,"a":3}
                // reads as b=2 then a=3.
                Add(key, ReadObject(reader, this.Comparer));
                reader.Read();
            }
        }

        protected void Read(string json)
        {
            Read(new JsonReader(json), true);
        }

        #region IDictionary<string,object> implementation
        public int Count
        {
            get
            {
                return this._dict.Count;
            }
        }
        /// <summary>
        /// Unlike OrderedDictionary's indexer, which returns default on a miss, the getter throws
        /// KeyNotFoundException naming the key; the setter validates, then replaces an existing key
        /// in place, keeping its position.
        /// </summary>
        public object this[string key]
        {
            get
            {
                object val;
                if (_dict.TryGetValue(key, out val))
                {
                    return val;
                }
                throw new KeyNotFoundException("No JSON property named '" + key + "'.");
            }
            set
            {
                if (!IsValidObject(value))
                {
                    throw new ArgumentException("Object of type '" + value.GetType() + "' cannot be put in an JsonObject.");
                }
                this._dict[key] = value;
            }
        }
        /// <summary>
        /// Exposes the dictionary's comparer so copies and parsed nested values can use the same
        /// key matching.
        /// </summary>
        public IEqualityComparer<string> Comparer
        {
            get
            {
                return _dict.Comparer;
            }
        }
        /// <summary>
        /// Live views in insertion order; they are read-only, and their Add, Remove and Clear throw
        /// NotSupportedException.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                return this._dict.Keys;
            }
        }

        public ICollection<object> Values
        {
            get
            {
                return this._dict.Values;
            }
        }
        bool ICollection<KeyValuePair<string, object>>.IsReadOnly
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Validates before storing; an existing key is not an error here, because
        /// OrderedDictionary.Add replaces it and moves it to the end.
        /// </summary>
        public void Add(string key, object obj)
        {
            if (!IsValidObject(obj))
            {
                throw new ArgumentException("Object of type '" + obj.GetType() + "' cannot be put in an JsonObject.");
            }
            _dict.Add(key, obj);
        }
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> kvp)
        {
            Add(kvp.Key, kvp.Value);
        }
        public bool Remove(string key)
        {
            return this._dict.Remove(key);
        }
        /// <summary>
        /// Removes only when both key and value match, with the value compared by
        /// EqualityComparer&lt;object&gt;.Default.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> kvp)
        {
            return this._dict.Remove(kvp);
        }
        public void Clear()
        {
            this._dict.Clear();
        }
        public bool ContainsKey(string key)
        {
            return this._dict.ContainsKey(key);
        }
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> kvp)
        {
            return this._dict.Contains(kvp);
        }
        public bool TryGetValue(string key, out object obj)
        {
            return this._dict.TryGetValue(key, out obj);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this._dict.GetEnumerator();
        }
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index)
        {
            ((ICollection<KeyValuePair<string, object>>)this._dict).CopyTo(array, index);
        }
        #endregion

        #region Put overloads
        /// <summary>
        /// Puts a string version of a value in the JsonObject, lazily converting the value to a string.
        /// </summary>
        /// <param name="key">The key at which to put the object</param>
        /// <param name="val">The object in it's native form</param>
        /// <param name="put">The method by which to put a string onto the JsonObject</param>
        public void PutIfNotDefault<T>(string key, T val, Action<string, string> put = null)
        {
            // Both sides become strings by concatenation, so null and "" compare equal and an int
            // default compares as "0"; with the setting on, PutIfNotDefault("n", 0) stores nothing
            // while 5 is stored as the string "5".
            this.PutIfNotDefault(key, val + string.Empty, default(T) + string.Empty, put);
        }

        public void PutIfNotDefault<T>(string key, T val, Action<string, T> put = null)
        {
            // Compares against default(T), such as 0, false or null, using
            // EqualityComparer<T>.Default.
            this.PutIfNotDefault(key, val, default(T), put);
        }
        /// <summary>
        /// Skipping only happens while the game setting json_put_if_not_default_enabled is true;
        /// otherwise every value is put, even a default one. Without a put delegate the value is
        /// stored as it is through the indexer.
        /// </summary>
        public void PutIfNotDefault<T>(string key, T val, T def, Action<string, T> put = null)
        {
            // The setting is queried on each call; when put is null, the indexer that stores the
            // value still applies IsValidObject.
            if (GameDataManager.gameDefs.GetBoolWithDefault("json_put_if_not_default_enabled", false))
            {
                if (EqualityComparer<T>.Default.Equals(val, def))
                {
                    return;
                }
            }

            (put ?? ((k, v) => this[k] = v))(key, val);
        }

        public void PutBool(string key, bool val)
        {
            this[key] = val;
        }
        public void PutBoolArray(string key, bool[] val)
        {
            this[key] = MakeJsonArray(val);
        }
        public void PutByte(string key, byte val)
        {
            PutInt(key, val);
        }
        public void PutByteArray(string key, byte[] val)
        {
            // Each byte widens to int, so the array is stored as a JsonArray of ints.
            PutIntArray(key, Array.ConvertAll(val, new Converter<byte, int>(delegate (byte x) { return x; })));
        }
        public void PutDouble(string key, double val)
        {
            this[key] = val;
        }
        public void PutDoubleArray(string key, double[] val)
        {
            this[key] = MakeJsonArray(val);
        }
        public void PutFloat(string key, float val)
        {
            // float widens to double exactly, so 0.1f is stored as 0.10000000149011612.
            PutDouble(key, val);
        }
        public void PutFloatArray(string key, float[] val)
        {
            PutDoubleArray(key, Array.ConvertAll(val, delegate (float x) { return (double)x; }));
        }
        public void PutInt(string key, int val)
        {
            this[key] = val;
        }
        public void PutIntArray(string key, int[] val)
        {
            this[key] = MakeJsonArray(val);
        }
        public void PutLong(string key, long val)
        {
            this[key] = val;
        }
        public void PutLongArray(string key, long[] val)
        {
            this[key] = MakeJsonArray(val);
        }
        /// <summary>
        /// Stores a null value; the key stays present, so ContainsKey is true and IsNull returns
        /// true.
        /// </summary>
        public void PutNull(string key)
        {
            this[key] = null;
        }
        public void PutJsonArray(string key, JsonArray val)
        {
            this[key] = val;
        }
        public void PutJsonObject(string key, JsonObject val)
        {
            this[key] = val;
        }
        public void PutShort(string key, short val)
        {
            PutInt(key, val);
        }
        public void PutShortArray(string key, short[] val)
        {
            PutIntArray(key, Array.ConvertAll(val, new Converter<short, int>(delegate (short x) { return x; })));
        }
        public void PutString(string key, string val)
        {
            this[key] = val;
        }
        public void PutStringArray(string key, string[] val)
        {
            this[key] = MakeJsonArray(val);
        }
        #endregion

        #region Get* operators
        public object GetAsObject(string key)
        {
            return this[key];
        }

        public T Get<T>(string key)
        {
            // The stored value is converted, not just cast: a stored int 1 reads as true through
            // GetBool, and a stored long 300 makes Get<byte> throw OverflowException. A missing
            // key throws KeyNotFoundException; a stored null throws InvalidCastException for value
            // types and yields null for string.
            return (T)Convert.ChangeType(this[key], typeof(T));
        }
        public T Get<T>(string key, T defaultValue)
        {
            object foundResult = null;
            // The default is used only when the key is absent; a present null goes through
            // ChangeType as in Get<T>(key).
            if (TryGetValue(key, out foundResult))
            {
                return (T)Convert.ChangeType(foundResult, typeof(T));
            }
            return defaultValue;
        }
        public T[] GetArray<T>(string key)
        {
            // GetJsonArray casts, so a value that is not a JsonArray throws InvalidCastException.
            return ToArray<T>(GetJsonArray(key));
        }
        public T[] GetArray<T>(string key, T[] unfoundValue)
        {
            object foundResult = null;
            // Reads the inner dictionary directly, so a missing key returns unfoundValue instead
            // of throwing; a present value that is not a JsonArray still throws on the cast.
            if (_dict.TryGetValue(key, out foundResult))
            {
                return ToArray<T>((JsonArray)foundResult);
            }
            return unfoundValue;
        }
        public bool GetBool(string key)
        {
            return Get<bool>(key);
        }
        public bool[] GetBoolArray(string key)
        {
            return GetArray<bool>(key);
        }
        public byte GetByte(string key)
        {
            return Get<byte>(key);
        }
        public byte[] GetByteArray(string key)
        {
            return GetArray<byte>(key);
        }
        public double GetDouble(string key)
        {
            return Get<double>(key);
        }
        public double[] GetDoubleArray(string key)
        {
            return GetArray<double>(key);
        }
        public float GetFloat(string key)
        {
            return Get<float>(key);
        }
        public float[] GetFloatArray(string key)
        {
            return GetArray<float>(key);
        }
        public int GetInt(string key)
        {
            return Get<int>(key);
        }
        public int[] GetIntArray(string key)
        {
            return GetArray<int>(key);
        }
        public long GetLong(string key)
        {
            return Get<long>(key);
        }
        public long[] GetLongArray(string key)
        {
            return GetArray<long>(key);
        }
        public JsonArray GetJsonArray(string key)
        {
            return (JsonArray)this[key];
        }
        public JsonObject GetJsonObject(string key)
        {
            return (JsonObject)this[key];
        }
        public short GetShort(string key)
        {
            return Get<short>(key);
        }
        public short[] GetShortArray(string key)
        {
            return GetArray<short>(key);
        }
        public string GetString(string key)
        {
            return Get<string>(key);
        }
        public string[] GetStringArray(string key)
        {
            return GetArray<string>(key);
        }
        public string[] GetStringArray(string key, string[] unfoundResult)
        {
            return GetArray<string>(key, unfoundResult);
        }

        /// <summary>
        /// Reads through the indexer, so a missing key throws KeyNotFoundException rather than
        /// returning false.
        /// </summary>
        public bool IsNull(string key)
        {
            return this[key] == null;
        }

        public string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }
        public bool GetBool(string key, bool defaultValue)
        {
            return Get(key, defaultValue);
        }
        public double GetDouble(string key, double defaultValue)
        {
            return Get(key, defaultValue);
        }
        public float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }
        public int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }
        public long GetLong(string key, long defaultValue)
        {
            return Get(key, defaultValue);
        }
        public short GetShort(string key, short defaultValue)
        {
            return Get(key, defaultValue);
        }
        #endregion 

        #region Safe Gets
        /// <summary>
        /// Returns null for a missing key or for a value that is neither a JsonObject nor a string.
        /// </summary>
        public JsonObject SafeGetJSONObject(string key)
        {
            JsonObject jsonAttribute; object value;
            if (this.TryGetValue(key, out value))
            {
                jsonAttribute = value as JsonObject;
                if (jsonAttribute == null)
                {
                    var json = value as string;
                    // A string value is parsed on every call and the result is not stored back, so
                    // edits to the returned object do not reach this one; text that does not start
                    // with an object throws JsonException.
                    if (json != null)
                    {
                        jsonAttribute = new JsonObject(json);
                    }
                }
            }
            else
            {
                jsonAttribute = null;
            }
            return jsonAttribute;
        }
        #endregion

        #region ToString-y operators
        /// <summary>
        /// Output is compact unless pretty printing is requested; properties come out in insertion
        /// order because WriteTo walks the linked nodes.
        /// </summary>
        public string ToJson(bool bPrettyPrintFormat = false)
        {
            JsonWriter writer = new JsonWriter();
            if (bPrettyPrintFormat)
            {
                writer.PrettyPrint = true;
            }
            this.WriteTo(writer);

            return writer.ToString();
        }

        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Drops the keys and copies values in insertion order; values are added as they are, so
        /// nested objects are shared, not copied.
        /// </summary>
        public JsonArray ToJsonArray()
        {
            JsonArray jsonArray = new JsonArray();
            foreach (var val in this.Values)
            {
                jsonArray.Add(val);
            }
            return jsonArray;
        }
        #endregion

        public void WriteTo(JsonWriter writer)
        {
            writer.WriteObjectStart();
            // Walks the ordered list directly instead of using the enumerator; each node value is
            // a boxed KeyValuePair, so the cast must match OrderedDictionary's storage.
            var node = _dict.FirstElement;
            while (node != null)
            {
                var pair = (KeyValuePair<string, object>)node.Value;
                writer.WritePropertyName(pair.Key);
                WriteObject(writer, pair.Value);

                node = node.Next;
            }
            writer.WriteObjectEnd();
        }
    }
}
