/*
 * Instantiates a type looked up by name through its parameterless constructor, returning
 * default(T) and logging when Type.GetType finds nothing.
 */
using System;
using RennoTo.Util;

namespace RennoTo
{
    public class KCreator
    {
        public KCreator()
        {
        }

        public static T CreateClass<T>(string className)
        {
            T o = default(T);
            var t = Type.GetType(className);
            if (t != null) {
                o = (T)Activator.CreateInstance(t);
            } else {
                KDebug.Log("Type:{0} is null", className);
            }
            return o;
        }
    }
}
