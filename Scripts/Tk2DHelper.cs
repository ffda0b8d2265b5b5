using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades and scales 2D Toolkit sprites over time. A new fade or scale on a sprite takes over from
/// the one it is already running.
/// </summary>
public class Tk2DHelper : MonoBehaviour {
	
	public enum EaseType{LINEAR};
	
	private Dictionary<tk2dSprite, int> fadeTurns = new Dictionary<tk2dSprite, int>();
	private Dictionary<tk2dSprite, int> scaleTurns = new Dictionary<tk2dSprite, int>();
	
	/// <summary>
	/// After the delay, fades the sprite's alpha from hiddenAlpha to visibleAlpha when fading in,
	/// or from visibleAlpha to hiddenAlpha when fading out, over duration seconds.
	/// </summary>
	public void fadeTk2DSprite(tk2dSprite sprite, float duration, bool fadeIn, float delay, float visibleAlpha, float hiddenAlpha){
		float fromAlpha = fadeIn ? hiddenAlpha : visibleAlpha;
		float toAlpha = fadeIn ? visibleAlpha : hiddenAlpha;
		StartCoroutine(FadeSprite(sprite, duration, delay, fromAlpha, toAlpha, NextTurn(fadeTurns, sprite)));
	}
	
	/// <summary>
	/// After the delay, scales the sprite to targetScale times scaleMultiplier over duration
	/// seconds, starting from its current scale (or from nothing when fromCurrentScale is false).
	/// </summary>
	public void scaleTk2DSprite(tk2dSprite sprite, Vector3 targetScale, float duration, bool fromCurrentScale, float delay, EaseType easeType, float scaleMultiplier){
		Vector3 endScale = targetScale * scaleMultiplier;
		StartCoroutine(ScaleSprite(sprite, endScale, duration, fromCurrentScale, delay, NextTurn(scaleTurns, sprite)));
	}
	
	int NextTurn(Dictionary<tk2dSprite, int> turns, tk2dSprite sprite){
		int turn = 1;
		if(turns.ContainsKey(sprite)){
			turn = turns[sprite] + 1;
		}
		turns[sprite] = turn;
		return turn;
	}
	
	IEnumerator FadeSprite(tk2dSprite sprite, float duration, float delay, float fromAlpha, float toAlpha, int turn){
		if(delay > 0f){
			yield return new WaitForSeconds(delay);
		}
		float t = 0f;
		while(sprite != null && fadeTurns[sprite] == turn){
			float percent = duration > 0f ? t / duration : 1f;
			Color c = sprite.color;
			sprite.color = new Color(c.r, c.g, c.b, Mathf.Lerp(fromAlpha, toAlpha, percent));
			if(percent >= 1f){
				break;
			}
			yield return null;
			t += Time.deltaTime;
		}
	}
	
	IEnumerator ScaleSprite(tk2dSprite sprite, Vector3 endScale, float duration, bool fromCurrentScale, float delay, int turn){
		if(delay > 0f){
			yield return new WaitForSeconds(delay);
		}
		Vector3 startScale = fromCurrentScale ? sprite.scale : Vector3.zero;
		float t = 0f;
		while(sprite != null && scaleTurns[sprite] == turn){
			float percent = duration > 0f ? t / duration : 1f;
			sprite.scale = Vector3.Lerp(startScale, endScale, percent);
			if(percent >= 1f){
				break;
			}
			yield return null;
			t += Time.deltaTime;
		}
	}
}
