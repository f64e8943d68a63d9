/*
 * An ordered list of JSON values that admits only the types IsValidObject accepts. Values enter by
 * parsing, by Add, Insert or the indexer, or through typed Add helpers that widen byte, short and
 * float and turn typed arrays into nested JsonArrays. Typed Get helpers convert values back with
 * Convert.ChangeType. ToJson and WriteTo serialize the contents recursively through WriteObject.
 */
namespace Engine.Network
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using LitJson;

    public class JsonArray : BaseJsonObject, IEnumerable, IList<object>, ICollection<object>, IEnumerable<object>
    {
        /// <summary>
        /// Every element is null, bool, int, long, string, double, JsonObject or JsonArray. Each
        /// path that adds or replaces an element validates it first, apart from the string-list
        /// constructor, whose strings are valid anyway.
        /// </summary>
        private readonly List<object> _list;

        public JsonArray()
        {
            this._list = new List<object>();
        }

        public JsonArray(IEnumerable<string> strings)
        {
            this._list = new List<object>(strings);
        }

        public JsonArray(JsonReader reader, bool readFirstToken) : this(reader, readFirstToken, EqualityComparer<string>.Default)
        {
        }

        public JsonArray(JsonReader reader, bool readFirstToken, IEqualityComparer<string> comparer) : this()
        {
            // Comments in the input are skipped. When readFirstToken is true, the reader is first
            // advanced onto the first token, as the string constructor needs; otherwise the caller
            // must already have it on ArrayStart.
            reader.AllowComments = true;
            if (readFirstToken)
            {
                reader.Read();
            }
            if (reader.Token != JsonToken.ArrayStart)
            {
                throw new JsonException("Expected ArrayStart but instead found " + reader.Token + ".");
            }
            reader.Read();
            // For "[1,[2]]", the loop starts after ArrayStart and reads 1, then a nested JsonArray
            // that consumes input up to its own ArrayEnd. The Read after each value steps to the
            // next token, until the outer ArrayEnd is reached.
            while (reader.Token != JsonToken.ArrayEnd)
            {
                this.Add(ReadObject(reader, comparer));
                reader.Read();
            }
        }

        public JsonArray(string json) : this(new JsonReader(json), true)
        {
        }

        public int Count
        {
            get
            {
                return this._list.Count;
            }
        }

        bool ICollection<object>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public object this[int index]
        {
            get
            {
                return this._list[index];
            }
            set
            {
                if (!IsValidObject(value))
                {
                    // null passes IsValidObject, so value.GetType() is reached only for a non-null
                    // value.
                    throw new ArgumentException("Object of type '" + value.GetType() + "' cannot be put in an JsonArray.");
                }
                this._list[index] = value;
            }
        }

        /// <summary>
        /// The uint is cast to int without a check, so an index above int.MaxValue wraps to a
        /// negative number and the int indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public object this[uint index]
        {
            get
            {
                return this[(int)index];
            }
            set
            {
                this[(int)index] = value;
            }
        }

        public void Add(object obj)
        {
            if (!IsValidObject(obj))
            {
                throw new ArgumentException("Object of type '" + obj.GetType() + "' cannot be put in an JsonArray.");
            }
            this._list.Add(obj);
        }

        //make sure the value is not null before add it to the list
        public void AddNonNull(object obj)
        {
            if (obj != null)
            {
                this.Add(obj);
            }
        }

        public void AddBool(bool val)
        {
            this.Add(val);
        }

        public void AddBoolArray(bool[] val)
        {
            this.Add(MakeJsonArray<bool>(val));
        }

        /// <summary>
        /// Byte, short and float are not storable types, so these helpers widen them to int or
        /// double before adding.
        /// </summary>
        public void AddByte(byte val)
        {
            this.AddInt(val);
        }

        public void AddByteArray(byte[] val)
        {
            // Converts to int[] first, because MakeJsonArray adds each element unchanged and a
            // byte would fail validation.
            this.AddIntArray(Array.ConvertAll<byte, int>(val, x => x));
        }

        public void AddDouble(double val)
        {
            this.Add(val);
        }

        public void AddDoubleArray(double[] val)
        {
            this.Add(MakeJsonArray<double>(val));
        }

        public void AddFloat(float val)
        {
            this.AddDouble((double)val);
        }

        public void AddFloatArray(float[] val)
        {
			this.AddDoubleArray(Array.ConvertAll<float, double>(val, x => (double)x));
        }

        public void AddInt(int val)
        {
            this.Add(val);
        }

        public void AddIntArray(int[] val)
        {
            // The whole array becomes one nested JsonArray element, not several elements of this
            // array.
            this.Add(MakeJsonArray<int>(val));
        }

        public void AddLong(long val)
        {
            this.Add(val);
        }

        public void AddLongArray(long[] val)
        {
            this.Add(MakeJsonArray<long>(val));
        }

        public void AddNull()
        {
            this.Add(null);
        }

        public void AddJsonArray(JsonArray val)
        {
            this.Add(val);
        }

        public void AddJsonObject(JsonObject val)
        {
            this.Add(val);
        }

        public void AddShort(short val)
        {
            this.AddInt(val);
        }

        public void AddShortArray(short[] val)
        {
            this.AddIntArray(Array.ConvertAll<short, int>(val, x => x));
        }

        public void AddString(string val)
        {
            this.Add(val);
        }

        public void AddStringArray(string[] val)
        {
            this.Add(MakeJsonArray<string>(val));
        }

        public void Clear()
        {
            this._list.Clear();
        }

        public bool Contains(object obj)
        {
            // Compares with the boxed values' Equals, so with a stored long 5, Contains called
            // with int 5 returns false.
            return this._list.Contains(obj);
        }

        public void CopyTo(object[] array, int index)
        {
            this._list.CopyTo(array, index);
        }

        public T Get<T>(int index)
        {
            // Converts whatever is stored: a double 2.0 read through GetInt yields 2, and a long
            // too large for int throws OverflowException.
            return (T)Convert.ChangeType(this[index], typeof(T));
        }

        public T[] GetArray<T>(int index)
        {
            // GetJsonArray throws InvalidCastException when the element is not a JsonArray.
            // Otherwise ToArray converts each nested element.
            return ToArray<T>(this.GetJsonArray(index));
        }

        public IEnumerator<object> GetEnumerator()
        {
            return this._list.GetEnumerator();
        }

        public bool GetBool(int index)
        {
            return this.Get<bool>(index);
        }

        public bool[] GetBoolArray(int index)
        {
            return this.GetArray<bool>(index);
        }

        public byte GetByte(int index)
        {
            return this.Get<byte>(index);
        }

        public byte[] GetByteArray(int index)
        {
            return this.GetArray<byte>(index);
        }

        public double GetDouble(int index)
        {
            return this.Get<double>(index);
        }

        public double[] GetDoubleArray(int index)
        {
            return this.GetArray<double>(index);
        }

        public float GetFloat(int index)
        {
            return this.Get<float>(index);
        }

        public float[] GetFloatArray(int index)
        {
            return this.GetArray<float>(index);
        }

        public int GetInt(int index)
        {
            return this.Get<int>(index);
        }

        public int[] GetIntArray(int index)
        {
            return this.GetArray<int>(index);
        }

        public long GetLong(int index)
        {
            return this.Get<long>(index);
        }

        public long[] GetLongArray(int index)
        {
            return this.GetArray<long>(index);
        }

        public JsonArray GetJsonArray(int index)
        {
            // A direct cast: a null element yields null, and any other value that is not a
            // JsonArray throws InvalidCastException.
            return (JsonArray)this[index];
        }

        public JsonObject GetJsonObject(int index)
        {
            return (JsonObject)this[index];
        }

        public JsonObject GetJsonObject(uint index)
        {
            return (JsonObject)this[index];
        }

        public short GetShort(int index)
        {
            return this.Get<short>(index);
        }

        public short[] GetShortArray(int index)
        {
            return this.GetArray<short>(index);
        }

        public string GetString(int index)
        {
            return this.Get<string>(index);
        }

        public string[] GetStringArray(int index)
        {
            return this.GetArray<string>(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int IndexOf(object obj)
        {
            return this._list.IndexOf(obj);
        }

        public void Insert(int index, object obj)
        {
            // Uses the same check as Add, so Insert cannot get round the storable-type rule.
            if (!IsValidObject(obj))
            {
                throw new ArgumentException("Object of type '" + obj.GetType() + "' cannot be put in an JsonArray.");
            }
            this._list.Insert(index, obj);
        }

        public bool IsNull(int index)
        {
            // Returns true for a stored JSON null; an index out of range throws instead of
            // returning a result.
            return (this[index] == null);
        }

        public bool IsNull(uint index)
        {
            return (this[index] == null);
        }

        public bool Remove(object obj)
        {
            return this._list.Remove(obj);
        }

        public void RemoveAt(int index)
        {
            this._list.RemoveAt(index);
        }

        public string ToJson()
        {
            // Builds a new writer on each call, so the returned text holds only this array.
            JsonWriter writer = new JsonWriter();
            this.WriteTo(writer);
            return writer.ToString();
        }

        public override string ToString()
        {
            return this.ToJson();
        }

        public void WriteTo(JsonWriter writer)
        {
            writer.WriteArrayStart();
            // Nested JsonArray and JsonObject elements recurse through their own WriteTo inside
            // WriteObject.
            foreach (object element in this)
            {
                WriteObject(writer, element);
            }
            writer.WriteArrayEnd();
        }
    }
}
