/*
 * Draws a debug overlay through OnGUI with the photo size ratio and status strings from the
 * assigned SetBackground and PhotoSizer, plus an optional FPS line.
 */
using UnityEngine;

public class PrintOnScreen : MonoBehaviour
{
	public bool debug = false;
	public bool fps = false;
	public SetBackground localSetBackground;
	public PhotoSizer localPhotoSizer;

	/// <summary>
	/// Not serialized, so the overlay area keeps this default and not an Inspector value.
	/// </summary>
	[System.NonSerialized]
	public Rect debugGuiRect = new Rect(5.0f, 4.5f, 330.0f, 500.0f);

	public float updateInterval = 0.5f;
 
	private float accum   = 0; 
	private int   frames  = 0; 
	private float timeleft;
	private string fpsString;
	private float myFps;
	
	private void Start() 
	{ 
	    timeleft = updateInterval;
	} 
	
	private void OnGUI()
	{
		// Both references must be assigned while debug is on, because every GUI pass reads them.
		if(debug)
		{
			GUILayout.BeginArea (debugGuiRect);
				GUILayout.BeginVertical();
					GUILayout.Label ("PHOTO SIZE RATIO: " + localSetBackground.photoSizeRatio);
					if(fps)
						GUILayout.Label (fpsString);
					GUILayout.Label ("SET BG: " + localSetBackground.setBGStatus);
					GUILayout.Label ("PHOTOSIZER: " + localPhotoSizer.photoSizerStatus);
				GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
