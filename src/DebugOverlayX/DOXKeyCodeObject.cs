/*
 * Adds nothing to DOXBase; it is a distinct component type with the base callbacks unchanged.
 */
using UnityEngine;

namespace DebugOverlayX
{
	public class DOXKeyCodeObject : DOXBase
	{
	}
}
