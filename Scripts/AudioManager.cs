using UnityEngine;
using System.Collections;

/// <summary>
/// Menu sound on and off (the settings panel's stealth mode) and the switch between the menu's
/// audio and the level's. Muting writes Saver.menuSoundOn and saves; the saved choice is applied
/// once the saver has loaded.
/// </summary>
public class AudioManager : MonoBehaviour {
	
	// every sound of the home screen (buttons, toggles, flags, the logo)
	public AudioSource[] menuAudioSources;
	// loops under the home screen while menu sound is on
	public AudioSource menuLoopAudio;
	// loops under the level
	public AudioSource levelLoopAudio;
	
	private Saver localSaver;
	private float[] menuVolumes;
	private bool onHomeScreen = true;
	
	void Start () {
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		
		menuVolumes = new float[menuAudioSources.Length];
		for(int i = 0; i < menuAudioSources.Length; i++){
			menuVolumes[i] = menuAudioSources[i].volume;
		}
		
		StartCoroutine(WaitThenApplySavedSound());
	}
	
	IEnumerator WaitThenApplySavedSound(){
		while(!localSaver.saverInitialized){
			yield return new WaitForSeconds(0.5f);
		}
		
		if(localSaver.menuSoundOn){
			RestoreMenuSounds();
		}else{
			SilenceMenuSounds();
		}
	}
	
	public void MuteGame(){
		Debug.Log("MUTE MENU SOUNDS");
		localSaver.menuSoundOn = false;
		localSaver.Save();
		SilenceMenuSounds();
	}
	
	public void UnmuteGame(){
		Debug.Log("UNMUTE MENU SOUNDS");
		localSaver.menuSoundOn = true;
		localSaver.Save();
		RestoreMenuSounds();
	}
	
	public void SetAudioStartLevel(){
		onHomeScreen = false;
		menuLoopAudio.Stop();
		levelLoopAudio.Play();
	}
	
	public void SetAudioEndLevel(){
		onHomeScreen = true;
		levelLoopAudio.Stop();
		if(localSaver.menuSoundOn){
			menuLoopAudio.Play();
		}
	}
	
	void SilenceMenuSounds(){
		for(int i = 0; i < menuAudioSources.Length; i++){
			menuAudioSources[i].volume = 0f;
		}
		menuLoopAudio.Stop();
	}
	
	void RestoreMenuSounds(){
		for(int i = 0; i < menuAudioSources.Length; i++){
			menuAudioSources[i].volume = menuVolumes[i];
		}
		if(onHomeScreen){
			menuLoopAudio.Play();
		}
	}
}
