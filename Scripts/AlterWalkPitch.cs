using UnityEngine;
using System.Collections;

/// <summary>
/// Varies the pitch of the spider's walking sound while it walks, so the steps don't sound like one
/// loop. Spider starts it when it first enters and stops it when it is reset.
/// </summary>
public class AlterWalkPitch : MonoBehaviour {
	
	public AudioSource walkAudioSource;
	
	private float minPitch = 0.85f;
	private float maxPitch = 1.15f;
	private float minTimeBetweenChanges = 0.2f;
	private float maxTimeBetweenChanges = 0.6f;
	private bool altering = false;
	
	public void StartAlterWalkPitch(){
		if(!altering){
			altering = true;
			StartCoroutine(AlterPitchLoop());
		}
	}
	
	public void StopAlterWalkPitch(){
		altering = false;
		StopAllCoroutines();
		walkAudioSource.pitch = 1f;
	}
	
	IEnumerator AlterPitchLoop(){
		while(altering){
			if(walkAudioSource.isPlaying){
				walkAudioSource.pitch = Random.Range(minPitch, maxPitch);
			}
			yield return new WaitForSeconds(Random.Range(minTimeBetweenChanges, maxTimeBetweenChanges));
		}
	}
}
