/*
 * Runs one gameplay scene. Awake reads the level index from the level library's arguments, and
 * Start registers the static instance, enables that level, loads the saved score and schedules
 * ads. Each frame a countdown runs unless controls are disabled, and below one second it fails or
 * succeeds the level depending on SUccessTime. Other scripts can end the level earlier through
 * LevelUp, LevelFail and the Crows and CowCollides counters. Completed keeps the timer from
 * deciding the level a second time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Invector.CharacterController;

public class LevelManager : MonoBehaviour
{
    [Header("Rate Link ")]
    public string RateLink;
    /// <summary>
    /// Set by the first LevelManager to run Start; the other scripts reach the manager through
    /// this, so they depend on that Start having run.
    /// </summary>
    public static LevelManager ins;
    private bool completed;
    public int LevelIndex;

    [Header("Canvases ")]
    public GameObject canvasSuccess;
    public GameObject canvasFail;
    public GameObject canvasPause;

    [Space(5)]
    [Header("Controls Update ")]
    public Canvas ControlCar;
    public Canvas ControlInvector;

    [Header("New Addition")]
    public GameObject[] Levels;

    public float myTimer;
    public Text TimerText;

    public bool timeStop;

    public bool Completed;

    /// <summary>
    /// 0 selects the on-foot control canvas and 1 the vehicle canvas in Set_Controll; any other
    /// value toggles neither.
    /// </summary>
    public int PIndex;
    public Text SuccessScore;
    public Text FailScore;

    public int TotalScore;

    /// <summary>
    /// Raised by MoveHome each time an animal reaches its pen; every arrival after the fifth calls
    /// LevelUp.
    /// </summary>
    public int CowCollides;

    public bool SUccessTime;

    /// <summary>
    /// Counted down by each bird that reaches its exit, so it must start at the level's bird count
    /// for the zero check to fire on the last one.
    /// </summary>
    public int Crows;

    void Awake()
    {
        // int.Parse throws if the arguments string is not an integer, and the result must be a
        // valid index into Levels for Start.
        LevelIndex = int.Parse(MadLevelManager.MadLevel.arguments);
    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        if (ins == null)
        {
            ins = this;
        }
        Levels[LevelIndex].SetActive(true);
        TotalScore = PlayerPrefs.GetInt("TotalScore");

        ConsoliAds.Instance.ShowBanner(5);
        StartCoroutine(FbAdCall());
        StartCoroutine(AppLovinAdCall());
    }

    IEnumerator FbAdCall()
    {
        yield return new WaitForSeconds(70);
        ConsoliAds.Instance.ShowInterstitial(0);
    }

    IEnumerator AppLovinAdCall()
    {
        yield return new WaitForSeconds(130);
        ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void Set_Controll(bool Yes_No)
    {
        if (PIndex == 0)
        {
            ControlInvector.enabled = Yes_No;
        }
        if (PIndex == 1)
        {
            ControlCar.enabled = Yes_No;
        }

        // Disabling controls also freezes the countdown, as when pausing or after the success
        // delay.
        timeStop = !Yes_No;
    }

    void Update()
    {
        if (!timeStop)
        {
            ConvertTime();
        }
    }

    public void SuccessFuncTime(bool yes)
    {

        SUccessTime = yes;
    }
    public void SetIndex(int IndexC)
    {
        PIndex = IndexC;
    }

    public void SetTime(float timeC)
    {
        myTimer = timeC;
    }
    void ConvertTime()
    {
        // Example: if myTimer is 125.5 after the decrement, minutes is 2 and seconds is floor(5.5)
        // = 5, shown as "2:05".
        if (myTimer > 1f)
        {
            myTimer -= Time.deltaTime;
            int minutes = Mathf.FloorToInt(myTimer / 60);
            int seconds = Mathf.FloorToInt(myTimer - minutes * 60);
            TimerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }

        // Below one second the timer stops decreasing, so these checks run every unfrozen frame
        // until Completed is set; a timer set to 1 or less decides on the first such frame.
        if (myTimer < 1f && !Completed && !SUccessTime)
        {
            LevelFail(true);
            Completed = true;
        }
        if (myTimer < 1f && !Completed && SUccessTime)
        {
            LevelUp(true);
            Completed = true;
        }
    }

    public void OK()
    {

        ConsoliAds.Instance.ShowInterstitial(1);
        Set_Controll(true);
    }

    IEnumerator Wait_Success()
    {
        // Reward is 350 plus 250 per level index, so level 2 adds 850.
        // The score is saved before the 3 s delay, so it is kept even if the scene is left early.
        // Setting Completed halts the timer outcome.
        PlayerPrefs.SetInt("TotalScore", TotalScore + 350 + LevelIndex * 250);
        TotalScore = PlayerPrefs.GetInt("TotalScore");
        SuccessScore.text = TotalScore + " $";
        Completed = true;
        yield return new WaitForSeconds(3);
        // Completed is already true, so the timer can still count down during the 3 s but cannot
        // start a second outcome.
        Set_Controll(false);
        canvasSuccess.SetActive(true);
        MarkLevelCompleted();
    }

    public void LevelUp(bool Success)
    {
        // The Completed field is set inside Wait_Success.
        if (Success)
        {
            StartCoroutine("Wait_Success");
            Success = false;
        }
    }

    /// <summary>
    /// Failure leaves the saved score unchanged and only displays it; unlike success it does not
    /// disable the controls.
    /// </summary>
    IEnumerator Wait_Fail()
    {
        TotalScore = PlayerPrefs.GetInt("TotalScore");
        FailScore.text = TotalScore + " $";
        Completed = true;
        yield return new WaitForSeconds(3);
        canvasFail.SetActive(true);
    }

    public void LevelFail(bool Fail)
    {
        if (Fail)
        {
            StartCoroutine("Wait_Fail");
            Fail = false;
        }
    }

    public void Pause()
    {
        Set_Controll(false);
        canvasPause.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        Set_Controll(true);
        canvasPause.SetActive(false);
    }

    public void Next()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        Application.LoadLevel("LevelSelection");
    }
    public void Home()
    {
        // MusicManager keeps this object across scene loads, so it has to be destroyed explicitly
        // before returning to the menu.
        Destroy(GameObject.Find("MusicManager"));
        Application.LoadLevel("MainMenu");
    }
    public void Restart()
    {
        ConsoliAds.Instance.ShowInterstitial(3);
        Application.LoadLevel(Application.loadedLevel);
    }
    public void Rate()
    {
        Application.OpenURL(RateLink);
    }


    void MarkLevelCompleted()
    {
        // Saves completion to the level library's profile before the delayed move to the next
        // level.
        MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
        completed = true;
        StartCoroutine(WaitForAnimation());
    }

    /// <summary>
    /// After 2.2 s, continues into an extension if one can continue, otherwise loads the next level
    /// in the group; if neither applies, the success canvas stays up.
    /// </summary>
    IEnumerator WaitForAnimation()
    {
        yield return new WaitForSeconds(2.2f);
        if (completed)
        {
            if (MadLevelManager.MadLevel.hasExtension && MadLevelManager.MadLevel.CanContinue())
            {
                MadLevelManager.MadLevel.Continue();
            }
            else if (MadLevelManager.MadLevel.HasNextInGroup(MadLevelManager.MadLevel.Type.Level))
            {
                MadLevelManager.MadLevel.LoadNextInGroup(MadLevelManager.MadLevel.Type.Level);
            }
        }
    }

}
