// Stand-in of the Unity engine: Mask, which clips its children to its graphic (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
	}
}
