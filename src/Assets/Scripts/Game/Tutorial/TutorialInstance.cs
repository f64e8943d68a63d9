using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Tutorial
{
	/// <summary>
	/// Tutorial instance for the tutorial currently running.
	/// </summary>	
	public class TutorialInstance
	{

		public string scriptName = string.Empty;
		public TutorialXML tutorialXML = null;
		public string questId = string.Empty;
		/// <summary>
		/// The position of the next command to run in the tutorial script.
		/// </summary>
		public int scriptCommandIndex = 0;
		public TutorialCommandBase currentBlockingCommand = null;
		public GameObject uiElementClone = null;
		public GameObject uiElementCloneOriginal = null;
		/// <summary>
		/// This value is kept so the original element's alpha can be restored when the highlight
		/// clone is removed.
		/// </summary>
		public float uiElementCloneOriginalAlpha = 1.0f;
		// whether or not we had to force add a canvas group
		public bool uiElementCloneOriginalCanvasGroupWasAdded = false;
		public int framesUntilHighlightVisible = 0;
		public float genericTimer = 0.0f;
		public GameObject genericObj = null;
		public bool isControllingMissionExit = false; // Only one instance of this flag should be set at a time.
		public List<GameObject> genericObjs = null;
		public int tutorialUID = 0;


	}
}
