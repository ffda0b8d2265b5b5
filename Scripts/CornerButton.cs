/*
 * Forwards touches on an EZ GUI button to LevelManager under this GameObject's name, only while a
 * level is active: a press reports true, and a tap, release, release-off or move-off reports
 * false.
 */
using UnityEngine;

public class CornerButton : MonoBehaviour {
	
	// EZ GUI components
	private UIButton thisButton;
	private Camera thisButtonsCamera;
	
	// local manager
	private LevelManager localLevelManager;
	
	
	// Use this for initialization
	void Start () {
		thisButton = GetComponent<UIButton>();
		thisButton.AddInputDelegate(CornerButtonFired);
		localLevelManager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();
		thisButtonsCamera = GameObject.Find ("coordinate Camera").GetComponent<Camera>();
		thisButton.renderCamera = thisButtonsCamera;
	}
	
	// handles EZ GUI button firing
	void CornerButtonFired(ref POINTER_INFO ptr)
	{
		// Touches are dropped while no level is active, so a press then may never get its matching
		// false report.
		if(localLevelManager.levelCurrActive) {
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				Debug.Log ("CORNER CLICK");
				localLevelManager.CornerButtonPressed(this.name, true);
			}
			// A single touch can report true on PRESS and then false on TAP or RELEASE.
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
			{
				localLevelManager.CornerButtonPressed(this.name, false);
			}
		}
	}
}
