// Stand-in for the UnityScript runtime (UnityScript.Lang): the dynamic Array.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>A growable list of any values, stored as they are.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public int Push(object value)
        {
            items.Add(value);
            return items.Count;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
