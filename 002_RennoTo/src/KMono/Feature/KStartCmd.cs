/*
 * A startup command that adds nothing to KSimpleCmd's Execute and offers an empty virtual hook.
 */
using UnityEngine;
using KMono.Core;
using KMono.Intefaces;

namespace KMono.Feature
{
	public class KStartCmd : KSimpleCmd
	{

		public KStartCmd ()
		{

		}

		public override void Execute(INotice notice)
		{
			base.Execute (notice);
		}


		protected virtual void ExceuteSub(INotice notice )
		{
			
		}

	}
}
