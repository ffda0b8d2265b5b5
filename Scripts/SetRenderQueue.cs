/*
 * Applies the configured render queue values to this renderer's materials on Awake, pairing values
 * and materials by index.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField] protected int[] m_queues = new int[]{ 3000 };
	
	protected void Awake() {
		Material[] mats = renderer.materials;
		for (int i = 0; i < mats.Length && i<m_queues.Length; i++) {
			mats[i].renderQueue = m_queues[i];
		}
	}
	
}
