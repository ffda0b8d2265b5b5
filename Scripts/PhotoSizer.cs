using UnityEngine;
using System.Collections;

/// <summary>
/// Shrinks a picked photo below a maximum side length, then hands the final size to SetBackground
/// to shape its planes.
/// </summary>
public class PhotoSizer : MonoBehaviour {
	
	private SetBackground localSetBackground;
	public GameObject photoPlane;
	private DeviceManager localDeviceManager;
	private Saver localSaver;
	private float widthPhotoPlane;
	private float heightPhotoPlane;
	public string photoSizerStatus;
	
	public void Start() {
		Initialize();
	}
	private void Initialize() {
		localSetBackground = GameObject.Find("PANEL_BGPICK").GetComponent<SetBackground>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
	}
	//have to use corrotine because need a waitforsec on iOS for file to be ready?
	public void SizeThePhoto(long widthOfPhoto, long heightOfPhoto, string imagePath) {
		StartCoroutine(SizeThePhoto02(widthOfPhoto, heightOfPhoto, imagePath));
	}
	private IEnumerator SizeThePhoto02(long widthOfPhoto, long heightOfPhoto, string imagePath) {
		// The 2 s wait happens on every pass, including each recheck after a resize.
		yield return new WaitForSeconds(2f);
		UnityEngine.Debug.Log("Running SizeThePhoto");
		photoSizerStatus = "Running SizeThePhoto";
		//determine whether its a horizontal or vertical pic
		bool isHorizontalPic;
		// A square photo counts as vertical.
		if(widthOfPhoto > heightOfPhoto) {
			UnityEngine.Debug.Log("HORIZONTAL PIC cuz width " + widthOfPhoto + " > height " + heightOfPhoto);
			photoSizerStatus = "HORIZONTAL PIC";
			isHorizontalPic = true;
		} else {
			UnityEngine.Debug.Log("VERTICAL PIC");
			photoSizerStatus = "VERTICAL PIC cuz width " + widthOfPhoto + " < height " + heightOfPhoto;
			isHorizontalPic = false;
		}
		//resize photo in free player
		float maxPhotoSize = 1000.0f;
		// Either side over 1000 starts a resize pass; this method runs again afterwards until both
		// fit.
		if(heightOfPhoto > maxPhotoSize || widthOfPhoto > maxPhotoSize) {
			//call function to reduce size below max width
			UnityEngine.Debug.Log("Pic is too large-- size it");
			photoSizerStatus = "Pic is too large size it";
			StartCoroutine(SizeThePhotoLoop(widthOfPhoto, heightOfPhoto, imagePath, maxPhotoSize));
			//I use startcorutine here so it will actually wait for the re-sizing to take place
		} else {
			//photo is at the correct size!  Set the plane sizes correctly
			UnityEngine.Debug.Log("Pic size is now fine-- resize the plane to correct proportions");
			photoSizerStatus = "***Pic size is now FINE: " + widthOfPhoto + " by " + heightOfPhoto + ". Resize the plane to correct proportions***";
			localSetBackground.SizeThePlanes(widthOfPhoto, heightOfPhoto, isHorizontalPic);
			UnityEngine.Debug.Log("Photosizer Done");
			photoSizerStatus = "Done";
		}
	}
	
	public void RunDestroyPhotoBackground() {
		UnityEngine.Debug.Log("Abort: RunDestroyPhotoBacground");
		photoSizerStatus = "Abort: RunDestroyPhotoBacground";
		localSetBackground.photoBackgroundScript.DestroyPhotoBG();
	}
	
	/// <summary>
	/// Scales by 0.8 * max / longest side. Example: 4000 x 3000 gives 0.2, so 800 x 600. When both
	/// sides are over, the height check reads the height the width's factor left, so the longer
	/// side's factor wins.
	/// </summary>
	public IEnumerator SizeThePhotoLoop(long widthOfPhoto, long heightOfPhoto, string imagePath, float maxSize) {
		UnityEngine.Debug.Log("Running SizeThePhotoLoop");
		photoSizerStatus = "Running SizeThePhotoLoop";
		//resize photo with plugin
		float sizeMultiplier = 1.0f;
		//size the pic
		float widthPhotoFloat = (float)widthOfPhoto;
		float heightPhotoFloat = (float)heightOfPhoto;	
		float newWidthPhoto = widthPhotoFloat;
		float newHeightPhoto = heightPhotoFloat;
		if(widthPhotoFloat > maxSize) {
			UnityEngine.Debug.Log("resizing photo since width is too big");
			photoSizerStatus = "resizing photo since width is too big";
			sizeMultiplier = (0.8f * maxSize) / widthPhotoFloat;   //0.8f for safety
			newWidthPhoto = widthPhotoFloat * sizeMultiplier;
			newHeightPhoto = heightPhotoFloat * sizeMultiplier;
		}
		if(newHeightPhoto > maxSize) {
			UnityEngine.Debug.Log("resizing photo since height is too big");
			photoSizerStatus = "resizing photo since height is too big";
			sizeMultiplier = (0.8f * maxSize) / heightPhotoFloat;   //0.8f for safety
			newWidthPhoto = widthPhotoFloat * sizeMultiplier;
			newHeightPhoto = heightPhotoFloat * sizeMultiplier;
		}
		UnityEngine.Debug.Log("About to attempt to resize photo to " + newWidthPhoto + " by " + newHeightPhoto);
		photoSizerStatus = "About to attempt to resize photo to " + newWidthPhoto.ToString() + " by " + newHeightPhoto.ToString();
		// The file is resized in place, so later passes and loaders read the smaller image.
		EtceteraBinding.resizeImageAtPath(imagePath, newWidthPhoto, newHeightPhoto);
		//evaluate success
		UnityEngine.Debug.Log("waiting 1 secs");
		photoSizerStatus = "waiting 1 secs";
		yield return new WaitForSeconds(1f);
		// Casting truncates, so sizes round down and never push back over the limit.
		widthOfPhoto = (long)newWidthPhoto;
		heightOfPhoto = (long)newHeightPhoto;
		//then call function again to check THAT its within max size
		SizeThePhoto(widthOfPhoto, heightOfPhoto, imagePath);
	}
	

		
	/// <summary>
	/// Reads width and height as big-endian 32-bit values from bytes 16 to 23, where a PNG file's
	/// IHDR chunk stores them; files shorter than 24 bytes leave zeros. Then sizes the photo by them.
	/// </summary>
	public void PrintSizePhoto(string imagePath) {
		byte[] pngHeader = new byte[24];
		using(System.IO.FileStream fileStream = new System.IO.FileStream(imagePath, System.IO.FileMode.Open)) {
			fileStream.Read(pngHeader, 0, 24);
		}
		long width = 0;
		width |= pngHeader[16];
		width <<= 8;
		width |= pngHeader[17];
		width <<= 8;
		width |= pngHeader[18];
		width <<= 8;
		width |= pngHeader[19];
		long height = 0;
		height |= pngHeader[20];
		height <<= 8;
		height |= pngHeader[21];
		height <<= 8;
		height |= pngHeader[22];
		height <<= 8;
		height |= pngHeader[23];
		UnityEngine.Debug.Log("NEW SIZE PNG\nWidth: " + width + "\nHeight: " + height);
		photoSizerStatus = "NEW SIZE PNG\nWidth: " + width.ToString() + "\nHeight: " + height.ToString();
		SizeThePhoto(width, height, imagePath);
	}

}
