/*
 * Gets the short type name, without namespace, for a Type or a type argument.
 */
using System;


namespace KMono
{
    public class KMonoUtil
    {

        public static string GetTypeName(Type t)
        {
            return t.Name;
        }

        public static string GetName<T>()
        {
            return GetTypeName(typeof(T));
        }

    }
}
