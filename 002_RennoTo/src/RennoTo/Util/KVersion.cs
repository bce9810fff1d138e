namespace RennoTo.Util
{
    /// <summary>
    /// A "major.minor.patch" version. Missing or unreadable parts count as 0, so an empty string
    /// gives 0.0.0.
    /// </summary>
    public class KVersion
    {
        public int major;
        public int minor;
        public int patch;

        public KVersion(string ver)
        {
            ResetWithString(ver);
        }

        public KVersion(int major, int minor, int patch)
        {
            this.major = major;
            this.minor = minor;
            this.patch = patch;
        }

        public void ResetWithString(string ver)
        {
            int[] v = new int[3];
            string[] arr = string.IsNullOrEmpty(ver) ? new string[0] : ver.Split('.');
            for (int i = 0; i < v.Length && i < arr.Length; i++)
            {
                int.TryParse(arr[i], out v[i]);
            }
            major = v[0];
            minor = v[1];
            patch = v[2];
        }

        /// <summary>
        /// Compares major, then minor, then patch; an equal version is not bigger.
        /// </summary>
        public bool IsBiggerThan(KVersion other)
        {
            if (major != other.major)
                return major > other.major;
            if (minor != other.minor)
                return minor > other.minor;
            return patch > other.patch;
        }

        public override string ToString()
        {
            return major + "." + minor + "." + patch;
        }
    }
}
