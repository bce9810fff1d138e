/*
 * Takes a bundle id from a path by splitting it on the platform directory separator and keeping
 * the second segment.
 */
using System;
using RennoTo;
using System.IO;

namespace RennoTo
{
    // iOS下一个问题，如果要识别广告，需要拷贝出Bundle,如果不拷贝出Bundle，那么，只要有一台真机
    // 那么，该包就能够识别出来，所以，唯一的办法就是拷贝出Bundle，然后计算。
    class DefaultBundleIdGetter : IBundleIdGetter
    {
        public DefaultBundleIdGetter()
        {
        }

        public string GetBundleID(string path)
        {
            //在IOS手机上，streamAssetpath下的文件是放在一个真正的Bundle内的

            //而在PC下，文件是直接放在后面的
            string[] tmpPath = path.Split(Path.DirectorySeparatorChar);
            // On Unix, "/x/y" splits into "", "x", "y" and gives "x".
            return tmpPath[1];
        }
    }
}
