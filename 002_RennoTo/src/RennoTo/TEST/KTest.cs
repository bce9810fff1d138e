/*
 * Looks up a type by name with Type.GetType and logs the name along with whether the lookup came
 * back null.
 */
using UnityEngine;
using RennoTo.Util;
using System;
using RennoTo.Core;

namespace RennoTo.TEST
{
    public class KTest
    {
        public KTest()
        {
        }
        public static void T1(string str)
        {
            Type exTy = Type.GetType(str);
            KDebug.Log("Type:{0} is  null :{1}", str, exTy == null);
        }
    }
}
