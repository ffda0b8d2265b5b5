/*
 * Forwards calls to the linked Spider script. The brain and jump-attack-end forwards run only
 * while the spider is not ignoring animation events and the level is active. The two shadow fades
 * always run, with a fixed 0.25-second duration.
 */
using UnityEngine;

public class SpiderAnimationEvents : MonoBehaviour
{
	public Spider localSpiderScript;
    private LevelManager localLevelManager;

	// Use this for initialization
	void Start ()
    {
        // The lookup is by object name and happens once, so an object named LevelManager with that
        // component must exist when Start runs.
        localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	
    public void PlaySpiderBrainEvent()
    {
        if(localSpiderScript.ignoreAnimEvents == false && localLevelManager.levelCurrActive == true)
        {
            localSpiderScript.SpiderBrain();
        }
    }

    public void PlayAnotherAnimation()
    {
        if (localSpiderScript.ignoreAnimEvents == false && localLevelManager.levelCurrActive == true)
        {
            localSpiderScript.SpiderBrain();
        }
    }

    public void EndJumpAttackEvent()
    {
        if (localSpiderScript.ignoreAnimEvents == false && localLevelManager.levelCurrActive == true)
        {
            localSpiderScript.EndJumpAttack();
        }
    }

    public void FadeShadowsOut()
    {
        localSpiderScript.FadeShadows(0.25f, false);
    }

    public void FadeShadowsIn()
    {
        localSpiderScript.FadeShadows(0.25f, true);
    }
}
