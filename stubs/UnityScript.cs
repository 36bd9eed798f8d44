// Stand-in for the UnityScript runtime (UnityScript.Lang): the dynamic Array, the length
// extension and the runtime services that compiled UnityScript calls.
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

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }

    public static class UnityRuntimeServices
    {
        /// <summary>Calls a method by name on the target, whatever its visibility.</summary>
        public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) =>
            target.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Invoke(target, args);

        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

        /// <summary>Writes a changed loop value back into a value-type collection; reference values need nothing.</summary>
        public static void Update(IEnumerator e, object newValue) { }
    }
}
