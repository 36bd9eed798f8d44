// Stand-in for the Boo runtime (Boo.Lang and Boo.Lang.Runtime): the base classes of compiled
// generators, and the dynamic conversions and operators that compiled UnityScript calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Boo.Lang
{
    public abstract class GenericGenerator<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A compiled generator's state machine: MoveNext switches on _state and yields through Yield.</summary>
    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
    {
        protected int _state;
        protected T _current;
        public T Current => _current;
        object IEnumerator.Current => _current;
        public abstract bool MoveNext();
        public void Reset() => throw new NotSupportedException();
        public void Dispose() { }

        /// <summary>Remembers the state to resume at and the value to hand out.</summary>
        protected bool Yield(int state, T value)
        {
            _state = state;
            _current = value;
            return true;
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>The value as the type: itself when it already is one, else through a conversion.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            var op = value.GetType().GetMethods().Concat(toType.GetMethods())
                .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
                    && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (op != null) return op.Invoke(null, new[] { value });
            return Convert.ChangeType(value, toType);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value);

        static bool IsNumber(object o) => o is int || o is long || o is short || o is byte || o is float || o is double;

        /// <summary>A binary operator on two boxed values: numbers are promoted as C# would, else the operand types' operator methods.</summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName == "op_Addition" && IsNumber(lhs) && IsNumber(rhs))
            {
                if (lhs is double || rhs is double) return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
                if (lhs is float || rhs is float) return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
                if (lhs is long || rhs is long) return Convert.ToInt64(lhs) + Convert.ToInt64(rhs);
                return Convert.ToInt32(lhs) + Convert.ToInt32(rhs);
            }
            var method = lhs.GetType().GetMethods().Concat(rhs.GetType().GetMethods())
                .FirstOrDefault(m => m.Name == operatorName && m.IsStatic && m.GetParameters().Length == 2
                    && m.GetParameters()[0].ParameterType.IsInstanceOfType(lhs) && m.GetParameters()[1].ParameterType.IsInstanceOfType(rhs));
            if (method == null) throw new InvalidOperationException($"No {operatorName} for {lhs.GetType()} and {rhs.GetType()}");
            return method.Invoke(null, new[] { lhs, rhs });
        }
    }
}
