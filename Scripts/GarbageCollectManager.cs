/*
 * Forces a full garbage collection once every 30 rendered frames.
 */
using UnityEngine;

class GarbageCollectManager : MonoBehaviour {
	
	private int frameFreq = 30;
	
	void Update () {
		if (Time.frameCount % frameFreq == 0) {
			System.GC.Collect();	
		}
	}

}
