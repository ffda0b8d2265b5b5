/*
 * Makes the assigned Animation's named take loop endlessly once started.
 */
using UnityEngine;

public class ModelAnimation : MonoBehaviour {

	public Animation thisAnimation;
    void Start() 
    {
        thisAnimation["C4D Animation Take"].wrapMode = WrapMode.Loop;
    }
}
