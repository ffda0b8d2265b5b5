using UnityEngine;

/// <summary>
/// Switches for testing, read by PanelMaster, GravityManager and SetBackground. Both are off in the
/// scene.
/// </summary>
public class TestManager : MonoBehaviour {
	
	public bool testing = false;
	public bool takeScreengrab = false;
}
