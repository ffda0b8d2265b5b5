// Stand-in for 2D Toolkit's tk2dAnimatedSprite: Play(clip) keeps the name of the clip last played,
// which is all a headless run can show of a sprite animation.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	[SerializeField] string currentClip;

	/// <summary>The clip last passed to Play (null before any), for the host and the tests.</summary>
	internal string CurrentClip { get { return currentClip; } }

	public void Play(string clipName)
	{
		currentClip = clipName;
	}
}
