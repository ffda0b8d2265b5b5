/*
 * Drives a fly object that slides around under device gravity and clicks when it bumps into
 * things. On Start it looks up scene managers by name, records its starting local pose, scales the
 * model and places its child colliders for the device type, then shows or hides itself according
 * to the saved toggle. StartFly and StopFly switch between physics-driven motion and a kinematic
 * reset to the start pose. FixedUpdate pushes the rigidbody along the gravity vector while
 * flyToggleOn is set. Collisions play a random impact clip at a low random volume, gated by
 * readyForNewCollisionSound, which a coroutine sets again after half a second to a second.
 */
using System.Collections;
using UnityEngine;

public class Fly : MonoBehaviour {
    /// <summary>
    /// True only between StartFly and StopFly. It gates both FixedUpdate movement and
    /// PlayImpactSound, and is separate from localSaver.flyToggleOn, which InitializeFly reads.
    /// </summary>
    public bool flyToggleOn;
    /// <summary>
    /// Set by ActivateFly and DisableFly. While true, StartFly does nothing.
    /// </summary>
    public bool flyDisabled;
    public GameObject flyModelObject;

    public AudioClip a_impact01;
    public AudioClip a_impact02;
    public AudioClip a_impact03;
    /// <summary>
    /// Shared by the two sound methods: OnCollisionStay sets its volume, then PlayImpactSound sets
    /// clip and pitch and plays it.
    /// </summary>
    public AudioSource audioSource_impact;

    /// <summary>
    /// Filled by GameObject.Find in InitializeFly, so they are null until Start has run.
    /// </summary>
    GravityManager localGravityManager;
    DeviceManager localDeviceManager;
    Saver localSaver;
    PanelSettings localPanelSettings;

    /// <summary>
    /// Local pose captured once at initialization. StartFly and StopFly both snap the fly back to
    /// it.
    /// </summary>
    Vector3 startPos;
    Quaternion startRotation;
    /// <summary>
    /// Model scales per device, assigned in InitializeFly and read by SizeFlyForDevice.
    /// </summary>
    Vector3 iphone5Size;
    Vector3 ipadSize;
    Vector3 iphone4Size;
    Vector3 ipadMiniSize;

    /// <summary>
    /// Wall colliders whose local positions are overwritten at start by MoveFlyCollidersForDevice.
    /// Each must be assigned in the inspector or that method throws.
    /// </summary>
    public GameObject flyColliderTop;
    public GameObject flyColliderBottom;
    public GameObject flyColliderRight;
    public GameObject flyColliderLeft;
    public GameObject flyColliderFront;
    public GameObject flyColliderBack;
   
    public GameObject flyColliderBumper01;
    public GameObject flyColliderBumper02;
    public GameObject flyColliderBumper03;
    public GameObject flyColliderBumper04;
    public GameObject flyColliderBumper05;
    public GameObject flyColliderBumper06;
    public GameObject flyColliderBumper07;
    public GameObject flyColliderBumper08;
    public GameObject flyColliderBumper09;
    public GameObject flyColliderBumper10;
    
    /// <summary>
    /// Scratch positions: a device branch fills them and the end of MoveFlyCollidersForDevice
    /// copies them onto the collider objects.
    /// </summary>
    Vector3 flyColliderTopV3;
    Vector3 flyColliderBottomV3;
    Vector3 flyColliderRightV3;
    Vector3 flyColliderLeftV3;
    Vector3 flyColliderFrontV3;
    Vector3 flyColliderBackV3;
    
    Vector3 flyColliderBumper01V3;
    Vector3 flyColliderBumper02V3;
    Vector3 flyColliderBumper03V3;
    Vector3 flyColliderBumper04V3;
    Vector3 flyColliderBumper05V3;
    Vector3 flyColliderBumper06V3;
    Vector3 flyColliderBumper07V3;
    Vector3 flyColliderBumper08V3;
    Vector3 flyColliderBumper09V3;
    Vector3 flyColliderBumper10V3;

    /// <summary>
    /// Starts true so the first hard enough contact can sound. OnCollisionStay clears it before
    /// each sound.
    /// </summary>
    public bool readyForNewCollisionSound = true; //this is activated after the ImpactSoundTimer has expired.

    /// <summary>
    /// Per-axis threshold on x and y. For example, gravity (0.3, -0.5) moves the fly because y is
    /// below -0.4, while (0.3, 0.2) leaves it still.
    /// </summary>
    float minGravity = 0.4f; //Some slight gravity required, especially on the iPad
    /// <summary>
    /// Scales the manager's force. With force 10 the push is 13 times the gravity vector.
    /// </summary>
    float flyForceFactor = 1.3f;

    void Start() {
        InitializeFly();
    }

    /// <summary>
    /// References are looked up first because sizing and collider placement read
    /// localDeviceManager. If a named object is missing, Find returns null and the GetComponent
    /// call throws.
    /// </summary>
    void InitializeFly() {
        //Set references
        localGravityManager = GameObject.Find("GravityManager").GetComponent<GravityManager>();
        localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
        localSaver = GameObject.Find("Saver").GetComponent <Saver>();
        localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();

        //Find the Start Position of the fly and save it.
        startPos = this.gameObject.transform.localPosition;

        //Find the start Rotation of the fly and save it.
        startRotation = this.gameObject.transform.localRotation;

        //Initialize fly size values for different devices.
        iphone5Size = new Vector3(12f, 12, 12f);
        iphone4Size = new Vector3(13.6f, 13.6f, 13.6f);
        ipadSize = new Vector3(6, 6, 6f);
        ipadMiniSize = new Vector3(13.6f, 13.6f, 13.6f); //currently the same as iphone4

        //Size the fly for the device.
        SizeFlyForDevice();

        // Collider walls are placed for the same device type used for the model scale.
        MoveFlyCollidersForDevice();

        // The saved setting only shows or hides the fly. ActivateFly does not set flyToggleOn, so
        // movement still waits for StartFly.
        if (localSaver.flyToggleOn) {
            //Activate Fly GameObject.
            ActivateFly();

            //Update Toggle state in Settings Panel
            localPanelSettings.InitializeFlyToggle(true);
        }
        else {
            //Disable Fly GameObject.
            DisableFly();

            //Update Toggle state in Settings Panel
            localPanelSettings.InitializeFlyToggle(false);
        }


    }
    /// <summary>
    /// Shows the model and enables the collider but leaves the rigidbody's kinematic state
    /// unchanged.
    /// </summary>
    public void ActivateFly() {

        flyDisabled = false;
        flyModelObject.SetActiveRecursively(true);
        collider.enabled = true;
    }

    /// <summary>
    /// StopFly runs first so the fly is reset, made kinematic and its timers cancelled before it is
    /// hidden.
    /// </summary>
    public void DisableFly() {
        flyDisabled = true;
        StopFly();
        flyModelObject.SetActiveRecursively(false);
        collider.enabled = false;
    }
    /// <summary>
    /// The pose is reset before physics is re-enabled, so each flight begins from the start
    /// position.
    /// </summary>
    public void StartFly() {
        if (!flyDisabled) {

            flyToggleOn = true;

            //Reset the position before taking off
            transform.localPosition = startPos;
            transform.localRotation = startRotation;

            // Turning kinematic off lets AddForce in FixedUpdate and collisions move the body.
            rigidbody.isKinematic = false;
            collider.enabled = true;

            //Start the Timer for the sound
            StartCoroutine(WaitThenReadyForCollisionSound());
        }
    }

    /// <summary>
    /// Can be called while already stopped, since every step just sets state. StopAllCoroutines
    /// cancels a pending sound timer. If readyForNewCollisionSound was false at that moment, it
    /// stays false until the next StartFly starts a new timer.
    /// </summary>
    public void StopFly() {
        flyToggleOn = false;
        gameObject.rigidbody.isKinematic = true;
        collider.enabled = false;

        //Reset the position
        transform.localPosition = startPos;
        transform.localRotation = startRotation;

        StopAllCoroutines();
    }

    /// <summary>
    /// Scale is 12 on iphone5, 13.6 on iphone4 and 6 on ipad. Any other device type falls back to
    /// the iphone5 scale after logging.
    /// </summary>
    void SizeFlyForDevice() {

        if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)) {
            flyModelObject.transform.localScale = iphone5Size;
        }
        else if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)) {
            flyModelObject.transform.localScale = iphone4Size;
        }
        else if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)) {
            flyModelObject.transform.localScale = ipadSize;
        }
        else {
            Debug.Log("Error!  Unknown device! Set fly size for iphone5");

            flyModelObject.transform.localScale = iphone5Size;
        }

        Debug.Log("FLY SIZE: " + flyModelObject.transform.localScale);
    }

    /// <summary>
    /// Each branch fills all sixteen scratch vectors, and the shared tail applies them. Front, Back
    /// and the bumper z values are the same in every branch. Mostly the Top and Bottom y values,
    /// Right and Left x values and some bumper coordinates change. For example, Right x is 3.53 on
    /// iphone5, 4.01757 on iphone4 and 4.50593 on ipad.
    /// </summary>
    void MoveFlyCollidersForDevice() { //Adjust collider size and position to device screensize

        //The iphone5 resolution is the base design rsolution;
        if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)) {

            flyColliderTopV3 = new Vector3(0.4384312f, 11.56f, -0.1242237f);
            flyColliderBottomV3 = new Vector3(0.4384312f, 1.73f, -0.1242237f);
            flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
            flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
            flyColliderRightV3 = new Vector3(3.53f, 6.549999f, -0.1242237f);
            flyColliderLeftV3 = new Vector3(-2.6f, 6.550655f, -0.1242237f);
            
            flyColliderBumper01V3 = new Vector3(0.2975873f, 10.95f, -0.234726f);
            flyColliderBumper02V3 = new Vector3(1.463163f, 9.369331f, -0.234726f);
            flyColliderBumper03V3 = new Vector3(-0.58226f, 8.662746f, -0.234726f);
            flyColliderBumper04V3 = new Vector3(1.107115f, 7.941727f, -0.234726f);
            flyColliderBumper05V3 = new Vector3(-1.996343f, 6.550655f, -0.234726f);
            flyColliderBumper06V3 = new Vector3(0.4027039f, 5.446678f, -0.234726f);
            flyColliderBumper07V3 = new Vector3(-0.5822596f, 4.051334f, -0.234726f);
            flyColliderBumper08V3 = new Vector3(1.351536f, 4.051334f, -0.234726f);
            flyColliderBumper09V3 = new Vector3(0.438431f, 2.361223f, -0.234726f);
            flyColliderBumper10V3 = new Vector3(2.934424f, 6.238522f, -0.234726f); 

        }
        else if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)) {

            flyColliderTopV3 = new Vector3(0.4384312f, 11.64286f, -0.1242237f);
            flyColliderBottomV3 = new Vector3(0.4384312f, 1.633276f, -0.1242237f);
            flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
            flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
            flyColliderRightV3 = new Vector3(4.01757f, 6.549999f, -0.1242237f);
            flyColliderLeftV3 = new Vector3(-3.096023f, 6.550655f, -0.1242237f);

            flyColliderBumper01V3 = new Vector3(0.2975873f, 11.04423f, -0.234726f);
            flyColliderBumper02V3 = new Vector3(2.1763f, 9.369331f, -0.234726f);
            flyColliderBumper03V3 = new Vector3(-0.9733352f, 8.662746f, -0.234726f);
            flyColliderBumper04V3 = new Vector3(1.107115f, 7.941727f, -0.234726f);
            flyColliderBumper05V3 = new Vector3(-2.499441f, 6.550655f, -0.234726f);
            flyColliderBumper06V3 = new Vector3(0.4027039f, 5.446678f, -0.234726f);
            flyColliderBumper07V3 = new Vector3(-1.272392f, 4.051334f, -0.234726f);
            flyColliderBumper08V3 = new Vector3(2.041668f, 4.051334f, -0.234726f);
            flyColliderBumper09V3 = new Vector3(0.438431f, 2.238728f, -0.234726f);
            flyColliderBumper10V3 = new Vector3(3.426802f, 6.238522f, -0.234726f); 

        }
        else if ((localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)) {

            flyColliderTopV3 = new Vector3(0.4384312f, 11.69137f, -0.1242237f);
            flyColliderBottomV3 = new Vector3(0.4384312f, 1.560916f, -0.1242237f);
            flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
            flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
            flyColliderRightV3 = new Vector3(4.50593f, 6.549999f, -0.1242237f);
            flyColliderLeftV3 = new Vector3(-3.596307f, 6.550655f, -0.1242237f);

            flyColliderBumper01V3 = new Vector3(0.2975873f, 11.10593f, -0.234726f);
            flyColliderBumper02V3 = new Vector3(2.709833f, 9.369331f, -0.234726f);
            flyColliderBumper03V3 = new Vector3(-1.174429f, 8.662746f, -0.234726f);
            flyColliderBumper04V3 = new Vector3(1.107115f, 7.941727f, -0.234726f);
            flyColliderBumper05V3 = new Vector3(-2.951087f, 6.550655f, -0.234726f);
            flyColliderBumper06V3 = new Vector3(0.4027039f, 5.446678f, -0.234726f);
            flyColliderBumper07V3 = new Vector3(-1.486096f, 4.051334f, -0.234726f);
            flyColliderBumper08V3 = new Vector3(2.380039f, 4.051334f, -0.234726f);
            flyColliderBumper09V3 = new Vector3(0.438431f, 2.179366f, -0.234726f);
            flyColliderBumper10V3 = new Vector3(3.907375f, 6.238522f, -0.234726f); 

        }
        else {
            // The fallback branch uses its own set of positions rather than reusing the iphone5
            // branch.
            Debug.Log("Error!  Unknown device! Set collider posiitons for iphone5");

            flyColliderTopV3 = new Vector3(0.4384312f, 11.23769f, -0.1242237f);
            flyColliderBottomV3 = new Vector3(0.4384312f, 1.913776f, -0.1242237f);
            flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
            flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
            flyColliderRightV3 = new Vector3(3.144901f, 6.549999f, -0.1242237f);
            flyColliderLeftV3 = new Vector3(-2.285687f, 6.550655f, -0.1242237f);

            flyColliderBumper01V3 = new Vector3(0.2975873f, 10.6079f, -0.234726f);
            flyColliderBumper02V3 = new Vector3(1.463163f, 9.369331f, -0.234726f);
            flyColliderBumper03V3 = new Vector3(-0.58226f, 8.662746f, -0.234726f);
            flyColliderBumper04V3 = new Vector3(1.107115f, 7.941727f, -0.234726f);
            flyColliderBumper05V3 = new Vector3(-1.629535f, 6.550655f, -0.234726f);
            flyColliderBumper06V3 = new Vector3(0.4027039f, 5.446678f, -0.234726f);
            flyColliderBumper07V3 = new Vector3(-0.5822596f, 4.051334f, -0.234726f);
            flyColliderBumper08V3 = new Vector3(1.351536f, 4.051334f, -0.234726f);
            flyColliderBumper09V3 = new Vector3(0.438431f, 2.625351f, -0.234726f);
            flyColliderBumper10V3 = new Vector3(2.475914f, 6.238522f, -0.234726f); 

        }

        // Runs after whichever branch was taken. Positions are local to each collider's parent.
        flyColliderTop.transform.localPosition = flyColliderTopV3;
        flyColliderBottom.transform.localPosition = flyColliderBottomV3;
        flyColliderFront.transform.localPosition = flyColliderFrontV3;
        flyColliderBack.transform.localPosition = flyColliderBackV3;
        flyColliderRight.transform.localPosition = flyColliderRightV3;
        flyColliderLeft.transform.localPosition = flyColliderLeftV3;

        flyColliderBumper01.transform.localPosition = flyColliderBumper01V3;
        flyColliderBumper02.transform.localPosition = flyColliderBumper02V3;
        flyColliderBumper03.transform.localPosition = flyColliderBumper03V3;
        flyColliderBumper04.transform.localPosition = flyColliderBumper04V3;
        flyColliderBumper05.transform.localPosition = flyColliderBumper05V3;
        flyColliderBumper06.transform.localPosition = flyColliderBumper06V3;
        flyColliderBumper07.transform.localPosition = flyColliderBumper07V3;
        flyColliderBumper08.transform.localPosition = flyColliderBumper08V3;
        flyColliderBumper09.transform.localPosition = flyColliderBumper09V3;
        flyColliderBumper10.transform.localPosition = flyColliderBumper10V3;

    }

    void FixedUpdate() {
       
        // Movement needs x or y of the gravity vector beyond ±minGravity. The z component is not
        // checked.
        if (flyToggleOn) {

            //Only move the fly when there is some gravity, otherwise it will dewcrease from drag. 
            if ((localGravityManager.gravityV3.x > minGravity || localGravityManager.gravityV3.x < -minGravity || localGravityManager.gravityV3.y > minGravity || localGravityManager.gravityV3.y < -minGravity)) {

                rigidbody.isKinematic = false;

                // Applied every physics step with the default force mode. For example, gravityV3
                // (0.5, 0, 0) with force 10 gives (6.5, 0, 0).
                gameObject.rigidbody.AddForce(localGravityManager.gravityV3 * (localGravityManager.force * flyForceFactor));



            }
            else { //If no gravity, fly will not move, so set kinematic for efficiency

                // A kinematic body ignores forces and stays where it is until a later step sees
                // enough gravity and turns physics back on.
                rigidbody.isKinematic = true;

            }

        }


    }

    /// <summary>
    /// Volume is not set here; it uses whatever OnCollisionStay last assigned.
    /// </summary>
    public void PlayImpactSound() {

        if (flyToggleOn) {


            // The integer Range excludes its maximum, so randy is 0 or 1 and each of the two clips
            // plays half the time.
            int randy = Random.Range(0, 2);

            if (randy == 0) {
                audioSource_impact.clip = a_impact02;
            }
            else {
                audioSource_impact.clip = a_impact03;
            }

            // Pitch is drawn from 0.8 to 1.7, so repeated impacts sound varied.
            audioSource_impact.pitch = Random.Range(.8f, 1.7f);
            audioSource_impact.Play();
        }


    }


    /// <summary>
    /// Called every physics step while touching something, so the flag limits sounds to one per
    /// timer period. Relative speed above 2 gives volume up to 0.01, and above 1 up to 0.005. For
    /// example, speed 1.5 takes the quieter branch. Speed of 1 or less plays nothing and leaves the
    /// flag set.
    /// </summary>
    void OnCollisionStay(Collision collision) {

        if (readyForNewCollisionSound) {

            float randoVol;

            if (collision.relativeVelocity.magnitude > 2) {
                randoVol = Random.Range(0f, .01f);
                audioSource_impact.volume = randoVol;

                // Cleared before playing so later contact steps in the same touch do not
                // retrigger.
                readyForNewCollisionSound = false;

                PlayImpactSound();
                // Each sound schedules its own re-arm.
                StartCoroutine(WaitThenReadyForCollisionSound());
            }
            else if (collision.relativeVelocity.magnitude > 1) {
                randoVol = Random.Range(0f, .005f);
                audioSource_impact.volume = randoVol;

                readyForNewCollisionSound = false;

                PlayImpactSound();
                StartCoroutine(WaitThenReadyForCollisionSound());
            }

        }

    }

    /// <summary>
    /// WaitForSeconds uses scaled game time, so pausing time also delays the re-arm. StopFly's
    /// StopAllCoroutines can cancel it before the flag is set.
    /// </summary>
    IEnumerator WaitThenReadyForCollisionSound() {

        float waitTime = Random.Range(.5f, 1f);

        yield return new WaitForSeconds(waitTime);

        readyForNewCollisionSound = true;


    }


}
