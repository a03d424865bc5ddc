/*
 * Stores key/value pairs in two parallel lists, where the key at index i belongs to the value at
 * index i, so insertion order is kept and one key may appear with several values. Add checks each
 * new pair against the UniquenessMode chosen at construction and throws if the pair breaks it.
 * Removals always drop the same index from both lists. Lookups are linear scans. Enumeration goes
 * through a nested enumerator that reads pairs by index through ElementAt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuariLix.Collections
{
    public class ListKeyValue<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Both lists must stay the same length and aligned by index, so every method that adds or
        /// removes touches both of them.
        /// </summary>
        private List<TKey> keys = new List<TKey>();
        private List<TValue> values = new List<TValue>();
        private UniquenessMode mode;

        public ListKeyValue(UniquenessMode mode = UniquenessMode.UniquePairs)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Entries are appended directly, without checkNewPair, so the given mode only governs
        /// later Add calls.
        /// </summary>
        public ListKeyValue(IDictionary<TKey,TValue> dictionary, UniquenessMode mode = UniquenessMode.UniquePairs)
        {
            this.mode = mode;

            foreach (var item in dictionary)
            {
                keys.Add(item.Key);
                values.Add(item.Value);
            }
        }

        public int Count {
            get
            {
                return keys.Count;
            }
        }

        /// <summary>
        /// Keys and Values return new array copies on every call, so changing those arrays leaves
        /// the collection unchanged.
        /// </summary>
        public TKey[] Keys
        {
            get
            {
                return keys.ToArray();
            }
        }

        public TValue[] Values
        {
            get
            {
                return values.ToArray();
            }
        }

        /// <summary>
        /// Returns the values of every matching key in insertion order; for example,
        /// (a,1),(b,2),(a,3) with key a gives [1,3], and an absent key gives an empty array.
        /// </summary>
        public TValue[] GetValues(TKey key)
        {
            List<TValue> listValues = new List<TValue>();
            for (int i = 0; i < Count; i++)
            {
                if (EqualityComparer<TKey>.Default.Equals(keys[i], key))
                {
                    listValues.Add(values[i]);
                }
            }

            return listValues.ToArray();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index lies outside 0 to Count-1.
        /// </summary>
        public KeyValuePair<TKey,TValue> ElementAt(int index)
        {
            return new KeyValuePair<TKey, TValue>(keys.ElementAt(index), values.ElementAt(index));
        }

        /// <summary>
        /// Dictionary.Add fails on a repeated key or a null key, and either failure is rethrown as
        /// a general Exception with the original as its inner exception.
        /// </summary>
        public Dictionary<TKey, TValue> ToDictionary()
        {
            try
            {
                Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

                for (int i = 0; i < Count; i++)
                {
                    dictionary.Add(Keys[i], Values[i]);
                }

                return dictionary;
            }
            catch (Exception e)
            {
                throw new Exception("Only list with unique keys can be converted to dictionary", e);
            }
        }

        public List<KeyValuePair<TKey,TValue>> ToList()
        {
            List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>();
            for (int i = 0; i < Count; i++)
            {
                list.Add(ElementAt(i));
            }
            return list;
        }

        /// <summary>
        /// Returns text describing the element already present, for use in Add's exception message,
        /// or null when the pair may be added.
        /// </summary>
        private string checkNewPair(TKey key, TValue value)
        {
            switch (mode)
            {
                case UniquenessMode.AllowRepetitions:
                    break;
                // With (a,1) stored, adding (a,2) passes, but adding (a,1) again returns a
                // message.
                case UniquenessMode.UniquePairs:
                    if (ContainsPair(key, value))
                    {
                        return "pair of key \""+ key.ToString() +"\" and value \""+ value.ToString() +"\"";
                    }
                    break;
                case UniquenessMode.UniqueKeys:
                    if (ContainsKey(key))
                    {
                        return "key \"" + key.ToString() + "\"";
                    }
                    break;
                case UniquenessMode.UniqueValues:
                    if (ContainsValue(value))
                    {
                        return "value \"" + value.ToString() + "\"";
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Under UniqueKeys with key a stored, a second a throws ArgumentException saying the
        /// collection already contains key "a"; nothing is added.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            var result = checkNewPair(key, value);
            if (result != null)
            {
                throw new ArgumentException("Collection already contains " + result);
            }

            keys.Add(key);
            values.Add(value);
        }

        /// <summary>
        /// IndexOf returns -1 when the key is absent, and RemoveAt then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveFirst(TKey key)
        {
            int index = keys.IndexOf(key);
            RemoveAt(index);
        }

        public void RemoveAll(TKey key)
        {
            // Walking backwards keeps the unchecked indexes in place after a removal; going
            // forward over keys [a,a] would shift the second a to index 0 and skip it.
            for (int i = keys.Count -1; i >=0; i--)
            {
                // EqualityComparer, as in ContainsPair, also matches a null key stored in the list.
                if (EqualityComparer<TKey>.Default.Equals(keys[i], key))
                {
                    RemoveAt(i);
                }
            }
        }

        public void RemoveAt(int index)
        {
            keys.RemoveAt(index);
            values.RemoveAt(index);
        }

        public bool ContainsKey(TKey key)
        {
            return keys.Contains(key);
        }

        public bool ContainsValue(TValue value)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// Matches key and value at the same index, which ContainsKey and ContainsValue used
        /// separately cannot tell.
        /// </summary>
        public bool ContainsPair(TKey key, TValue value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (EqualityComparer<TKey>.Default.Equals(keys[i], key) && EqualityComparer<TValue>.Default.Equals(values[i], value))
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return new ListKeyValueEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class ListKeyValueEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private ListKeyValue<TKey,TValue> list;
            /// <summary>
            /// -1 places the enumerator before the first pair, so Current is only valid after
            /// MoveNext has returned true.
            /// </summary>
            private int currentIndex = -1;

            public ListKeyValueEnumerator(ListKeyValue<TKey, TValue> list)
            {
                this.list = list;
                Reset();
            }

            public KeyValuePair<TKey, TValue> Current
            {
                get
                {
                    // Reads the list live by index, so changes made to the collection during
                    // enumeration affect what is returned.
                    return list.ElementAt(currentIndex);
                }
            }

            public void Dispose()
            {
                // Do nothing
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // With Count 2, calls move the index from -1 to 0, then from 0 to 1, and the third
                // call returns false and leaves it at 1.
                if (currentIndex+1 < list.Count)
                {
                    currentIndex++;
                    return true;
                }
                return false;
            }

            public void Reset()
            {
                currentIndex = -1;
            }
        }
    }

    /// <summary>
    /// Selects which duplicate check Add applies; both constructors default to UniquePairs.
    /// </summary>
    public enum UniquenessMode
    {
        AllowRepetitions,
        UniquePairs,
        UniqueKeys,
        UniqueValues,
    }
}
