/*
 * Animates five flare sprites with endless, randomised loops of fading, scaling and spinning while
 * flareActive is true. StartFlare sets the flag and starts the effect coroutines. Each coroutine
 * runs one cycle and waits for it to finish, then starts a fresh copy of itself if the flag still
 * holds, so the effects never end on their own. StopFlare clears the flag and stops every
 * coroutine. Fades and scales go through the shared Tk2DHelper and rotations through
 * AnimateRotation, with every scale target built from flareSprite00's starting scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeFlare : MonoBehaviour {

	/// <summary>
	/// When set, Initialize calls StartFlare right after caching the sprites; otherwise nothing
	/// animates until StartFlare is called.
	/// </summary>
	public bool startOn;
	[System.NonSerialized]
	private bool flareActive;
	public GameObject flareGO_00;
	public GameObject flareGO_01;
	public GameObject flareGO_02;
	public GameObject flareGO_03;
	public GameObject flareGO_04;

	public Tk2DHelper localTk2dHelper;


	tk2dSprite flareSprite00;
	tk2dSprite flareSprite01;
	tk2dSprite flareSprite02;
	tk2dSprite flareSprite03;
	tk2dSprite flareSprite04;
	/// <summary>
	/// Read from flareSprite00 only, yet ScaleUpDownFlare builds every sprite's targets from it,
	/// whatever that sprite's own scale is.
	/// </summary>
	Vector3 originalFlareSpriteScale;


    private void Start() {
        
		Initialize();
	}
	
	void Initialize() {


        flareSprite00 = flareGO_00.GetComponent<tk2dSprite>();
        flareSprite01 = flareGO_01.GetComponent<tk2dSprite>();
        flareSprite02 = flareGO_02.GetComponent<tk2dSprite>();
        flareSprite03 = flareGO_03.GetComponent<tk2dSprite>();
        flareSprite04 = flareGO_04.GetComponent<tk2dSprite>();

		originalFlareSpriteScale = flareSprite00.scale;

		if(startOn){
			StartFlare();
        }
	}

	
	public void StartFlare(){

        flareActive = true;
        
        // Clears any chains left by an earlier StartFlare, so calling it twice does not stack
        // duplicate loops on the same sprite.
        StopAllCoroutines();

        //sprite00
		StartCoroutine( FadeInOutFlare( flareSprite00, 1f, 5f, .55f, .1f ) );


        //sprite02

        StartCoroutine( FadeInOutFlare( flareSprite02, .25f, .5f, .75f, .45f ) );

		StartCoroutine( RotateFlare( flareSprite02, 90f ) );

        
		//sprite03

        
        StartCoroutine(ScaleUpDownFlare(flareSprite03, .25f, .5f, .2f, 0f));

        StartCoroutine(FadeInOutFlare(flareSprite03, .15f, .35f, .4f, 0f));

        StartCoroutine(RotateFlare(flareSprite03, 50f));



        StartCoroutine(ScaleUpDownFlare(flareSprite03, .15f, .5f, -.5f, 0f));

        
        //sprite01

        StartCoroutine(FadeInOutFlare(flareSprite01, 2f, 6f, .3f, 0f));

        StartCoroutine(RotateFlare(flareSprite01, 30f));

        StartCoroutine(ScaleUpDownFlare(flareSprite01, 5f, 15f, -.15f, -.05f));


        //sprite04

        StartCoroutine(FadeInOutFlare(flareSprite04, .25f, 3f, .4f, .1f));
	
	}
	
	public void StopFlare(){
        flareActive = false;

		// Ends the self-restarting chains at once; clearing flareActive alone would only stop them
		// after their current wait.
		StopAllCoroutines();
	}
	
	// for alpha flare:
	IEnumerator FadeInOutFlare( tk2dSprite theSprite, float minFadeTime, float maxFadeTime, float alphaStart, float alphaEnd ){
		if( flareActive ){
			// Each half of the cycle draws its own random duration between the min and max, so
			// fade lengths vary from cycle to cycle.
			float ranFadeTime = Random.Range( minFadeTime, maxFadeTime );
            localTk2dHelper.fadeTk2DSprite(theSprite, ranFadeTime, false, 0, alphaStart, alphaEnd);
			yield return new WaitForSeconds( ranFadeTime );
			
			//update random time
			if( flareActive ){
					
				ranFadeTime = Random.Range( minFadeTime, maxFadeTime );
				// Second half uses the same alpha pair with the flag flipped; the chain restarts
				// only if flareActive still holds after this wait.
				localTk2dHelper.fadeTk2DSprite( theSprite, ranFadeTime, true, 0, alphaStart, alphaEnd);
				yield return new WaitForSeconds( ranFadeTime );
				
				//check again to see if it's still going
				if( flareActive ){
					//iterate through again to load random alpha and alpha increment
					StartCoroutine( FadeInOutFlare( theSprite, minFadeTime, maxFadeTime, alphaStart, alphaEnd ) );
				}
			}
		} else {
			yield return null;
		}
	}
	
	
	//for size flares:
	IEnumerator ScaleUpDownFlare( tk2dSprite theSprite, float minScaleTime, float maxScaleTime, float scaleAmount, float adjustOriginalSize ){
		// x and y get adjust plus amount, z gets only adjust. With an original scale of (1,1,1),
		// sprite01's values (-.15, -.05) give (0.8, 0.8, 0.95); the second target is the original
		// scale itself.
		Vector3 scaleTarget01V3 = new Vector3( originalFlareSpriteScale.x + adjustOriginalSize + scaleAmount, originalFlareSpriteScale.y + adjustOriginalSize + scaleAmount, originalFlareSpriteScale.z + adjustOriginalSize );
		Vector3 scaleTarget02V3 = new Vector3( originalFlareSpriteScale.x, originalFlareSpriteScale.y, originalFlareSpriteScale.z );
		
		if( flareActive ){
			float ranScaleTime = Random.Range( minScaleTime, maxScaleTime );
			localTk2dHelper.scaleTk2DSprite( theSprite, scaleTarget01V3, ranScaleTime, true, 0f, Tk2DHelper.EaseType.LINEAR, 1f );
			yield return new WaitForSeconds( ranScaleTime );
			
			//update random time
			if( flareActive ){
					
				ranScaleTime = Random.Range( minScaleTime, maxScaleTime );
				localTk2dHelper.scaleTk2DSprite( theSprite, scaleTarget02V3, ranScaleTime, true, 0f, Tk2DHelper.EaseType.LINEAR, 1f );
				yield return new WaitForSeconds( ranScaleTime );
				
				//check again to see if it's still going
				if( flareActive ){
					StartCoroutine( ScaleUpDownFlare( theSprite, minScaleTime, maxScaleTime, scaleAmount, adjustOriginalSize ) );
				}
			}
		} else {
			yield return null;
		}
	}
	
	IEnumerator RotateFlare( tk2dSprite theSprite, float fullRotateTime ){
		
		Vector3 fullRotationV3 = new Vector3( 0f, 0f, -360f );
		
		if( flareActive ){
			// A relative -360 degree turn about z, restarted after fullRotateTime, gives a steady
			// spin of one full turn every fullRotateTime seconds.
			AnimateRotation.Do( theSprite.gameObject, EZAnimation.ANIM_MODE.By, fullRotationV3, new EZAnimation.Interpolator(EZAnimation.linear), fullRotateTime, 0f, null, null );
			
			yield return new WaitForSeconds( fullRotateTime );
			
			if( flareActive ){
				StartCoroutine( RotateFlare( theSprite, fullRotateTime ) );
			}
		} else {
			yield return null;
		}
	}





	
}
