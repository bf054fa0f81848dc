using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OnePF;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class MainMenuScript : MonoBehaviour {

		#region Billing
		/// <summary>
		/// Product ids for the four store items, mapped one-to-one to Google Play SKUs in Start.
		/// The three coin packs are consumed after they are credited; SKU_ALL is never consumed, so
		/// it keeps showing up in every inventory query.
		/// </summary>
		private const string SKU_TINY = "tyni_coins";
		private const string SKU_MEDIUM = "medium_coins";
		private const string SKU_LARGE = "large_coins";
		private const string SKU_ALL = "unlock_all";
		/// <summary>
		/// Given to OpenIAB as the Google Play store key, which the VERIFY_EVERYTHING mode set in
		/// Start uses to check purchases.
		/// </summary>
		private const string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		#endregion

		public Canvas loading;
		private bool loadLVL = false;
		public Button[] carButtons;
		public Text[] carUnlockText;
		public string menuString;
		public string prevString;
		public string prePrevString;
		public Canvas[] menuCanvases;
		public bool adFree;
		public int tempInt;
		private int gamesCount = 0;
		public int gamesToRate;
		private int selectedCar;
		private int selectedColor;

		private int gameMode=0;
		/// <summary>
		/// One flag per car. The same index is used in carButtons, carUnlockText, carCost and
		/// selectedCarImage, and the flags are saved as the "OwnedCars" string.
		/// </summary>
		private bool[] ownedCars;
		private string tempString;
		private string levelString;
		private string driftLevelString;
		private string carsString;
		private string colorsString;
		/// <summary>
		/// Names the action DoThis carries out: "Exit", "BuyCar", "BuyLevel" or "BuyColor". Any
		/// other value only closes the confirm canvas.
		/// </summary>
		public string toDo;
		public Text sureString;
		public Button[] stageButtons;
		public Button[] levelButtons;
		public Text[] levelUnlockText;
		public Button[] driftLevelButtons;
		public Button[] carsButtons;
		public Button[] colorButtons;
		public Text[] colorUnlockText;
		public Image[] selectedCarImage;
		public Image[] selectedColorImage;
		private bool[] openedStages;
		/// <summary>
		/// Indexed by level number minus one, because SelectLevel receives 1-based numbers.
		/// </summary>
		private bool[] openedLevels;
		private bool[] openedDriftStages;
		private bool[] openedDriftLevels;
		private bool[] openedColors;
		private bool allUnlocked;
		private bool carsUnlocked;
		private bool levelsUnlocked;
		private bool colorsUnlocked;
		private bool rated;
		public Canvas rateCanvas;
		public int menuDepth;
		private int graphQuality;
		public Slider GraphicsSlider;
		public int menuLev = 0;
		MusicScript musScript;
		private Slider volumeGO;
		private Slider soundGO;
		private Slider cameraLevelGO;
		private Slider cameraViewGO;
		private float volume;
		private int soundValue;
		private int cameraLevel;
		private int cameraView;
		private string tempPrice;
		private string allPrice;
		private string tinyPrice;
		private string mediumPrice;
		private string largePrice;
		public Text priceOfAll;
		public Text priceOfTiny;
		public Text priceOfMedium;
		public Text priceOfLarge;
		public int allAmount;
		public int tinyAmount;
		public int mediumAmount;
		public int largeAmount;
		/// <summary>
		/// Holds the chosen car index from SelectCar until the player confirms in DoThis.
		/// levelToBuy and colorToBuy work the same way.
		/// </summary>
		private int carToBuy;
		private int currentCash;
		public int[] carCost;
		private int levelToBuy;
		public int[] levelCost;
		private int colorToBuy;
		public int[] colorCost;
		
		public Text cashTXT;
		public Canvas sureCanvas;
		public Canvas garageCanvas;
		public Canvas shopCanvas;
		public Canvas colorCanvas;
		public Canvas levelsCanvas;
		/// <summary>
		/// Records which menu was hidden when a purchase lacked coins and the shop canvas was shown
		/// instead.
		/// </summary>
		Canvas prevCanvas;

		// Use this for initialization
		void Start () {

		// Uses the default Play Games client configuration. InitializeInstance must come before
		// Activate.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		
		// Initialize and activate the platform
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Play Games the Social.Active platform, so the Social calls below and in
		// LeaderBoard go to Play Games.
		PlayGamesPlatform.Activate();
		// Реализуем вход в систему при запуске приложения
		Social.localUser.Authenticate(success => {
		});

		//заливка рекорда
		Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0f, success => {
		});

		// menuDepth starts at zero on each load of this menu.
		menuDepth = 0;
		#region Billing		
		//OnePF code for multipale purchases and check of unconsumed purchases
		var options = new Options ();
		// Timeouts are in milliseconds: 20 s for the inventory check and 10 s for store discovery.
		options.checkInventoryTimeoutMs = 20000;
		options.discoveryTimeoutMs = 10000;
		// Purchases are verified against the store key in storeKeys.
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys = new Dictionary<string, string> {{ OpenIAB_Android.STORE_GOOGLE, googleKey }};
		// Prefers the store that installed the app, then falls back to the best matching store
		// from the lists above.
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

		// Map skus for different stores
		OpenIAB.mapSku(SKU_ALL, OpenIAB_Android.STORE_GOOGLE, SKU_ALL);
		OpenIAB.mapSku(SKU_TINY, OpenIAB_Android.STORE_GOOGLE, SKU_TINY);
		OpenIAB.mapSku(SKU_MEDIUM, OpenIAB_Android.STORE_GOOGLE, SKU_MEDIUM);
		OpenIAB.mapSku(SKU_LARGE, OpenIAB_Android.STORE_GOOGLE, SKU_LARGE);
		
		// Start setup
		OpenIAB.init(options);
		// Handlers are attached after init. Control then runs billingSupportedEvent →
		// OnBillingSupported → queryInventory → OnQueryInventorySucceededEvent.
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;	
		#endregion
		//Unlocking parts of the game
		//ALL
		if(!PlayerPrefs.HasKey ("ALL")) {
			PlayerPrefs.SetInt ("ALL", 0);
		} else if(PlayerPrefs.HasKey ("ALL")) {
			// Only the value 3 counts as everything unlocked; for example 1 leaves the flags
			// alone. The Unlock calls here overwrite "OwnedCars", "OpenedLevels" and
			// "OpenedColors" with all-ones strings, which the parsing blocks further down then
			// read back.
			tempInt = PlayerPrefs.GetInt ("ALL");
			if(tempInt == 3) {
				allUnlocked = true;
				UnlockCars ();
				UnlockColors ();
				UnlockLevels ();
			}
		}
		//CARS		
		if(!PlayerPrefs.HasKey ("CARS")) {
			PlayerPrefs.SetInt ("CARS", 0);
		} else if(PlayerPrefs.HasKey ("CARS")) {
			tempInt = PlayerPrefs.GetInt ("CARS");
			// Any nonzero "CARS" value counts as unlocked, unlike "ALL", which must be exactly 3.
			if (tempInt!=0) {
				carsUnlocked = true;
				UnlockCars ();
			}
		}
		
		//LEVELS
		if(!PlayerPrefs.HasKey ("LEVELS")) {
			PlayerPrefs.SetInt ("LEVELS", 0);
		} else if(PlayerPrefs.HasKey ("LEVELS")) {
			tempInt = PlayerPrefs.GetInt ("LEVELS");
			if (tempInt!=0) {
				levelsUnlocked = true;
				UnlockLevels ();
			}
		}
		
		//COLORS
		if(!PlayerPrefs.HasKey ("COLORS")) {
			PlayerPrefs.SetInt ("COLORS", 0);
		} else if(PlayerPrefs.HasKey ("COLORS")) {
			tempInt = PlayerPrefs.GetInt ("COLORS");
			if (tempInt!=0) {
				colorsUnlocked = true;
				UnlockColors ();
			} 
		}
		#region Cash balance
		// On first run the label shows "0" without the coin suffix. Later it shows the stored
		// amount, for example 250 → "250c".
		if(!PlayerPrefs.HasKey ("CASH")) {
			PlayerPrefs.SetInt ("CASH", 0);
			currentCash = 0;
			cashTXT.text ="0";
		} else if(PlayerPrefs.HasKey ("CASH")) {
			currentCash = PlayerPrefs.GetInt ("CASH");
			cashTXT.text = "" + currentCash + "c";
		}
		#endregion

		//Setting the graphics parameter to Medium
		if(!PlayerPrefs.HasKey ("Shadows")) {
			// "Shadows" stores a QualitySettings level index, 1 by default. The slider is only set
			// from it when the key already existed.
			PlayerPrefs.SetInt ("Shadows", 1);
			graphQuality = 1;
			QualitySettings.SetQualityLevel(graphQuality);
		} else if(PlayerPrefs.HasKey ("Shadows")) {
			graphQuality = PlayerPrefs.GetInt ("Shadows");
			QualitySettings.SetQualityLevel(graphQuality);
			GraphicsSlider = GameObject.Find("GraphicsSlider").GetComponent<Slider>();
			GraphicsSlider.value = graphQuality;
		}
		
		//Defining which car the player has chosen from garage				
		if(!PlayerPrefs.HasKey ("SelectedCar")) {
			PlayerPrefs.SetInt ("SelectedCar", 0);
			selectedCar = 0;
			selectedCarImage[0].enabled = true;
		} else if(PlayerPrefs.HasKey ("SelectedCar")) {
			selectedCar = PlayerPrefs.GetInt ("SelectedCar");
			for(int i = 0; i < carButtons.Length; i++) {
				selectedCarImage[i].enabled = false;
			}
			selectedCarImage[selectedCar].enabled = true;
		}

		//Defining which color the player has chosen from color menu
		if(!PlayerPrefs.HasKey ("SelectedColor")) {
			PlayerPrefs.SetInt ("SelectedColor", 0);
			selectedColor = 0;
		} else if(PlayerPrefs.HasKey ("SelectedColor")) {
			selectedColor = PlayerPrefs.GetInt ("SelectedColor");
			for (int i = 0; i < colorButtons.Length; i++) {
				selectedColorImage[i].enabled = false;
			}
			selectedColorImage[selectedColor].enabled = true;
		}

		//Defining current game mode: Race or Infinity
		if(!PlayerPrefs.HasKey ("GameMode")) {
			PlayerPrefs.SetInt ("GameMode", 0);
			gameMode = 0;
		} else if(PlayerPrefs.HasKey ("GameMode")) {
			gameMode = PlayerPrefs.GetInt ("GameMode");
		}
		
		//CARS
		//Setting array of bool for ownedCars
		if(!PlayerPrefs.HasKey ("OwnedCars")) {
			// The default string has 16 characters, with only the first car owned. The unrolled
			// assignments and label toggles match that string.
			PlayerPrefs.SetString ("OwnedCars", "1000000000000000");
			ownedCars = new bool[16];
			ownedCars[0] = true;
			ownedCars[1] = false;
			ownedCars[2] = false;
			ownedCars[3] = false;
			ownedCars[4] = false;
			ownedCars[5] = false;
			ownedCars[6] = false;
			ownedCars[7] = false;
			ownedCars[8] = false;
			ownedCars[9] = false;
			ownedCars[10] = false;
			ownedCars[11] = false;
			ownedCars[12] = false;
			ownedCars[13] = false;
			ownedCars[14] = false;
			ownedCars[15] = false;
			carUnlockText[0].enabled = false;
			carUnlockText[1].enabled = true;
			carUnlockText[2].enabled = true;
			carUnlockText[3].enabled = true;
			carUnlockText[4].enabled = true;
			carUnlockText[5].enabled = true;
			carUnlockText[6].enabled = true;
			carUnlockText[7].enabled = true;
			carUnlockText[8].enabled = true;
			carUnlockText[9].enabled = true;
			carUnlockText[10].enabled = true;
			carUnlockText[11].enabled = true;
			carUnlockText[12].enabled = true;
			carUnlockText[13].enabled = true;
			carUnlockText[14].enabled = true;
			carUnlockText[15].enabled = true;
		} else if(PlayerPrefs.HasKey ("OwnedCars")) {
			carsString = string.Empty;
			carsString = PlayerPrefs.GetString ("OwnedCars");
			// The first pass sizes ownedCars to the saved string. If the string is shorter than
			// 16, a second pass rebuilds the array at 16, fills it the same way and saves the
			// padded string. Example: "101" gives cars 0 and 2 owned and is saved back as
			// "1010000000000000".
			ownedCars = new bool[carsString.Length];
			print (carsString);
			for(int i = 0; i < carsString.Length; i++) {
				// Any character other than '0' marks the car as owned.
				if(carsString[i] != '0') {
					ownedCars[i] = true;
					// Unity's implicit bool on a UI object is false when it is null or destroyed,
					// so missing labels are skipped.
					if(carUnlockText[i]) {
						carUnlockText[i].enabled = false;
					}
				} else {
					if(carUnlockText[i]) {
						carUnlockText[i].enabled = true;
					}
				}
			}
			if(carsString.Length<16) {
				ownedCars = new bool[16];
				for(int i = 0; i < carsString.Length; i++) {
					if(carsString[i] != '0') {
						ownedCars[i] = true;
						if(carUnlockText[i]) {
							carUnlockText[i].enabled = false;
						}
					} else {
						if(carUnlockText[i]) {
							carUnlockText[i].enabled = true;
						}
					}
				}
				carsString = string.Empty;
				for(int i = 0; i < ownedCars.Length; i++) {
					if(ownedCars[i]) {
						// Adding an int to a string appends its digits, so this writes the
						// character '1' (and '0' in the else branch).
						carsString += 1;
					} else {
						carsString += 0;
					}
				}
				PlayerPrefs.SetString("OwnedCars", carsString);
			}
		}

		//LEVELS
		//Defining which levels player has opened
		//
		//In case player has no levels opened except for first one
		//which is opened by default
		if(!PlayerPrefs.HasKey ("OpenedLevels")) {
			PlayerPrefs.SetString ("OpenedLevels", "10000");
			openedLevels = new bool[5];
			openedLevels[0] = true;
		} else if(PlayerPrefs.HasKey ("OpenedLevels")) {
			levelString = string.Empty;
			levelString = PlayerPrefs.GetString ("OpenedLevels");
			
			// Pads a short saved string with '0' up to 5 levels and saves after each pad. Example:
			// "11" becomes "11000", so levels 3–5 stay locked.
			if(levelString.Length<5) {
				while(levelString.Length<5) {
					levelString += 0;
					PlayerPrefs.SetString("OpenedLevels", levelString);
				}
			}
			openedLevels = new bool[levelString.Length];
			for(int i = 0; i < levelString.Length; i++) {
				if(levelString[i] == '0') {
					openedLevels[i] = false;
				} else {
					openedLevels[i] = true;
				}
			}
		}
		//Unlocking levels
		for(int i = 0; i < levelButtons.Length; i++) {
			if(!openedLevels[i]) {
				levelUnlockText[i].enabled = true;
			} else {
				levelUnlockText[i].enabled = false;
			}
		}
		
		
		//COLORS
		//Setting which color is opened
		if(!PlayerPrefs.HasKey ("OpenedColors")) {
			// The default opens the first 3 of 12 colors.
			PlayerPrefs.SetString ("OpenedColors", "111000000000");
			openedColors = new bool[12];
			openedColors[0] = true;
			openedColors[1] = true;
			openedColors[2] = true;
		} else if(PlayerPrefs.HasKey ("OpenedColors")) {
			colorsString = string.Empty;
			colorsString = PlayerPrefs.GetString ("OpenedColors");
			openedColors = new bool[colorsString.Length];
			// Any character other than '0' counts as opened. The array length follows the saved
			// string as it is.
			for(int i = 0; i < colorsString.Length; i++) {
				if(colorsString[i] == '0') {
					openedColors[i] = false;
				} else {
					openedColors[i] = true;
				}
			}
		}
		for(int i = 0; i < colorButtons.Length; i++) {
			if(!openedColors[i]) {
				colorUnlockText[i].enabled = true;
			} else {
				colorUnlockText[i].enabled = false;
			}
		}
		
		//VOLUME
		musScript = FindObjectOfType<MusicScript>();
		//Setting the music level
		if(!PlayerPrefs.HasKey ("Volume")) {
			// Default music volume is 0.9. It is saved and put on the slider before
			// musScript.SetVolume is called.
			volume = 0.9f;
			PlayerPrefs.SetFloat ("Volume", volume);
			volumeGO = GameObject.Find("ChangeVolume").GetComponent<Slider>();
			volumeGO.value = volume;
			musScript.SetVolume();
		} else if(PlayerPrefs.HasKey ("Volume")) {
			volume = PlayerPrefs.GetFloat("Volume");
			volumeGO = GameObject.Find("ChangeVolume").GetComponent<Slider>();
			volumeGO.value = volume;
			musScript.SetVolume();
		}
		
		//Defining SFX volume
		if(!PlayerPrefs.HasKey ("Sound")) {
			// AudioListener.volume is the global volume from 0 to 1. Storing it as an int leaves
			// only 0 (muted) or 1 (full).
			soundValue = 1;
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Sound", soundValue);
			soundGO = GameObject.Find("SoundSlider").GetComponent<Slider>();
			soundGO.value = soundValue;
		} else if(PlayerPrefs.HasKey ("Sound")) {
			soundValue = PlayerPrefs.GetInt("Sound");
			soundGO = GameObject.Find("SoundSlider").GetComponent<Slider>();
			soundGO.value = soundValue;
			AudioListener.volume = soundValue;
		}
		
		//Defining which camera zoom is chosen
		if(!PlayerPrefs.HasKey ("CameraLevel")) {
			// Camera zoom and view default to 1. The sliders are cached here, and
			// SwitchCameraLevel and SwitchCameraView read them later.
			PlayerPrefs.SetInt("CameraLevel", 1);
			cameraLevel = 1;
			cameraLevelGO = GameObject.Find("ChangeCamera").GetComponent<Slider>();
			cameraLevelGO.value = cameraLevel;
		} else if(PlayerPrefs.HasKey ("CameraLevel")) {
			cameraLevel = PlayerPrefs.GetInt("CameraLevel");
			cameraLevelGO = GameObject.Find("ChangeCamera").GetComponent<Slider>();
			cameraLevelGO.value = cameraLevel;
		}
		
		//Defining which camera view is chosen
		if(!PlayerPrefs.HasKey ("CameraView")) {
			PlayerPrefs.SetInt("CameraView", 1);
			cameraView = 1;
			cameraViewGO = GameObject.Find("ChangeView").GetComponent<Slider>();
			cameraViewGO.value = cameraView;
		} else if(PlayerPrefs.HasKey ("CameraView")) {
			cameraView = PlayerPrefs.GetInt("CameraView");
			cameraViewGO = GameObject.Find("ChangeView").GetComponent<Slider>();
			cameraViewGO.value = cameraView;
		}

		//Showing prices of certain elements
		for (int i = 0; i < colorButtons.Length; i++) {
			colorUnlockText[i].text = "" + colorCost[i] + " C";
		}
		for (int i = 0; i < levelButtons.Length; i++) {
			levelUnlockText[i].text = "" + levelCost[i] + " C";
		}
		for (int i = 0; i < carButtons.Length; i++) {
			carUnlockText[i].text = "" + carCost[i] + " C";
		}
	}	
	
	/// <summary>
	/// Asks the store for all four SKUs. The prices and owned purchases arrive in
	/// OnQueryInventorySucceededEvent.
	/// </summary>
	void OnBillingSupported() {
		Debug.Log("Billing is supported");
		OpenIAB.queryInventory(new string[] { SKU_ALL, SKU_TINY, SKU_MEDIUM, SKU_LARGE });
	}

	//Unlocking LEVELS part
	void UnlockLevels () {
		// Saves "11111" and LEVELS=1, rebuilds openedLevels from the saved string, then hides
		// every level's price label.
		levelsUnlocked = true;
		PlayerPrefs.SetString ("OpenedLevels", "11111");
		PlayerPrefs.SetInt ("LEVELS", 1);
		openedLevels = new bool[5];
		openedLevels[0] = true;
		levelString = string.Empty;
		levelString = PlayerPrefs.GetString ("OpenedLevels");
		openedLevels = new bool[levelString.Length];
		for(int i = 0; i < levelString.Length; i++) {
			if(levelString[i] == '0') {
				openedLevels[i] = false;
			} else {
				openedLevels[i] = true;
			}
		}
		
		for(int i = 0; i < levelButtons.Length; i++) {
			if(!openedLevels[i]) {
				levelUnlockText[i].enabled = true;
			} else {
				levelUnlockText[i].enabled = false;
			}
		}
	}
	
	//Unlocking CARS part
	void UnlockCars () {
		// Saves sixteen '1' characters and CARS=1, then sets all 16 flags and hides all 16 price
		// labels. carUnlockText must therefore have at least 16 entries.
		carsUnlocked = true;
		PlayerPrefs.SetString ("OwnedCars", "1111111111111111");
		PlayerPrefs.SetInt ("CARS", 1);
		ownedCars = new bool[16];
		ownedCars[0] = true;
		ownedCars[1] = true;
		ownedCars[2] = true;
		ownedCars[3] = true;
		ownedCars[4] = true;
		ownedCars[5] = true;
		ownedCars[6] = true;
		ownedCars[7] = true;
		ownedCars[8] = true;
		ownedCars[9] = true;
		ownedCars[10] = true;
		ownedCars[11] = true;
		ownedCars[12] = true;
		ownedCars[13] = true;
		ownedCars[14] = true;
		ownedCars[15] = true;
		carUnlockText[0].enabled = false;
		carUnlockText[1].enabled = false;
		carUnlockText[2].enabled = false;
		carUnlockText[3].enabled = false;
		carUnlockText[4].enabled = false;
		carUnlockText[5].enabled = false;
		carUnlockText[6].enabled = false;
		carUnlockText[7].enabled = false;
		carUnlockText[8].enabled = false;
		carUnlockText[9].enabled = false;
		carUnlockText[10].enabled = false;
		carUnlockText[11].enabled = false;
		carUnlockText[12].enabled = false;
		carUnlockText[13].enabled = false;
		carUnlockText[14].enabled = false;
		carUnlockText[15].enabled = false;
	}
	
	//Unlocking COLORS part
	public void UnlockColors () {
		// Saves twelve '1' characters and COLORS=1, rebuilds openedColors from that saved string,
		// then hides the price label of every color button.
		colorsUnlocked = true;
		PlayerPrefs.SetString ("OpenedColors", "111111111111");
		PlayerPrefs.SetInt ("COLORS", 1);
		if(PlayerPrefs.HasKey ("OpenedColors")) {
			colorsString = string.Empty;
			colorsString = PlayerPrefs.GetString ("OpenedColors");
			openedColors = new bool[colorsString.Length];
			for(int i = 0; i < colorsString.Length; i++) {
				if(colorsString[i] == '0') {
					openedColors[i] = false;
				} else {
					openedColors[i] = true;
				}
			}
		}
		for(int i = 0; i < colorButtons.Length; i++) {
			if(!openedColors[i]) {
				colorUnlockText[i].enabled = true;
			} else {
				colorUnlockText[i].enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
			
	}

	//TEST UNLOCK
	//Function fro on screen unlocking GUI
	public void TestUnlock(int testInt) {
		// 1 applies the same unlock-everything state as an SKU_ALL purchase, but without the coin
		// bonus. 2, 3 and 4 unlock only cars, levels or colors. Any other value does nothing.
		if(testInt == 1) {
			allUnlocked = true;
			PlayerPrefs.SetInt("ALL", 3);
			PlayerPrefs.SetInt ("CARS", 1);
			PlayerPrefs.SetInt ("LEVELS", 1);
			PlayerPrefs.SetInt ("COLORS", 1);
			carsUnlocked = true;
			colorsUnlocked = true;
			levelsUnlocked = true;
			UnlockCars ();
			UnlockColors ();
			UnlockLevels ();
		} else if(testInt == 2) {
			UnlockCars();
		} else if(testInt == 3) {
			UnlockLevels();
		} else if(testInt == 4) {
			UnlockColors();
		}
	}

	#region Billing
	void purchaseSucceededEvent(Purchase purchase)
	{
		// The full unlock is saved into all four flag keys. Because SKU_ALL is not consumed, later
		// inventory queries report it again and re-apply the unlock, but only this handler adds
		// allAmount coins.
		if (purchase.Sku == SKU_ALL) {
			allUnlocked = true;
			PlayerPrefs.SetInt("ALL", 3);
			PlayerPrefs.SetInt ("CARS", 1);
			PlayerPrefs.SetInt ("LEVELS", 1);
			PlayerPrefs.SetInt ("COLORS", 1);
			carsUnlocked = true;
			colorsUnlocked = true;
			levelsUnlocked = true;
			UnlockCars ();
			UnlockColors ();
			UnlockLevels ();
			currentCash += allAmount;
			PlayerPrefs.SetInt ("CASH", currentCash);
			cashTXT.text = "" + currentCash + "c";
		} else if (purchase.Sku == SKU_TINY) {
			// Consuming the coin pack lets it be bought again and stops the inventory query from
			// reporting and crediting it a second time.
			OpenIAB.consumeProduct(purchase);
			currentCash += tinyAmount;
			PlayerPrefs.SetInt ("CASH", currentCash);
			cashTXT.text = "" + currentCash + "c";
		} else if (purchase.Sku == SKU_MEDIUM) {
			OpenIAB.consumeProduct(purchase);
			currentCash += mediumAmount;
			PlayerPrefs.SetInt ("CASH", currentCash);
			cashTXT.text = "" + currentCash + "c";
		} else if (purchase.Sku == SKU_LARGE) {
			OpenIAB.consumeProduct(purchase);
			currentCash += largeAmount;
			PlayerPrefs.SetInt ("CASH", currentCash);
			cashTXT.text = "" + currentCash + "c";

		}
	}

	void OnQueryInventorySucceededEvent(Inventory tempInv)
	{
		// The store returns the price strings already formatted, and they go straight into the
		// shop labels.
		allPrice = tempInv.GetSkuDetails (SKU_ALL).Price;
		priceOfAll.text = allPrice;
		tinyPrice = tempInv.GetSkuDetails (SKU_TINY).Price;
		priceOfTiny.text = tinyPrice;
		mediumPrice = tempInv.GetSkuDetails (SKU_MEDIUM).Price;
		priceOfMedium.text = mediumPrice;
		largePrice = tempInv.GetSkuDetails (SKU_LARGE).Price;
		priceOfLarge.text = largePrice;

		// Purchases still owned are handled here, for example a coin pack whose purchase finished
		// but was never consumed: it is credited and then consumed. SKU_ALL re-applies the unlock
		// on every query, also sets "NOAD" to 3, and adds no coins.
		List<Purchase> purchases = tempInv.GetAllPurchases();
		for (int i = 0; i < purchases.Count; i++) {
			
			if (purchases[i].Sku == SKU_ALL) {
				allUnlocked = true;
					PlayerPrefs.SetInt("ALL", 3);
					PlayerPrefs.SetInt ("CARS", 1);
					PlayerPrefs.SetInt ("LEVELS", 1);
					PlayerPrefs.SetInt ("COLORS", 1);
					PlayerPrefs.SetInt("NOAD", 3);
					carsUnlocked = true;
					colorsUnlocked = true;
					levelsUnlocked = true;
					UnlockCars ();
					UnlockColors ();
					UnlockLevels ();
			} else if (purchases[i].Sku == SKU_TINY) {
				OpenIAB.consumeProduct(purchases[i]);
				currentCash += tinyAmount;
				PlayerPrefs.SetInt ("CASH", currentCash);
				cashTXT.text = "" + currentCash + "c";
			} else if (purchases[i].Sku == SKU_MEDIUM) {
				OpenIAB.consumeProduct(purchases[i]);
				currentCash += mediumAmount;
				PlayerPrefs.SetInt ("CASH", currentCash);
				cashTXT.text = "" + currentCash + "c";
			} else if (purchases[i].Sku == SKU_LARGE) {
				OpenIAB.consumeProduct(purchases[i]);
				currentCash += largeAmount;
				PlayerPrefs.SetInt ("CASH", currentCash);
				cashTXT.text = "" + currentCash + "c";
				
			}
		}
	}
	#endregion
	
	//Chose menu part
	public void LoadMenu (string str) {
		// Only stores the requested menu name; nothing in this class reads menuString back.
		menuString = str;
	}
	
	/// <summary>
	/// Sets the action for DoThis and shows it on the confirm text. The Select methods overwrite
	/// that text with the price right after calling this.
	/// </summary>
	public void ToDo (string str) {
		toDo = str;
		sureString.text = toDo;
	}
	
	//Load level			
	public void LdLevel (int levToLoad) {
		// Shows the loading canvas before Application.LoadLevel switches to the scene with this
		// build index.
		loading.enabled = true;
		Application.LoadLevel(levToLoad);
	}
	
	//Select car
	public void SelectCar (int carNumber) {
		// Owned car: select it and save. Not owned but affordable: store the index and open the
		// confirm. Otherwise: open the shop. Example: cost 500 with 300 coins goes to the shop.
		if(ownedCars[carNumber]) {
			selectedCar = carNumber;			
			for(int i = 0; i < carButtons.Length; i++) {
				selectedCarImage[i].enabled = false;
			}
			selectedCarImage[selectedCar].enabled = true;
			PlayerPrefs.SetInt ("SelectedCar", selectedCar);
		} else {
			if(carCost[carNumber]<=currentCash) {
				carToBuy = carNumber;
				ToDo ("BuyCar");
				sureString.text = "" + carCost[carNumber];
				sureCanvas.enabled = true;
			} else {
				prevCanvas = garageCanvas;
				garageCanvas.enabled = false;
				shopCanvas.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Options 1–4 map to SKU_ALL, TINY, MEDIUM and LARGE, sent with an empty payload. Any other
	/// number does nothing. The outcome arrives through purchaseSucceededEvent.
	/// </summary>
	public void BuyOption (int optionNumber) {
		if (optionNumber == 1) {
				OpenIAB.purchaseProduct (SKU_ALL, "");
		} else if (optionNumber == 2) {
				OpenIAB.purchaseProduct (SKU_TINY, "");
		} else if (optionNumber == 3) {
				OpenIAB.purchaseProduct (SKU_MEDIUM, "");
		} else if (optionNumber == 4) {
				OpenIAB.purchaseProduct (SKU_LARGE, "");
		}
	}

	//Select color
	public void SelectColor (int colorNumber) {
		// Same three-way choice as SelectCar: select an opened color, confirm an affordable one,
		// or open the shop.
		if(openedColors[colorNumber]) {
			selectedColor = colorNumber;			
			for(int i = 0; i < colorButtons.Length; i++) {
				selectedColorImage[i].enabled = false;
			}
			selectedColorImage[selectedColor].enabled = true;
			PlayerPrefs.SetInt ("SelectedColor", selectedColor);
		} else {
			if(colorCost[colorNumber]<=currentCash) {
				colorToBuy = colorNumber;
				ToDo ("BuyColor");
				sureString.text = "" + colorCost[colorNumber];
				sureCanvas.enabled = true;
			} else {
				prevCanvas = garageCanvas;
				colorCanvas.enabled = false;
				shopCanvas.enabled = true;
			}
		}
	}
	
	//Select Level
	public void SelectLevel (int levelNumber) {
		// levelNumber is 1-based and is also the scene build index. Level 3 checks openedLevels[2]
		// and loads scene 3.
		if(openedLevels[levelNumber-1]) {
			LdLevel (levelNumber);
		} else {
			if(levelCost[levelNumber-1]<=currentCash) {
				levelToBuy = levelNumber-1;
				ToDo ("BuyLevel");
				sureString.text = "" + levelCost[levelNumber-1];
				sureCanvas.enabled = true;
			} else {
				prevCanvas = levelsCanvas;
				levelsCanvas.enabled = false;
				shopCanvas.enabled = true;
			}
		}
	}
	
	#region Select Game Mode
	public void SelectGameMode (int modeToSelect) {
		// The mode is saved right away, so it holds across scene loads.
		gameMode = modeToSelect;
		PlayerPrefs.SetInt ("GameMode", gameMode);
	}
	#endregion
	
	//Exit the game button
	public void ExitApp() {
		Application.Quit();
	}
	
	public void ShareApp() {
		// Works only on Android through JNI. It builds an ACTION_SEND intent of type text/plain
		// with a subject and a share message, then starts it from Unity's current activity.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Check out Toony Drift, beautiful game with cool phisics: https://play.google.com/store/apps/details?id=com.Cyrevan.ToonyDrift");
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
	
	/// <summary>
	/// 1 marks the game rated and opens the store page. 2 saves GamesToRate as 4. 3 marks it rated
	/// without opening anything.
	/// </summary>
	public void Rate (int status) {
		if(status == 1) {
			rated = true;
			PlayerPrefs.SetInt("Rated", 1);
			Application.OpenURL("market://details?id=com.Cyrevan.ToonyDrift");
		} else if(status == 2) {
			PlayerPrefs.SetInt("GamesToRate", 4);
			gamesToRate = 4;
		} else if(status == 3) {
			rated = true;
			PlayerPrefs.SetInt("Rated", 1);
		}
	}
	
	//Change music level
	public void SwitchMusic () {
		// Forwards slider changes to the MusicScript found in Start.
		musScript.SetVolume();
	}
	
	//Change sounds levels
	public void SetSound () {
		// The slider value is cut to an int before it is saved and applied. For example 0.7
		// becomes 0 and mutes all audio; only a full 1 leaves sound on.
		soundGO = GameObject.Find("SoundSlider").GetComponent<Slider>();
		soundValue = (int)soundGO.value;
		PlayerPrefs.SetInt("Sound", soundValue);
		AudioListener.volume = soundValue;
	}
	
	//Change camera parameters
	public void SwitchCameraLevel() {
		// Uses the slider cached in Start, so this needs Start to have run first. The value is cut
		// to an int before saving.
		cameraLevel = (int)cameraLevelGO.value;
		PlayerPrefs.SetInt("CameraLevel", cameraLevel);
	}
	
	public void SwitchCameraView() {
		cameraView = (int)cameraViewGO.value;
		PlayerPrefs.SetInt("CameraView", cameraView);
	}

	//Changing shadows parameter
	public void SwitchShadows() {
		// Passing true also applies the costly parts of the quality change at once. The level
		// index is saved under "Shadows".
		GraphicsSlider = GameObject.Find("GraphicsSlider").GetComponent<Slider>();
		graphQuality = (int)GraphicsSlider.value;
		QualitySettings.SetQualityLevel(graphQuality, true);
		PlayerPrefs.SetInt("Shadows", graphQuality);
	}
	
	//The function that does things in "Sure" window
	public void DoThis() {
		//if player sure he want to exit
		if(toDo == "Exit") {
			Application.Quit();
		//If play sure he want to buy a car
		} else if(toDo == "BuyCar") {
			// Coins are not checked again here; SelectCar already checked them before showing the
			// confirm. Example: 1200 coins and a 500 car leave 700. Ownership is saved again as a
			// '1'/'0' string, such as "1100000000000000", and the new car is selected and saved.
			ownedCars[carToBuy] = true;
			currentCash = currentCash - carCost[carToBuy];
			cashTXT.text = "" + currentCash + "C";
			PlayerPrefs.SetInt("CASH", currentCash);
			selectedCar = carToBuy;
			tempString = string.Empty;
			for(int i = 0; i < ownedCars.Length; i++) {
				if(ownedCars[i]) {
					tempString += 1;
				} else {
					tempString += 0;
				}
			}
			PlayerPrefs.SetString("OwnedCars", tempString);
			carUnlockText[carToBuy].enabled = false;
			selectedCar = carToBuy;			
			for(int i = 0; i < carButtons.Length; i++) {
				selectedCarImage[i].enabled = false;
			}
			selectedCarImage[selectedCar].enabled = true;
			PlayerPrefs.SetInt ("SelectedCar", selectedCar);
		//if player sure he wants to buy a level
		} else if(toDo == "BuyLevel") {
			// Takes the level price, marks the level opened, saves "OpenedLevels" again and hides
			// the level's price label.
			openedLevels[levelToBuy] = true;
			currentCash = currentCash - levelCost[levelToBuy];
			cashTXT.text = "" + currentCash + "C";
			PlayerPrefs.SetInt("CASH", currentCash);
			tempString = string.Empty;
			for(int i = 0; i < openedLevels.Length; i++) {
				if(openedLevels[i]) {
					tempString += 1;
				} else {
					tempString += 0;
				}
			}
			PlayerPrefs.SetString("OpenedLevels", tempString);
			levelUnlockText[levelToBuy].enabled = false;
			levelUnlockText[levelToBuy].enabled = false;
		//if player sure he wants to buy a color
		} else if(toDo == "BuyColor") {
			// Takes the color price, marks the color opened, saves "OpenedColors" again and hides
			// its price label.
			openedColors[colorToBuy] = true;
			currentCash = currentCash - colorCost[colorToBuy];
			cashTXT.text = "" + currentCash + "C";
			PlayerPrefs.SetInt("CASH", currentCash);
			selectedColor = colorToBuy;
			tempString = string.Empty;
			for(int i = 0; i < openedColors.Length; i++) {
				if(openedColors[i]) {
					tempString += 1;
				} else {
					tempString += 0;
				}
			}
			PlayerPrefs.SetString("OpenedColors", tempString);
			colorUnlockText[colorToBuy].enabled = false;
		}
		sureCanvas.enabled = false;
	}
	
	#region Leaderboards
	//Checking leaderboards
	public void LeaderBoard() {
		// Opens the leaderboard screen of the active Social platform, which is Play Games after
		// Activate in Start.
		Social.ShowLeaderboardUI ();
	}
	#endregion
}
