namespace RennoTo
{
	/// <summary>
	/// One entry of a fileIndex.json: a bundle with its built-in (unzipped) and zip sides.
	/// </summary>
	public class KFile
	{
		public string id;
		public string name;
		public bool compressed;

		public string unzipmd5;
		public string zipmd5;

		public string buildIn_version;
		public string remote_version;

		public long unzipSize;
		public long zipSize;

		public KFile ()
		{
		}

		/// <summary>
		/// Remote compares the zip MD5, the other sides the unzipped MD5. A null other never
		/// matches.
		/// </summary>
		public bool Md5Equal (KFile other, FileType which)
		{
			if (other == null)
				return false;

			if (which == FileType.Remote) {
				return zipmd5 == other.zipmd5;
			}
			return unzipmd5 == other.unzipmd5;
		}
	}
}
