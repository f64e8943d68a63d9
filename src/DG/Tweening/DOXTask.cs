/*
 * Queued tween requests: each subclass constructor sets the type tag that DOTweenAdditions.Update
 * switches on.
 */
using UnityEngine;

namespace DG.Tweening
{
	public class DOXTask 
	{
		public DOXTaskType type;
		public string animID;
	}

	public class DOXGoToPosTask : DOXTask
	{
		public float offset;

		public DOXGoToPosTask ()
		{
			type = DOXTaskType.GoToPos;
		}
	}

	public class DOXPlayAnimPrefabTask : DOXTask
	{
		public DOXPlayAnimPrefabTask ()
		{
			type = DOXTaskType.PlayAnimPrefab;
		}
	}


}
