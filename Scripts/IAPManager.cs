using UnityEngine;
using U3DXT;
using U3DXT.Core;
using U3DXT.iOS.IAP;

public class IAPManager : MonoBehaviour {


	/// <summary>
	/// Found by name in Start, so a GameObject named "LoaderScript01" must exist in the scene
	/// before this runs.
	/// </summary>
	private LoaderScript01 localLoaderScript;
	private Saver localSaver;
	public SpiderSpecies blackWidowSpecies;
	public SpiderSpecies tarantulaSpecies;
	public SpiderSpecies brownrecluseSpecies;
	public SpiderSpecies wolfSpiderSpecies;

	/// <summary>
	/// These strings must match the product IDs registered for the app exactly; the purchase and
	/// restore handlers compare against them to pick the species.
	/// </summary>
	public string blackwidowID = "com.telvefen.spiderpranklite.blackwidow";
	public string tarantulaID = "com.telvefen.spiderpranklite.tarantula";
	public string brownrecluseID = "com.telvefen.spiderpranklite.brownrecluse";
	public string wolfspiderID = "com.telvefen.spiderpranklite.wolfspider";

	void Start () {
		localLoaderScript = GameObject.Find("LoaderScript01").GetComponent<LoaderScript01>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();

		// start the IAP system, if it is the lite version
		if (localLoaderScript.thisIsLiteVersion) {
			Initialize();
		}
	}

	void Initialize() {
		// Only on a real device; in the editor no events are subscribed and no products
		// registered, so buying or restoring there reaches IAPXT uninitialized.
		if ( CoreXT.IsDevice ) {
			// subscribe to the events, such as when they were successful or not at making a purchase, etc.
			SubscribeEvents();

			// give it a set of names of all of our purchase items, to track them, in this case they are just spiders
			IAPXT.Init( new string [] {

				// grab the ID from the local ID strings we set up above
				blackwidowID,
				tarantulaID,
				brownrecluseID,
				wolfspiderID,

			});
		}
	}

	// spider index corresponds to the species indexes in the scene manager... black widow = 1, tarantula = 2, brown recluse = 3, wolf spider = 4
	public void BuySpider(int spiderIndex) {

		// if this is a black widow
		if (spiderIndex == 1) {
			Debug.Log("START PURCHASE BLACK WIDOW");
			// Quantity 1; each call starts one store transaction, and the unlock only happens
			// later in TransactionCompleted.
			IAPXT.Buy( blackwidowID, 1 );

		// if this is a tarantula
		} else if (spiderIndex == 2) {
			Debug.Log("START PURCHASE TARANTULA");
			IAPXT.Buy( tarantulaID, 1 );

		// if this is a brown recluse
		} else if (spiderIndex == 3) {
			Debug.Log("START PURCHASE BROWN RECLUSE");
			IAPXT.Buy( brownrecluseID, 1 );

		// if this is wolf spider
		} else if (spiderIndex == 4) {
			Debug.Log("START PURCHASE WOLF SPIDER");
			IAPXT.Buy( wolfspiderID, 1 );

		} else {
			Debug.Log("ERROR!  NO SUCH SPIDER TO BUY!");
		}
	}

	// called when the button Restore Purchases is clicked
	public void RestorePurchases() {
		Debug.Log("RESTORING PURCHASES");
		IAPXT.RestoreCompletedTransactions();
	}

	void SubscribeEvents() {
		// Use the built-in support for receiving events.

		IAPXT.InitializationCompleted += (object sender, U3DXT.iOS.IAP.InitializationEventArgs e) => {
			Debug.Log( "IAP Initialized" );
		};
	
		// Empty handler: a failed init is silently ignored, and later Buy calls still go to IAPXT.
		IAPXT.InitializationFailed += (object sender, U3DXT.iOS.IAP.InitializationEventArgs e) => {
		};
		
		// Matches productID against the four IDs; an unknown ID falls through and unlocks nothing.
		IAPXT.TransactionCompleted += (object sender, U3DXT.iOS.IAP.TransactionEventArgs e) => {
			// mark the purchased species as no longer locked
			if (e.productID == blackwidowID) {
				Debug.Log("SUCCESSFULLY PURCHASED BLACK WIDOW");
				blackWidowSpecies.UnlockSpecies();

			} else if (e.productID == tarantulaID) {
				Debug.Log("SUCCESSFULLY PURCHASED TARANTULA");
				tarantulaSpecies.UnlockSpecies();

			} else if (e.productID == brownrecluseID) {
				Debug.Log("SUCCESSFULLY PURCHASED BROWN RECLUSE");
				brownrecluseSpecies.UnlockSpecies();

			} else if (e.productID == wolfspiderID) {
				Debug.Log("SUCCESSFULLY PURCHASED WOLF SPIDER");
				wolfSpiderSpecies.UnlockSpecies();
			}
		};
		
		IAPXT.TransactionFailed += (object sender, U3DXT.iOS.IAP.TransactionEventArgs e) => {
			Debug.Log("IAP: Tranasaction Failed");
		};
	
		IAPXT.DownloadUpdated += (object sender, DownloadEventArgs e) => {
			Debug.Log("IAP: Download Updated");
		};

		// this fires after a successful restore completes,
		// then it checks to see if it has bought items and sets the locks correctly
		IAPXT.RestorationCompleted += (object sender, System.EventArgs e) => {
			Debug.Log("IAP: Restoration Completed");
		
			if (IAPXT.HasBought( blackwidowID )) {
				blackWidowSpecies.UnlockSpecies();
			} else {
				blackWidowSpecies.LockSpecies();
			}
			if (IAPXT.HasBought( tarantulaID )) {
				tarantulaSpecies.UnlockSpecies();
			} else {
				tarantulaSpecies.LockSpecies();
			}
			if (IAPXT.HasBought( brownrecluseID )) {
				brownrecluseSpecies.UnlockSpecies();
			} else {
				brownrecluseSpecies.LockSpecies();
			}
			if (IAPXT.HasBought( wolfspiderID )) {
				wolfSpiderSpecies.UnlockSpecies();
			} else {
				wolfSpiderSpecies.LockSpecies();
			}
			
		};
	
		IAPXT.RestorationFailed += (object sender, U3DXT.Core.U3DXTErrorEventArgs e) => {
			Debug.Log("IAP: Restoration Failed");
		};
	}


}
