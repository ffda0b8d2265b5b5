// Stand-in for 2D Toolkit's tk2dSprite: a sprite's tint and its own scale (kept apart from the
// transform's). Nothing is drawn; the values are kept for the game and the tests to read.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// serialized, so Instantiate's copy keeps them as the engine's would
	[SerializeField] Color spriteColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] Vector3 spriteScale = new Vector3(1f, 1f, 1f);

	public Color color
	{
		get { return spriteColor; }
		set { spriteColor = value; }
	}

	/// <summary>The sprite's own scale, separate from transform.localScale; (1,1,1) by default.</summary>
	public Vector3 scale
	{
		get { return spriteScale; }
		set { spriteScale = value; }
	}
}
