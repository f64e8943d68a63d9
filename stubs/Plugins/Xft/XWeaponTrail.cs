// Stand-in of the Xft XWeaponTrail plug-in: a weapon trail that follows two points; nothing is drawn, the sampled points are kept.
using System.Collections.Generic;
using UnityEngine;

namespace Xft
{
	/// <summary>While active, samples the world positions of <see cref="PointStart"/> and <see cref="PointEnd"/> each frame (the trail's last
	/// <see cref="MaxFrame"/> sections); no mesh is built, as nothing is rendered here.</summary>
	public class XWeaponTrail : MonoBehaviour
	{
		public Transform PointStart;
		public Transform PointEnd;
		public int MaxFrame = 14;

		readonly List<KeyValuePair<Vector3, Vector3>> m_sections = new List<KeyValuePair<Vector3, Vector3>>();
		bool m_active;

		/// <summary>Starts a new trail from where the points are now.</summary>
		public void Activate()
		{
			m_sections.Clear();
			m_active = true;
			gameObject.SetActive(true);
			Sample();
		}

		/// <summary>Stops the trail and drops its sections.</summary>
		public void Deactivate()
		{
			m_active = false;
			m_sections.Clear();
			gameObject.SetActive(false);
		}

		void LateUpdate()
		{
			if (m_active) Sample();
		}

		void Sample()
		{
			if (PointStart == null || PointEnd == null) return;
			m_sections.Add(new KeyValuePair<Vector3, Vector3>(PointStart.position, PointEnd.position));
			int max = MaxFrame > 1 ? MaxFrame : 1;
			while (m_sections.Count > max) m_sections.RemoveAt(0);
		}
	}
}
