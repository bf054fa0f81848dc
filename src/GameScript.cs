using System;
using UnityEngine;
using UnityEngine.UI; // This is necessary for accessing Text

using CnControls;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Level controller: reads saved settings in Start, then tracks drift scores, cash, achievement
/// counters and the pause menu. Achievement arrays are indexed 0..3 (total scores twice, signs,
/// bonuses), so achievementsReq and achievementsDone need at least four entries and
/// achievementsCodes the same.
/// </summary>
public class GameScript : MonoBehaviour
{

    public SmoothFollow cameraScript;
    public int scores; // counter for our scores
    public float driftTimer; // score count interval
    public float driftLevelTime; // time of drifting needed to complete level
    int selectedCar; // XZ 4EGO
    public int cameraLevel, cameraView; // level and view of camera

   
    public GameObject[] carPrefab; // place to set car prefab

    public Transform startPosition; // position of the car instance at startup
    public GameObject car; //current car GO, 

    public bool pause; // popup instances and DoString worker
    public bool gymkhanaWin, driftWin; //Na4em tut mascab?
    public Canvas pauseCanvas;
    public Canvas rateCanvas;
    public Button restartLvl;
    public Button resumeLVL;
    public Button nextLvl;
    public string toDo;

    public Text levelText; //current level text
    public Text progressText; //0/60s or how much we have to do to win
    public Text sureText; //Apply this?

    public int loadedLevelNum; // Our current level index


    string tempString; // temp string for PlayerPrefs things
    string levelsString; // temp string for PlayerPrefs things
    string driftLevelString; // temp string for PlayerPrefs things
    string carsString; // temp string for PlayerPrefs things
    bool[] ownedCars;
    float timer; // temp float for PlayerPrefs things

    public Text tempScore; // score while in tasks mode
    public float tasksTime; // showing time for the task panel
    bool tasksPanel; // control 
    public Canvas tasksCanvas; // place to prefab the instance of panel

    public Canvas loadingCanvas;

    // Color changer variables
    private Image leftKey;
    private Image rightKey;
    private Image throttleKey;
    private Image brakeKey;
    private Image clutchKey;
    private Image handbrakeKey;

    public Color pressedButton;
    public Color freeButton;
	
	private Light lightGO; //Main light GO
	private bool shadows; //they are...
	private int tempInt; // will be used for different things
	
	public bool rate;
	
	private int soundValue; // volume controller

    public int gameMode;
    public bool gameModeScores;

    public DriftScoreScript driftScript;


    public GameObject driftScoresGO;
    public GameObject reportScore;

    public bool tutorial;

    public Text cashTXT;
    public int currentCash;
    public int tempCash;

    private AdScript adScriptGO;

    private bool freeRide;

    //Achievements
    private int signsHitted;
    private int bonusHitted;
    private int totalScoresCollected;
    private int highScores;
    public string[] achievementsCodes;
    public string leaderboardCode;
    public int[] achievementsReq;
    public bool[] achievementsDone;

    private int adCount;

    private bool gameOver;
    // Use this for initialization
    void Start()
    {

        if (!PlayerPrefs.HasKey("TotalScores"))
        {
            PlayerPrefs.SetInt("TotalScores", 0);
            totalScoresCollected = 0;
        }
        else if (PlayerPrefs.HasKey("TotalScores"))
        {
            totalScoresCollected = PlayerPrefs.GetInt("TotalScores");

            if (totalScoresCollected >= achievementsReq[0])
            {
                achievementsDone[0] = true;
            }

            if (totalScoresCollected >= achievementsReq[1])
            {
                achievementsDone[1] = true;
            }
        }

        if (!PlayerPrefs.HasKey("SignsHitted"))
        {
            PlayerPrefs.SetInt("SignsHitted", 0);
            signsHitted = 0;
        }
        else if (PlayerPrefs.HasKey("SignsHitted"))
        {
            signsHitted = PlayerPrefs.GetInt("SignsHitted");

            if (signsHitted >= achievementsReq[2])
            {
                achievementsDone[2] = true;
            }
        }

        if (!PlayerPrefs.HasKey("BonusHitted"))
        {
            PlayerPrefs.SetInt("BonusHitted", 0);
            bonusHitted = 0;
        }
        else if (PlayerPrefs.HasKey("BonusHitted"))
        {
            bonusHitted = PlayerPrefs.GetInt("BonusHitted");

            if (bonusHitted >= achievementsReq[3])
            {
                achievementsDone[3] = true;
            }
        }

        // Declare loadedLevelNum as Application.loadedLevel...
        loadedLevelNum = Application.loadedLevel;

        // ..and if it's not registered
        if (!PlayerPrefs.HasKey("SelectedCar"))
        {
            // Set the new one, and our value to 0
            PlayerPrefs.SetInt("SelectedCar", 0);
            selectedCar = 0;
        }
        // But if it is...
        else if (PlayerPrefs.HasKey("SelectedCar"))
        {
            // Load it
            selectedCar = PlayerPrefs.GetInt("SelectedCar");
        }

        // same for a game mode

        if (!PlayerPrefs.HasKey("GameMode"))
        {
            PlayerPrefs.SetInt("GameMode", 0);
            gameMode = 0;
        }
        else if (PlayerPrefs.HasKey("GameMode"))
        {
            gameMode = PlayerPrefs.GetInt("GameMode");
            if(gameMode == 1)
            {
                gameModeScores = true;
            }
            else
            {
                gameModeScores = false;
            }
        }
		
		// Find a car GO instance in the scene
		car = GameObject.FindGameObjectWithTag("CarGO");
		// If there's no one...	
        if (!car)
        {
            // Instantiate the builded car and add to car var
            car = Instantiate(carPrefab[selectedCar], startPosition.position, startPosition.rotation) as GameObject;
            
        }

        // Instantiate our current level text.
        levelText.text = Application.loadedLevelName;

        // DS one

        if(gameModeScores)
        {
            // Both branches are identical, so the drift score panel is active in every mode.
            driftScoresGO = GameObject.Find("SlideScoresGO");
            driftScript = GameObject.Find("DriftScores").GetComponent<DriftScoreScript>();
            progressText.text = "Scores: " + 0;
            driftScoresGO.SetActive(true);
        }
        else
        {
            driftScoresGO = GameObject.Find("SlideScoresGO");
            driftScript = GameObject.Find("DriftScores").GetComponent<DriftScoreScript>();
            progressText.text = "Scores: " + 0;
            driftScoresGO.SetActive(true);
        }
		
		cameraScript = FindObjectOfType<SmoothFollow>();

        

        // Get Target for the script to follow.

        cameraScript.GetTarget();
		
		// Handle camera preferences and load settings

        if (!PlayerPrefs.HasKey("CameraLevel"))
        {
            PlayerPrefs.SetInt("CameraLevel", 1);
            cameraLevel = 1;
        }
        else if (PlayerPrefs.HasKey("CameraLevel"))
        {
            cameraLevel = PlayerPrefs.GetInt("CameraLevel");
        }

        if (!PlayerPrefs.HasKey("CameraView"))
        {
            PlayerPrefs.SetInt("CameraView", 0);
            cameraView = 0;
        }
        else if (PlayerPrefs.HasKey("CameraView"))
        {
            cameraView = PlayerPrefs.GetInt("CameraView");
        }

        // Then set them to camera script

        cameraScript.SetLevel(cameraLevel);
        cameraScript.SetView(cameraView);

        // Set the game time
        Time.timeScale = 1;

		// Sound catch
		soundValue = PlayerPrefs.GetInt("Sound");
            // An integer volume only gives 0 (muted) or 1 (full) within the listener's normal
            // range; a missing Sound key reads as 0 and mutes.
            AudioListener.volume = soundValue;

        // if there's no saved cash value, set it to 0
        if (!PlayerPrefs.HasKey("CASH"))
        {
            PlayerPrefs.SetInt("CASH", 0);
            currentCash = 0;
        }
        // otherwise, load it.
        else if (PlayerPrefs.HasKey("CASH"))
        {
            currentCash = PlayerPrefs.GetInt("CASH");
            tempCash = currentCash;

            // And change the text, so it matches up!
            cashTXT.text = string.Empty + currentCash + "c";
        }

        // LOADING BUTTONS
        // Loading all buttons
		 leftKey = GameObject.Find("Left").GetComponent<Image>();
         rightKey = GameObject.Find("Right").GetComponent<Image>();
         throttleKey = GameObject.Find("Throttle").GetComponent<Image>();
        brakeKey = GameObject.Find("Brake").GetComponent<Image>();
        clutchKey = GameObject.Find("Clutch").GetComponent<Image>();
        handbrakeKey = GameObject.Find("Handbrake").GetComponent<Image>();

        //Stop the time, if need to run tutorial
        if (tutorial == true)
          {
             // Freezes time for the tutorial; PauseMenu below sets timeScale to 0 again
             // regardless.
             Time.timeScale = 0;
          }
          
        // PauseMenu code
        // Find an obj
          resumeLVL = GameObject.Find("Resume").GetComponent<Button>();

        // Calls that function
          PauseMenu();


        if (!PlayerPrefs.HasKey("AdCount"))
        {
            PlayerPrefs.SetInt("AdCount", 0);
            adCount = 0;
        }
        else if (PlayerPrefs.HasKey("AdCount"))
        {
            adCount = PlayerPrefs.GetInt("AdCount");

            adCount++;

            PlayerPrefs.SetInt("AdCount", adCount);
        }

        adScriptGO = FindObjectOfType<AdScript>();

        if (adScriptGO != null)
        {
            // AdCount is set to 0 on first run and otherwise incremented before this check, so the
            // interstitial shows on every second level load once an AdScript exists. Example:
            // loads give 0, 1, 2 -> shown and reset to 0, then 1, 2 -> shown. Without an AdScript
            // the counter keeps growing and the ad fires on the first load that has one.
            if (adCount > 1)
            {
                adCount = 0;
                PlayerPrefs.SetInt("AdCount", 0);

                // Show ad...
                adScriptGO.ShowInt();
            }
        }

        // Reads the saved value again rather than gameMode, so a missing key counts as 0 and turns
        // free ride on. In free ride tempCash is never updated from scores.
        if(PlayerPrefs.GetInt("GameMode") != 1)
        {
            freeRide = true;
        }
    }

    public void AddScores()
    {
    }


    void Update()
    {

        // COLOR CHANGER

        //to avoid feel's bad code i'll do it here instead of editing our input manager

        //if CnInputManagers Action with name left is pressed, we are changing the color
        if (CnInputManager.GetButtonDown("Left"))
        {
            leftKey.color = pressedButton;

        }
        else if (CnInputManager.GetButtonUp("Left")) //if it's realised, button will change color to non-pressed one
        {
            leftKey.color = freeButton;
        }

        if (CnInputManager.GetButtonDown("Right"))
        {
            rightKey.color = pressedButton;

        }
        else if (CnInputManager.GetButtonUp("Right"))
        {
            rightKey.color = freeButton;
        }

        if (CnInputManager.GetButtonDown("Throttle"))
        {
            throttleKey.color = pressedButton;
        }
        else if (CnInputManager.GetButtonUp("Throttle"))
        {
            throttleKey.color = freeButton;
        }

        if (CnInputManager.GetButtonDown("Brake"))
        {
            brakeKey.color = pressedButton;
        }
        else if (CnInputManager.GetButtonUp("Brake"))
        {
            brakeKey.color = freeButton;
        }

        if (CnInputManager.GetButtonDown("Clutch"))
        {
            clutchKey.color = pressedButton;
        }
        else if (CnInputManager.GetButtonUp("Clutch"))
        {
            clutchKey.color = freeButton;
        }

        if (CnInputManager.GetButtonDown("Handbrake"))
        {
            handbrakeKey.color = pressedButton;
        }
        else if (CnInputManager.GetButtonUp("Handbrake"))
        {
            handbrakeKey.color = freeButton;
        }

        // The timer is never reset here, so a second showing of the task panel would close at once
        // unless timer is cleared elsewhere.
        if (tasksPanel) // if wee need to show our panel for free time
        {
            timer += Time.deltaTime;

            if (timer > tasksTime)
            {
                tasksCanvas.enabled = false;
                tasksPanel = false;
            }
        }

        // Escape only opens the pause menu; it never closes it, and it stays ignored while already
        // paused.
        if (Input.GetKeyUp(KeyCode.Escape) && pause == false)
        {
            pause = true;
            Time.timeScale = 0;
            pauseCanvas.enabled = true;
        }
    }

    // Check if the level is completed
    public void EndDriftStage()
    {
        // gameOver blocks the Resume action, so the pause canvas opened below stays up until the
        // player picks another menu action.
        gameOver = true;

        resumeLVL.interactable = false;

        // Saves tempCash: the cash saved at level start, plus this run's scores in score mode.
        currentCash = tempCash;
        PlayerPrefs.SetInt("CASH", currentCash);

        pause = true;
        Time.timeScale = 0;
        pauseCanvas.enabled = true;

        if (gameModeScores)
        {
            reportScore.SetActive(true);
        }

        // Scores are added to the lifetime total only here, so runs left through the pause menu
        // without ending the stage do not count toward achievements 0 and 1.
        totalScoresCollected += scores;

        // The done flag stops a second report in the same session; flags are rebuilt from saved
        // counters in Start, so a reached goal is not reported again after reload.
        if(!achievementsDone[0] && totalScoresCollected >= achievementsReq[0])
        {
            achievementsDone[0] = true;
            Social.ReportProgress(achievementsCodes[0],100,(bool success) => {
            });
        }

        if(!achievementsDone[1] && totalScoresCollected >= achievementsReq[1])
        {
            achievementsDone[1] = true;
            Social.ReportProgress(achievementsCodes[1], 100, (bool success) => {
            });
        }

        // Sign and bonus counters are persisted only here; hits during a run that never reaches
        // EndDriftStage are lost on the next load.
        PlayerPrefs.SetInt("TotalScores", totalScoresCollected);
        PlayerPrefs.SetInt("SignsHitted", signsHitted);
        PlayerPrefs.SetInt("BonusHitted", bonusHitted);
    }

    public void MenuActions(string action)
    {
        // The gameOver check keeps a finished stage from being resumed even if the Resume button
        // is reached some other way.
        if (action == "Resume" && !gameOver)
        {
            pause = false;
            Time.timeScale = 1;
            pauseCanvas.enabled = false;
        }
        else if (action == "Report")
        {
            // The leaderboard is opened from inside the report callback, whether or not the report
            // succeeded.
            Social.ReportScore(scores, leaderboardCode, (bool success) =>
            {
                GameCenterPlatform.ShowLeaderboardUI(leaderboardCode,TimeScope.AllTime);
            });
        }
    }

    // this string will prepare the choise, and then User will apply it or not
    public void StringToDo(string whatToDo)
    {
        toDo = whatToDo;

        sureText.text = "Really " + toDo + "?";
    }

    // this function will do it!
    public void DoString()
    {
        // Unmatched actions do nothing, leaving the confirmation panel without effect.
        if (toDo == "Exit")
        {
            loadingCanvas.enabled = true;
            Application.LoadLevel(0);
        }

        if (toDo == "Restart")
        {
            loadingCanvas.enabled = true;
            Application.LoadLevel(Application.loadedLevel);

        }

        if (toDo == "Next")
        {
            loadingCanvas.enabled = true;
            // Assumes a next scene exists in the build order after the current one.
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    public void ResetCar()
    {
        FindObjectOfType<Car>().ReDrop();

    }

    public void PauseMenu()
    {
        // Lock pause bool
        pause = true;
        // Then change back to 0
        Time.timeScale = 0;
        // Activate canvas with a func
        pauseCanvas.enabled = true;
    }
    // Drift score counter
    public void AddDriftScores(int driftScoresToAdd)
    {
        scores += driftScoresToAdd;
        progressText.text = "Scores: " + scores;

        if (!freeRide)
        {
            // tempCash is derived from the cash saved at level start plus all scores this run, not
            // accumulated per call. Example: 200 saved cash, drifts of 30 then 50 give 230 then
            // 280.
            tempCash = currentCash + scores;
        }

        // In free ride tempCash stays the cash saved at level start.
        cashTXT.text = string.Empty + tempCash + "c";

    }

        /// <summary>
        /// Hands a task's scores to the drift script, which adds them to the level's scores.
        /// </summary>
        public void DriftTaskDoneAction(int taskScores)
    {
        driftScript.TaskDone(taskScores);
    }

    public void tutorialPause()
    {
        Time.timeScale = 0;
    }
    public void tutorialResume()
    {
        Time.timeScale = 1;
    }

    public void HitObstacle()
    {
        signsHitted++;

        if (!achievementsDone[2] && signsHitted >= achievementsReq[2])
        {
            achievementsDone[2] = true;
            Social.ReportProgress(achievementsCodes[2], 100, (bool success) => {
            });
        }
    }

    public void Bonus(int bonCost)
    {
        DriftTaskDoneAction(bonCost);
        bonusHitted++;

        if (!achievementsDone[3] && bonusHitted >= achievementsReq[3])
        {
            achievementsDone[3] = true;
            Social.ReportProgress(achievementsCodes[3], 100, (bool success) => {
            });
        }

    }
}
