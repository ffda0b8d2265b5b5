/*
 * Shows and hides a full-screen background made of text objects plus either a sprite, or a checker
 * background when isReplaceBg is set. In the replace case, hiding also turns each text's colour
 * fully transparent.
 */
using UnityEngine;

public class FullBackground : MonoBehaviour {
	
	public bool hasFont; 
	public GameObject[] fullBackGroundFont;
	public GameObject fullBackGroundSprite;
	Color zeroAlphaGrey;
	
	public bool isReplaceBg;
	public GameObject checkerBG;
	
	void Start(){
		zeroAlphaGrey = new Color( 0.5f, 0.5f, 0.5f, 0f);
	}
	
	public void DisableFullBackGround(){
		if(hasFont){
			for(int i=0; i<fullBackGroundFont.Length; i++){
				fullBackGroundFont[i].renderer.enabled = false;
			}
		}
		
		if(!isReplaceBg){
			fullBackGroundSprite.active = false;
		}else{
			checkerBG.renderer.enabled = false;
			// This loop runs even when hasFont is false, and it skips null entries.
			for(int i=0; i<fullBackGroundFont.Length; i++){
				if(fullBackGroundFont[i]!=null){
					SysFontText sysfont = fullBackGroundFont[i].GetComponent<SysFontText>();
					// An alpha of zero makes the text invisible while its objects stay active.
					sysfont.FontColor = zeroAlphaGrey;
				}
			}
		}
	}
	public void ActivateFullBackground(){
		if(hasFont){
			for(int i=0; i<fullBackGroundFont.Length; i++){
				fullBackGroundFont[i].renderer.enabled = true;
			}
		}
		
		if(!isReplaceBg){
			fullBackGroundSprite.active = true;
		}else{
			checkerBG.renderer.enabled = true;
		}
	}
	
	
}
