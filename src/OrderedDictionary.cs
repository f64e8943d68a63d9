/*
 * Keeps a dictionary's entries in insertion order by pairing a linked list of entries with a hash
 * map from each key to its list node. Lookups go through the map and ordered walks go through the
 * list, so every mutation must update both or Count, enumeration and lookups disagree. Add moves a
 * re-added key to the end, while the indexer setter overwrites in place and keeps the position.
 * Keys and Values are read-only views over the same list, and FirstElement exposes the raw nodes
 * to callers such as JsonObject.WriteTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements a dictionary object which preserves item ordering.
/// </summary>
public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
    /// <summary>
    /// Private object to preserve ordering of items via double-linked-list
    /// </summary>
    private readonly LinkedList<object> m_orderedEntries;
    /// <summary>
    /// Private dictionary object to reference object by key
    /// </summary>
    private readonly Dictionary<TKey, LinkedListNode<object>> m_nodeEntries;
    /// <summary>
    /// Both views are created once per dictionary and read the owner's list live, so the same
    /// instances reflect later additions and removals.
    /// </summary>
    private readonly KeyCollection m_keys;
    private readonly ValueCollection m_values;

    public OrderedDictionary() : this(EqualityComparer<TKey>.Default)
    {
    }

    /// <summary>
    /// Copies with the default comparer, not with any comparer the source dictionary uses.
    /// </summary>
    public OrderedDictionary(IDictionary<TKey, TValue> dictionary) : this(dictionary, EqualityComparer<TKey>.Default)
    {
    }

    /// <summary>
    /// Copies in the source's enumeration order; if two source keys are equal under the new
    /// comparer, such as "A" and "a" with OrdinalIgnoreCase, the later one replaces the earlier and
    /// sits at the end.
    /// </summary>
    public OrderedDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
    {
        this.m_orderedEntries = new LinkedList<object>();
        this.m_nodeEntries = new Dictionary<TKey, LinkedListNode<object>>(dictionary.Count, comparer);
        this.m_keys = new KeyCollection(this);
        this.m_values = new ValueCollection(this);

        foreach (var kvp in dictionary)
        {
            this.Add(kvp);
        }
    }
    /// <summary>
    /// capacity presizes only the key map; the linked list has no capacity.
    /// </summary>
    public OrderedDictionary(int capacity, IEqualityComparer<TKey> comparer)
    {
        this.m_orderedEntries = new LinkedList<object>();
        this.m_nodeEntries = new Dictionary<TKey, LinkedListNode<object>>(capacity, comparer);
        this.m_keys = new KeyCollection(this);
        this.m_values = new ValueCollection(this);
    }
    public OrderedDictionary(IEqualityComparer<TKey> comparer)
    {
        this.m_orderedEntries = new LinkedList<object>();
        this.m_nodeEntries = new Dictionary<TKey, LinkedListNode<object>>(comparer);
        this.m_keys = new KeyCollection(this);
        this.m_values = new ValueCollection(this);
    }

    /// <summary>
    /// The comparer lives on the key map, which is the only structure that matches keys.
    /// </summary>
    public IEqualityComparer<TKey> Comparer
    {
        get
        {
            return this.m_nodeEntries.Comparer;
        }
    }

    /// <summary>
    /// Counted from the map; it matches the list only because every mutation updates both.
    /// </summary>
    public int Count
    {
        get
        {
            return this.m_nodeEntries.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    #region IDictionary<TKey,TValue> Members

    /// <summary>
    /// A key that already exists loses its node from both the list and the node map first, so the
    /// new entry replaces it and moves to the end of the order.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        LinkedListNode<object> tmp = null;
        if (this.m_nodeEntries.TryGetValue(key, out tmp))
        {
            this.m_orderedEntries.Remove(tmp);   
            this.m_nodeEntries.Remove(key);
        }
        // Stores the boxed KeyValuePair in a new last node and maps the key to that node, so later
        // removals can unlink it without a search.
        this.m_nodeEntries.Add(key, this.m_orderedEntries.AddLast(new KeyValuePair<TKey, TValue>(key, value)));
    }
    public void Add(KeyValuePair<TKey, TValue> kvp)
    {
        Add(kvp.Key, kvp.Value);
    }

    public bool ContainsKey(TKey key)
    {
        return this.m_nodeEntries.ContainsKey(key);
    }
    /// <summary>
    /// The key is matched with the dictionary comparer, but the value with
    /// EqualityComparer&lt;TValue&gt;.Default.
    /// </summary>
    public  bool Contains(KeyValuePair<TKey,TValue> kvp)
    {
        LinkedListNode<object> tmp = null;
        if (this.m_nodeEntries.TryGetValue(kvp.Key, out tmp) && EqualityComparer<TValue>.Default.Equals(((KeyValuePair<TKey, TValue>) tmp.Value).Value, kvp.Value))
        {
            return true;
        } else 
        {
            return false;
        }
    }

    public ICollection<TKey> Keys
    {
        get { return this.m_keys; }
    }

    /// <summary>
    /// Unlinks the node first, then returns the map's result, which is false when the key was
    /// absent.
    /// </summary>
    public bool Remove(TKey key)
    {
        LinkedListNode<object> tmp = null;
        if (this.m_nodeEntries.TryGetValue(key, out tmp))
        {
            this.m_orderedEntries.Remove(tmp);
        }
        return this.m_nodeEntries.Remove(key);
    }
    /// <summary>
    /// A key present with a different value is left alone, and the call returns false.
    /// </summary>
    public bool Remove(KeyValuePair<TKey, TValue> kvp)
    {
        LinkedListNode<object> tmp = null;
        if (this.m_nodeEntries.TryGetValue(kvp.Key, out tmp))
        {
            if(EqualityComparer<TValue>.Default.Equals(((KeyValuePair<TKey, TValue>)tmp.Value).Value, kvp.Value))
            {
                this.m_orderedEntries.Remove(tmp);
                this.m_nodeEntries.Remove(kvp.Key);
                return true;
            }
        }
        return false;
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        LinkedListNode<object> tmp = null;
        if (this.m_nodeEntries.TryGetValue(key, out tmp))
        {
            value = ((KeyValuePair<TKey, TValue>)tmp.Value).Value;
            return true;
        }
        value = default(TValue);
        return false;
    }

    public ICollection<TValue> Values
    {
        get { return this.m_values; }
    }

    /// <summary>
    /// The getter returns default(TValue) for a missing key instead of throwing, so a stored
    /// default and a missing key look the same here; TryGetValue or ContainsKey tells them apart.
    /// </summary>
    public TValue this[TKey key]
    {
        get
        {
            LinkedListNode<object> tmp = null;
            if (this.m_nodeEntries.TryGetValue(key,out tmp))
            {
                return ((KeyValuePair<TKey, TValue>)tmp.Value).Value;
            }
            return default(TValue);
        }
        set
        {

            LinkedListNode<object> tmp = null;
            if (this.m_nodeEntries.TryGetValue(key, out tmp))
            {
                // Overwrites the node in place so the key keeps its position; with order a, b,
                // this["a"] = 5 keeps a, b, while Add("a", 5) gives b, a.
                tmp.Value = new KeyValuePair<TKey, TValue>(key, value);
            }
            else 
            {
                this.Add(key,value);
            }
        }
    }

    public void Clear()
    {
        this.m_orderedEntries.Clear();
        this.m_nodeEntries.Clear();
    }
    IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        var node = m_orderedEntries.First;
        while (node != null)
        {
            yield return (KeyValuePair<TKey, TValue>)node.Value;
            node = node.Next;
        }
    }

    /// <summary>
    /// Writes entries in order starting at index; the array needs room for Count entries from
    /// there, or the array indexer throws.
    /// </summary>
    void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
    {
        int i = index;
        foreach (var kvp in m_orderedEntries)
        {
            array[i++] = (KeyValuePair<TKey, TValue>)kvp;
        }
    }
    
    /// <summary>
    /// Exposes the head node so callers can walk entries without the enumerator; each node's Value
    /// is a boxed KeyValuePair&lt;TKey, TValue&gt;.
    /// </summary>
    public LinkedListNode<object> FirstElement
    {
        get
        {
            return m_orderedEntries.First;
        }
    }
    #endregion

    #region Keys ICollection<TKey>, IEnumerable<TKey>
    /// <summary>
    /// Read-only key view: its mutators throw NotSupportedException, and Contains goes through the
    /// key map using the dictionary's comparer.
    /// </summary>
    private class KeyCollection : ICollection<TKey>
    {
        private OrderedDictionary<TKey, TValue> m_dict;

        public KeyCollection(OrderedDictionary<TKey, TValue> dict)
        {
            this.m_dict = dict;
        }

        #region ICollection<TKey> Members

        public void Add(TKey item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Remove(TKey item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(TKey item)
        {
            return m_dict.ContainsKey(item);
        }

        public void CopyTo(TKey[] array, int arrayIndex)
        {
            int i = arrayIndex;
            foreach (var kvp in m_dict.m_orderedEntries)
            {
                array[i++] = ((KeyValuePair<TKey, TValue>)kvp).Key;
            }
        }

        public int Count
        {
            get { return m_dict.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        #region IEnumerable<TKey> Members

        public IEnumerator<TKey> GetEnumerator()
        {
            var node = m_dict.m_orderedEntries.First;
            while (node != null)
            {
                yield return ((KeyValuePair<TKey, TValue>)node.Value).Key;
                node = node.Next;
            }
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
    #endregion
    #region Values ICollection<TValue>, IEnumerable<TValue>
    /// <summary>
    /// Read-only value view; Contains has no index to use, so it scans the entries in order with
    /// EqualityComparer&lt;TValue&gt;.Default, taking time proportional to Count.
    /// </summary>
    private class ValueCollection : ICollection<TValue>
    {
        private OrderedDictionary<TKey, TValue> m_dict;

        public ValueCollection(OrderedDictionary<TKey, TValue> dict)
        {
            this.m_dict = dict;
        }

        #region ICollection<TValue> Members

        public void Add(TValue item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Remove(TValue item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(TValue item)
        {
            foreach (var kvp in m_dict.m_orderedEntries)
            {
                if (EqualityComparer<TValue>.Default.Equals(((KeyValuePair<TKey, TValue>)kvp).Value, item))
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            int i = arrayIndex;
            foreach (var kvp in m_dict.m_orderedEntries)
            {
                array[i++] = ((KeyValuePair<TKey, TValue>)kvp).Value;
            }
        }

        public int Count
        {
            get { return m_dict.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        #region IEnumerable<TValue> Members

        public IEnumerator<TValue> GetEnumerator()
        {
            var node = m_dict.m_orderedEntries.First;
            while (node != null)
            {
                yield return ((KeyValuePair<TKey, TValue>)node.Value).Value;
                node = node.Next;
            }
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
    #endregion
}
