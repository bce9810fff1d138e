/*
 * Unity component carrying an output folder path, a counter starting at 1, and a time value.
 */
using UnityEngine;
using RennoTo.Util;

namespace RennoTo.Util
{
    public class KScreenShot : MonoBehaviour
    {
        protected float lastTime = 0;
        public string path = "/RamDisk/Simulator/";
        public int id = 1;
    }
}
