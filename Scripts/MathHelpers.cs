/*
 * Stateless static helpers for Unity scripts. They cover per-axis vector scaling, an object's
 * signed world-space distance to a screen edge, speed/time/distance and absolute-difference
 * arithmetic, linear remapping between ranges, clock-style time strings and random picks from
 * UnityEngine.Random. Most of the range and distance methods build on AbsoluteDelta, and
 * RemapNumbers also uses PercentOf. Every random helper draws from UnityEngine.Random's shared
 * global generator, so each call advances that sequence. Where arguments are checked, problems are
 * only reported through Debug.Log, and the method then returns 0 or a fallback value instead of
 * throwing.
 */
using UnityEngine;

public static class MathHelpers
{
	/// <summary>
	/// Scales each axis on its own, e.g. (2,3,4) with multipliers (0.5,1,2) gives (1,3,8); this
	/// differs from multiplying the whole vector by one float.
	/// </summary>
	public static Vector3 ReturnMultipliedV3(Vector3 originalV3, float multiplyX, float multiplyY, float multiplyZ)
	{
		return new Vector3(originalV3.x * multiplyX, originalV3.y * multiplyY, originalV3.z * multiplyZ);
	}

	/// <summary>
	/// Projects the screen's top-right and bottom-left corners into the world at the object's
	/// camera depth, then measures along world y (for N and S) or world x (for E and W) from the
	/// object to the chosen edge. The result stays meaningful only while the camera's screen axes
	/// line up with world x and y.
	/// </summary>
	public static float ReturnDistFromScreenEdge(GameObject gameObj, Camera cam, string NSEW) //NORTH SOUTH EAST WEST
	{
		Vector3 objXYZ = gameObj.transform.position;
		// ScreenToWorldPoint reads z as depth from the camera, so both corners are projected at
		// the object's depth in front of the camera.
		float objDepth = cam.WorldToScreenPoint(objXYZ).z;
		Vector3 topRightOfScreen = new Vector3(cam.pixelWidth, cam.pixelHeight, objDepth); // Z Here is so we can get difference on X and Y
		Vector3 topRightWorldPoint = cam.ScreenToWorldPoint(topRightOfScreen);
		Vector3 bottomLeftOfScreen = new Vector3(0,0, objDepth);
		Vector3 bottomLeftWorldPoint = cam.ScreenToWorldPoint(bottomLeftOfScreen);

		float distFromSide = 0;
		float negOrPositive = 0;

		// Sign rule shared by all four branches: the result is positive while the object is inside
		// that edge and negative once it is past it. For example, with the top edge at world y 5,
		// an object at y 3 gives 2 and one at y 7 gives -2.
		if (NSEW == "N")
		{
			distFromSide = AbsoluteDelta(topRightWorldPoint.y, objXYZ.y);
			if (objXYZ.y > topRightWorldPoint.y)
			{
				negOrPositive = -distFromSide;
			}
			else
			{
				negOrPositive = distFromSide;
			}
		}
		else if (NSEW == "S")
		{

			distFromSide = AbsoluteDelta(bottomLeftWorldPoint.y, objXYZ.y);
			if (objXYZ.y < bottomLeftWorldPoint.y)
			{
				negOrPositive = -distFromSide;
			}
			else
			{
				negOrPositive = distFromSide;
			}
		}
		else if (NSEW == "E")
		{

			distFromSide = AbsoluteDelta(topRightWorldPoint.x, objXYZ.x);
			if (objXYZ.x > topRightWorldPoint.x)
			{
				negOrPositive = -distFromSide;
			}
			else
			{
				negOrPositive = distFromSide;
			}
		}
		else if (NSEW == "W")
		{
			distFromSide = AbsoluteDelta(bottomLeftWorldPoint.x, objXYZ.x);
			if (objXYZ.x < bottomLeftWorldPoint.x)
			{
				negOrPositive = -distFromSide;
			}
			else
			{
				negOrPositive = distFromSide;
			}
		}

		else
		{
			// The comparison is exact and case-sensitive, so "n" or "North" land here. A caller
			// cannot tell this 0 apart from an object sitting exactly on an edge.
			Debug.Log("ERROR-- NSEW STRING must be either N or S or E or W.  Returning Zero");
			negOrPositive = 0;
		}
		return negOrPositive;
	}

	public static int RanPercent() // Returns a random int between 1 and 100 (I know, weird, but useful if you NEED a random percent)
	{
		// Unity's integer Random.Range excludes its max, so 101 is needed for 100 to be possible.
		return (Random.Range(1,101));
	}

	public static float AbsoluteValue(float number)
	{
		if (number < 0)
		{
			return (-number);
		}
		else
		{
			return (number);
		}
	}

	/// <summary>
	/// Returns a fraction, not a value out of 100: PercentOf(25, 100) is 0.25. A zero b follows
	/// float division rules and gives infinity or NaN, with no exception.
	/// </summary>
	public static float PercentOf(float a, float b)
	{
		return a / b;
	}

	/// <summary>
	/// Scales x by b over a, e.g. a=2, b=6, x=5 gives 15. A zero a gives infinity or NaN.
	/// </summary>
	public static float CalculateRatio(float a, float b, float x)
	{
		return (b / a) * x;
	}

	/// <summary>
	/// These three methods are the same relation rearranged. A zero divisor yields infinity or NaN
	/// instead of an error.
	/// </summary>
	public static float ReturnSpeed(float distance, float time)
	{ // IE5 R (D/T) S
		return distance / time;
	}

	public static float ReturnTime(float distance, float speed)
	{ // IE5 D (D/R) T
		return distance / speed;
	}

	public static float ReturnDistance(float time, float speed)
	{ // IE5 T (D/R) D
		return speed * time;
	}

	/// <summary>
	/// Equal inputs return 0. Every other branch subtracts the smaller number from the larger,
	/// whatever the signs, so the result is |numOne - numTwo|; e.g. (-3, 4) gives 7.
	/// </summary>
	public static float AbsoluteDelta(float numOne, float numTwo)
	{ // Always returns a positive number that represents the space between two numbers.
		if (numOne == numTwo)
		{
			return 0;
		}
		else if (numOne > numTwo)
		{
			
			if (numOne < 0)	
			{
				return numOne - numTwo;
			}
			else if (numTwo < 0)
			{
				return numOne - numTwo;
			}
			return numOne - numTwo;
		}
		else
		{
			if (numTwo < 0)
			{
				return numTwo - numOne;
			}
			else if (numOne < 0)
			{
				return numTwo - numOne;
			}
			return numTwo - numOne;
		}
	}
		
	/// <summary>
	/// Ties return false, so numOne must be strictly closer.
	/// </summary>
	public static bool FirstNumCloserToX(float numOne, float numTwo, float numX)
	{
		if (AbsoluteDelta(numOne, numX) < AbsoluteDelta(numTwo, numX))
		{ // if the distance from numOne to numX is smaller than from numTwo to numX
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both bounds are inclusive, because the +1 offsets Unity's exclusive integer max. intTwo
	/// equal to int.MaxValue would overflow the +1.
	/// </summary>
	public static int RandomInt(int intOne, int intTwo)
	{
		return Random.Range(intOne, intTwo + 1);
	}


	/// <summary>
	/// Maps targetValue's position within origMin..origMax onto clampedMin..clampedMax. Example:
	/// target 750 in 500..1500 gives adjusted 250 and proportion 0.25; with 0..10 that returns 2.5.
	/// </summary>
	public static float ProportionalClamp(float targetValue, float origMin, float origMax, float clampedMin, float clampedMax)
	{

		// These checks only log and the calculation still runs. A target outside the original
		// range gives a proportion outside 0..1, so the result lands outside the clamped range;
		// e.g. 2000 above maps to 15.
		if (targetValue < origMin || targetValue > origMax)
		{
			Debug.Log("Trying to ProportionalClamp a targetvalue not within origMin and origMax.  targetValue is " + targetValue);
		}


		if (origMin >= origMax )
		{
			Debug.Log("Proportional Clamp nees an origMin value that is less than the origMax value to work");
		}

		if (clampedMin >= clampedMax)
		{
			Debug.Log("Proportional Clamp nees an clampedMin value that is less than the clampedMax value to work");
		}

		

		float originalMinMaxDiff = AbsoluteDelta(origMin, origMax);

		float targetAdjusted = targetValue - origMin;  // Gets rid of any high or low "Normalizing".  IE, if the targetValue is 500, and our MinMax is 500-1500, we get rid of the low number, so the minMax now becomes 0,1000, instead of 500,1500. 
		float proportion = targetAdjusted / originalMinMaxDiff;
		float clampedDiff = AbsoluteDelta(clampedMin, clampedMax);
		return (proportion * clampedDiff) + clampedMin;
	}

	/// <summary>
	/// RandomInt(0, 1) yields 0 or 1 with equal odds, and 0 maps to true.
	/// </summary>
	public static bool CoinFlip()
	{
		int randomNum = RandomInt(0, 1);
		if (randomNum == 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Moves each axis independently by percentToTarget of its gap toward the target. 0 returns the
	/// start, 1 the target, and values above 1 overshoot. Example: start (0,10,0), target (4,2,0)
	/// and 0.25 give (1,8,0).
	/// </summary>
	public static Vector3 ReturnV3PercentDistanceToTarget(Vector3 startingV3, Vector3 targetV3, float percentToTarget)
	{
		float fullDistX = AbsoluteDelta(startingV3.x, targetV3.x);
		float fullDistY = AbsoluteDelta(startingV3.y, targetV3.y);
		float fullDistZ = AbsoluteDelta(startingV3.z, targetV3.z);
		
		float distToMoveX = fullDistX * percentToTarget;
		float distToMoveY = fullDistY * percentToTarget;
		float distToMoveZ = fullDistZ * percentToTarget;

		float finalX = 0;
		if (startingV3.x > targetV3.x)
		{
			finalX = startingV3.x - distToMoveX;	
		}
		else if (startingV3.x < targetV3.x)
		{
			finalX = startingV3.x + distToMoveX;	
		}
		else
		{
			finalX = startingV3.x;
		}

		float finalY = 0;
		if (startingV3.y > targetV3.y)
		{
			finalY = startingV3.y - distToMoveY;	
		}
		else if (startingV3.y < targetV3.y)
		{
			finalY = startingV3.y + distToMoveY;	
		}
		else
		{
			finalY = startingV3.y;
		}

		float finalZ = 0;
		if (startingV3.z > targetV3.z)
		{
			finalZ = startingV3.z - distToMoveZ;	
		}
		else if (startingV3.z < targetV3.z)
		{
			finalZ = startingV3.z + distToMoveZ;	
		}
		else
		{
			finalZ = startingV3.z;
		}

		return new Vector3(finalX, finalY, finalZ);
	}

	/// <summary>
	/// Rounds up to whole seconds and formats as minutes:seconds with two-digit seconds. Hours are
	/// dropped because minutes wrap at 60. Examples: 125.2 becomes 126 and "2:06"; 3700 gives
	/// "1:40".
	/// </summary>
	public static string ClockFormat(float secondsAsFloat)
	{
		int secondsAsInt = Mathf.CeilToInt (secondsAsFloat);
		float seconds = secondsAsInt % 60;
		float minutes = (secondsAsInt / 60) % 60;

		string stringToReturn = minutes.ToString () + ":";
		if (seconds > 9)
		{
			stringToReturn += seconds.ToString ();
		}
		else
		{
			stringToReturn = stringToReturn + "0" + seconds.ToString ();
		}
		return stringToReturn;
	}

	/// <summary>
	/// Picks an integer in min..max inclusive, other than the excluded value, with equal odds for
	/// each allowed value. The loop walks the range upward once, and it offers each allowed number
	/// with probability 1 over the allowed numbers still ahead of it.
	/// </summary>
	public static int ReturnRanIntNotIncluding(int minInclusiveInt, int maxInclusiveInt, int excludeInt01)
	{
		
		int totalNumPossible = (maxInclusiveInt - minInclusiveInt) + 1; //IE, for 1,3, we have 3 numbers possible, and 3 - 1 is 2, and we must add one back into it = 3.
		Debug.Log("total num of ints between " +  minInclusiveInt +  " and " +  maxInclusiveInt + " is " + totalNumPossible);
		// numPossible counts the allowed values not yet offered. The exclusion is subtracted first
		// and added back only when it lies outside the range, since only then does it remove
		// nothing.
		int numPossible = totalNumPossible - 1;
		if (excludeInt01 > maxInclusiveInt || excludeInt01 < minInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}

		// Reached when nothing is allowed, e.g. min=max=exclude gives 1-1=0. A max below min also
		// lands here.
		if (numPossible < 1)
		{
			Debug.Log("ERROR-- no possible numbers to return from ReturnRanIntNotIncluding. Returning ZERO");
			return 0;
		}

		int currentNum = minInclusiveInt;
		// finding the int in the possible numbers that we exclude
		for (int i = totalNumPossible; i > 0; i--)
		{
			if (currentNum == excludeInt01)
			{
				currentNum++;
			}
			else
			{
				// Sequential selection keeps the draw uniform. For 1..3 excluding 2, the number 1
				// is taken with odds 1/2; otherwise numPossible drops to 1, 2 is skipped, and 3 is
				// taken because Random.value never exceeds 1. So 1 and 3 each come out half the
				// time.
				float oddCurrentNumIsRandom = 1f / (float)(numPossible); 
				float randomFloat = Random.value;
				if (randomFloat <= oddCurrentNumIsRandom)
				{
					return currentNum;
				}
				numPossible--;
				currentNum++;
			}
		}

		Debug.Log("ERROR: We should never reach here.  We should have found a random number by now.  Returnin 0 to avoid null ref");
		return 0;

	}
	
	/// <summary>
	/// Same walk as the single-exclusion version, with the count starting at total minus two. Each
	/// exclusion that falls outside the range adds one back.
	/// </summary>
	public static int ReturnRanIntNotIncluding(int minInclusiveInt, int maxInclusiveInt, int excludeInt01, int excludeInt02)
	{
		
		int totalNumPossible = (maxInclusiveInt - minInclusiveInt) + 1; //IE, for 1,3, we have 3 numbers possible, and 3 - 1 is 2, and we must add one back into it = 3.
		Debug.Log("total num of ints between " +  minInclusiveInt +  " and " +  maxInclusiveInt + " is " + totalNumPossible);
		int numPossible = totalNumPossible - 2;
		if (excludeInt01 > maxInclusiveInt || excludeInt01 < minInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}

		if (excludeInt02 < minInclusiveInt || excludeInt02 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}

		
		if (numPossible < 1)
		{
			Debug.Log("ERROR-- no possible numbers to return from ReturnRanIntNotIncluding. Returning ZERO");
			return 0;
		}
		int currentNum = minInclusiveInt;
		// finding the int in the possible numbers that we exclude
		for (int i = totalNumPossible; i > 0; i--)
		{
			if (currentNum == excludeInt01 || currentNum == excludeInt02)
			{
				currentNum++;
			}
			else
			{
				float oddCurrentNumIsRandom = 1f / (float)(numPossible); 
				float randomFloat = Random.value;
				if (randomFloat <= oddCurrentNumIsRandom)
				{
					return currentNum;
				}
				numPossible--;
				currentNum++;
			}
		}
		
		Debug.Log("ERROR: We should never reach here.  We should have found a random number by now.  Returnin 0 to avoid null ref");
		return 0;
		
	}
	
	/// <summary>
	/// Three-exclusion form of the same walk; the count starts at total minus three.
	/// </summary>
	public static int ReturnRanIntNotIncluding(int minInclusiveInt, int maxInclusiveInt, int excludeInt01, int excludeInt02, int excludeInt03)
	{
		
		int totalNumPossible = (maxInclusiveInt - minInclusiveInt) + 1; //IE, for 1,3, we have 3 numbers possible, and 3 - 1 is 2, and we must add one back into it = 3.
		Debug.Log("total num of ints between " +  minInclusiveInt +  " and " +  maxInclusiveInt + " is " + totalNumPossible);
		int numPossible = totalNumPossible - 3;
		if (excludeInt01 > maxInclusiveInt || excludeInt01 < minInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (excludeInt02 < minInclusiveInt || excludeInt02 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (excludeInt03 < minInclusiveInt || excludeInt03 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (numPossible < 1)
		{
			Debug.Log("ERROR-- no possible numbers to return from ReturnRanIntNotIncluding. Returning ZERO");
			return 0;
		}
		int currentNum = minInclusiveInt;
		// finding the int in the possible numbers that we exclude
		for (int i = totalNumPossible; i > 0; i--)
		{
			if (currentNum == excludeInt01 || currentNum == excludeInt02 || currentNum == excludeInt03)
			{
				currentNum++;
			}
			else
			{
				float oddCurrentNumIsRandom = 1f / (float)(numPossible); 
				float randomFloat = Random.value;
				if (randomFloat <= oddCurrentNumIsRandom)
				{
					return currentNum;
				}
				numPossible--;
				currentNum++;
			}
		}
		
		Debug.Log("ERROR: We should never reach here.  We should have found a random number by now.  Returnin 0 to avoid null ref");
		return 0;
		
	}
	
	/// <summary>
	/// Four-exclusion form of the same walk, which also logs the value it returns.
	/// </summary>
	public static int ReturnRanIntNotIncluding(int minInclusiveInt, int maxInclusiveInt, int excludeInt01, int excludeInt02, int excludeInt03, int excludeInt04)
	{
		
		int totalNumPossible = (maxInclusiveInt - minInclusiveInt) + 1; //IE, for 1,3, we have 3 numbers possible, and 3 - 1 is 2, and we must add one back into it = 3.
		Debug.Log("total num of ints between " +  minInclusiveInt +  " and " +  maxInclusiveInt + " is " + totalNumPossible);
		int numPossible = totalNumPossible - 4;
		if (excludeInt01 > maxInclusiveInt || excludeInt01 < minInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (excludeInt02 < minInclusiveInt || excludeInt02 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (excludeInt03 < minInclusiveInt || excludeInt03 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}

		if (excludeInt04 < minInclusiveInt || excludeInt04 > maxInclusiveInt)
		{
			Debug.Log("WARNING: number you are excluding from ReturnRanIntNotIncluding is not within the min and max.");
			numPossible++;
		}
		
		if (numPossible < 1)
		{
			Debug.Log("ERROR-- no possible numbers to return from ReturnRanIntNotIncluding. Returning ZERO");
			return 0;
		}
		int currentNum = minInclusiveInt;
		// finding the int in the possible numbers that we exclude
		for (int i = totalNumPossible; i > 0; i--)
		{
			if (currentNum == excludeInt01 || currentNum == excludeInt02 || currentNum == excludeInt03 || currentNum == excludeInt04)
			{
				currentNum++;
			}
			else
			{
				float oddCurrentNumIsRandom = 1f / (float)(numPossible); 
				float randomFloat = Random.value;
				if (randomFloat <= oddCurrentNumIsRandom)
				{
					Debug.Log("returning random num of " + currentNum);
					
					return currentNum;
				}
				numPossible--;
				currentNum++;
			}
		}

		Debug.Log("ERROR: We should never reach here.  We should have found a random number by now.  Returnin 0 to avoid null ref");
		return 0;
		
	}
	
	
	
	
	/// <summary>
	/// Linear map from the A pair to the B pair, where either pair may run downward. Example: 0.2
	/// with A 0..1 and B 2000..3000 gives 2200; 2.5 with A 0..10 and B 100..0 gives 75. Exact
	/// matches on an A endpoint return before the degenerate-pair checks.
	/// </summary>
	public static float RemapNumbers(float RemapMe, float firstNumGroupA, float secondNumGroupA, float firstNumGroupB, float secondNumGroupB)
	{
		if (RemapMe == firstNumGroupA)
		{
			return firstNumGroupB;
		}
		if (RemapMe == secondNumGroupA)
		{
			return secondNumGroupB;
		}
		if (firstNumGroupA == secondNumGroupA)
		{
			Debug.Log("ERROR-- firstNumGroupA and secondNumGroupA are the same! Returning firstNumGroupB by default");
			return firstNumGroupB;
		}
		if (firstNumGroupB == secondNumGroupB)
		{
			Debug.Log("ERROR-- firstNumGroupB and secondNumGroupB are the same! Returning firstNumGroupB by default");
			return firstNumGroupB;
		}
		// Only values beyond firstNumGroupA, on the side away from secondNumGroupA, are pulled
		// back to it. After this step, both distances are measured from firstNumGroupA.
		if (RemapMe < firstNumGroupA )
		{
			if (secondNumGroupA > firstNumGroupA)
			{
				Debug.Log("RemapMe is outside (below) the sequence, clamping it to firstNumGroupA");
				RemapMe = firstNumGroupA;
			}
		}
		else if (RemapMe > firstNumGroupA )
		{
			if (secondNumGroupA < firstNumGroupA)
			{
				Debug.Log("RemapMe is outside (above) the sequence, clamping it to firstNumGroupA");
				RemapMe = firstNumGroupA;
			}
		}

		float firstRemapDist = AbsoluteDelta(RemapMe, firstNumGroupA);
		float firstGroupDist = AbsoluteDelta(firstNumGroupA, secondNumGroupA);

		//	IE:   100 for 0-1 distance

		float percentageOfFilledRemap = PercentOf(firstRemapDist, firstGroupDist);

		float secondGroupDist = AbsoluteDelta(firstNumGroupB, secondNumGroupB);

		//		IE:  1000 from 2000 - 3000;

		//		IE:  we are 1/10th of the way to app value: If we are looking for 200 and we have 1000, we are 1/10 of the way there.

		float distAlongGroupB = secondGroupDist * percentageOfFilledRemap;

		// The distance is unsigned, so the direction from firstNumGroupB toward secondNumGroupB
		// decides whether it is subtracted or added.
		if (firstNumGroupB > secondNumGroupB)
		{
			return firstNumGroupB - distAlongGroupB;
		}
		else if (firstNumGroupB < secondNumGroupB)
		{
			return firstNumGroupB + distAlongGroupB;
		}
		Debug.Log("firstNumGroupB and secondNumGroupB are equivilant.  Returning firstNumGroupB");
		return firstNumGroupB;
	}
}
