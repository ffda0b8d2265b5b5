/*
 * Fades a shadow sprite as its object moves along z away from a recorded start depth, recomputing
 * the sprite's alpha in every Update. Start records the starting alpha and how much of it may be
 * faded. The start position is captured again 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SpiderShadow : MonoBehaviour
{
    private Vector3 startPosShadow;
    private Vector3 startRotationShadow;
    private tk2dSprite thisTk2dSprite;
    private Tk2DHelper localTk2dHelper;

    float startingAlpha;
    float alphaDeltaToZero;
    public float currYMovementFromOriginalZ;
    Color originalShadowColor;
    Color newShadowColor;
    float maxShadowZDelta = 1f;
    float minShadowOpacity;
    Vector3 newEulerV3;
    // Use this for initialization
    void Start()
    {
        thisTk2dSprite = GetComponent<tk2dSprite>();
        localTk2dHelper = GameObject.Find("LevelManager").GetComponent<Tk2DHelper>();
        startPosShadow = transform.position;
        startRotationShadow = transform.eulerAngles;
        startingAlpha = thisTk2dSprite.color.a;
        alphaDeltaToZero = startingAlpha - minShadowOpacity;
        if (alphaDeltaToZero < 0)
        {
            alphaDeltaToZero = 0;
        }
        originalShadowColor = thisTk2dSprite.color;
        StartCoroutine(GrabStartPos());

    }
	

    void Update()
    {
        fadeShadowBasedOnZDelta();
    }

    IEnumerator GrabStartPos()
    {
        // This replaces the position captured in Start. Until it runs, depth is measured from the
        // Start position.
        yield return new WaitForSeconds(1.5f);
        startPosShadow = transform.position;
    }



    void fadeShadowBasedOnZDelta()
    {
        currYMovementFromOriginalZ =  MathHelpers.AbsoluteDelta(transform.position.z, startPosShadow.z);
        // Alpha fades linearly over a z shift of maxShadowZDelta. Example: a shift of 0.4 gives a
        // ratio of 0.4, so alpha drops by 40% of alphaDeltaToZero. Shifts of 1 or more remove all
        // of it.
        float shadowFadeRatio = currYMovementFromOriginalZ / maxShadowZDelta;
        if (shadowFadeRatio > 1)
        {
            shadowFadeRatio = 1;
        }
        float amountToReduceAlphaByCurrAmt = shadowFadeRatio * alphaDeltaToZero;
        float finalColorAmt = startingAlpha - amountToReduceAlphaByCurrAmt;
        if (finalColorAmt < 0)
        {
            finalColorAmt = 0;
        }
        newShadowColor = new Color(originalShadowColor.r, originalShadowColor.g, originalShadowColor.b, finalColorAmt);
        
        thisTk2dSprite.color = newShadowColor;
    }
}
