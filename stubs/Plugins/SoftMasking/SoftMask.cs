// Stand-in of the Soft Mask plug-in's component (namespace SoftMasking; its MaskChannel and samples are in the tree).
// Nothing is drawn here, so the component only holds whether it is on.
using UnityEngine;

namespace SoftMasking
{
	/// <summary>
	/// Masks the graphics under it by the alpha of its own graphic while enabled; with no renderer it masks nothing.
	/// </summary>
	public class SoftMask : MonoBehaviour
	{
	}
}
