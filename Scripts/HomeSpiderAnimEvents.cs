/*
 * Forwards PlayAnotherAnimation calls to the assigned HomeSpider's AnimationLoop.
 */
using UnityEngine;

public class HomeSpiderAnimEvents : MonoBehaviour {

	public HomeSpider localHomeSpiderScript;

	// Use this for initialization
	void Start () {
	
	}
	
	public void PlayAnotherAnimation(){
		localHomeSpiderScript.AnimationLoop();
	}
}
