/*
 * Forwards an animation event to the fly's FlyBrain, but only while anim events aren't ignored and
 * the level is active.
 */
using UnityEngine; 

public class FlyAnimEvents: MonoBehaviour {
	
	public FlyAlive localFlyAliveScript;
	private LevelManager localLevelManager;
	
	
	void Start () {
		localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	

	public void PlayFlyBrainEvent () {
		if (!localFlyAliveScript.ignoreAnimEvents && localLevelManager.levelCurrActive) {
			localFlyAliveScript.FlyBrain();
		}
	}

	

}
