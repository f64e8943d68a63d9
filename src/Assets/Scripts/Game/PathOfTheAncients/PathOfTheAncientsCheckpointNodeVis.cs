/*
 * Adds nothing to its base; checkpoint nodes behave exactly like PathOfTheAncientsNodeVis.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Assets.Scripts.Game.PathOfTheAncients
{
	public class PathOfTheAncientsCheckpointNodeVis : PathOfTheAncientsNodeVis 
	{
		
	}
}
