using UnityEngine;

/// <summary>
/// Sits on a spider beside its trigger collider: when another spider touches it, it hands the other
/// spider's position to its own spider's SpiderCollision. LevelManager and Spider switch it with
/// enabled; trigger messages also reach a disabled script, so it checks enabled itself.
/// </summary>
public class TriggerDetection : MonoBehaviour {
	
	public Spider localSpider;
	
	void OnTriggerEnter(Collider other){
		if(!enabled){
			return;
		}
		Spider otherSpider = other.gameObject.GetComponent<Spider>();
		if(otherSpider == null && other.transform.parent != null){
			otherSpider = other.transform.parent.gameObject.GetComponent<Spider>();
		}
		if(otherSpider != null && otherSpider != localSpider){
			localSpider.SpiderCollision(other.transform.position);
		}
	}
}
