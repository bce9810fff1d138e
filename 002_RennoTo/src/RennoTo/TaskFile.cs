/*
 * TaskFile extends KFile with a comparison result attached through SetTFRes. TaskFileCompareResult
 * fills that result from a new and an optional old TaskFile, taking built-in or remote versions
 * according to a flag.
 */
namespace RennoTo {
	public class TaskFile : KFile
	{
		protected TaskFileCompareResult result;

		public TaskFile()
		{
		}

		public void SetTFRes(TaskFileCompareResult tf)
		{
			result = tf;
		}

		public TaskFileCompareResult GetResult()
		{
			return result;
		}
	}

	public class TaskFileCompareResult
	{
		public string id;
		public string name;
		public string oldVersion;
		public string newVersion;
		public string oldMd5;
		public string newMd5;

		public TaskFileCompareResult ()
		{
		}

		public void CopyFrom(TaskFile tfnew, TaskFile tfold, bool isBuildIn)
		{
			id = tfnew.id;
			name = tfnew.name;

			if(isBuildIn)
			{
				newVersion = tfnew.buildIn_version; }
			else{
				newVersion = tfnew.remote_version;
			}
				
			newMd5 = tfnew.unzipmd5;

			// With no old file, oldVersion and oldMd5 keep their previous values, which are null
			// on a fresh instance.
			if(tfold != null)
			{
				if(isBuildIn)
				{ oldVersion = tfold.buildIn_version; }
				else
				{
					oldVersion = tfold.remote_version;
				}

				oldMd5 = tfold.unzipmd5;
			}
		}
	}
}
