using System;
using UnityEngine;

[ExecuteInEditMode]
public class WaterSolid : MonoBehaviour
{
	/// <summary>
	/// Same wave offset update as WaterRefract, without the screen grab; offsets stay in [-0.5,
	/// 0.5].
	/// </summary>
	private void Update()
	{
		if (!(bool)GetComponent<Renderer>())
		{
			return;
		}
		Material sharedMaterial = GetComponent<Renderer>().sharedMaterial;
		if (!(bool)sharedMaterial)
		{
			return;
		}
		Vector4 vector = sharedMaterial.GetVector("_WaveSpeed");
		Vector4 vector2 = sharedMaterial.GetVector("_WaveScale");
		double num = 0.001 * Time.timeSinceLevelLoad / 20.0;
		Vector4 value = new Vector4((float)Math.IEEERemainder(vector.x * vector2.x * num, 1.0), (float)Math.IEEERemainder(vector.y * vector2.y * num, 1.0), (float)Math.IEEERemainder(vector.z * vector2.z * num, 1.0), (float)Math.IEEERemainder(vector.w * vector2.w * num, 1.0));
		sharedMaterial.SetVector("_WaveOffset", value);
	}
}
