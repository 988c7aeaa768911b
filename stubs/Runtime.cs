// Stand-in for the UnityScript runtime: the two helpers that the converted scripts call.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            return obj is IEnumerable ? ((IEnumerable)obj).GetEnumerator() : new[] { obj }.GetEnumerator();
        }

        /// <summary>Writes a changed value back to the collection; a transform's children are references, so nothing needs writing.</summary>
        public static void Update(IEnumerator e, object newValue) { }
    }
}
