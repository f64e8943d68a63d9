/*
 * Forces a full garbage collection on frames whose count is a multiple of CollectionRate.
 */
using UnityEngine;

public class GarbageCollector : MonoBehaviour
{
    public int CollectionRate = 30;
	void Update () 
    {
        if (Time.frameCount % this.CollectionRate == 0)
        {
            System.GC.Collect();
        }
	}
}
