/*
 * Handles the main menu buttons: it resets the time scale and initializes the ad library on start,
 * loads level selection, opens the rate and more links, quits the app, and toggles the click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public string RateLink;
    public string MoreLink;
    public Button ClickButton;
    public Sprite[] ON_OFF_Click;
    public bool ClickOn;
    public AudioSource ClickSource;
    void Start()
    {
        Time.timeScale = 1;
        ConsoliAds.Instance.initialize(true);
    }
    void Update()
    {

    }

    public void Play()
    {
        Application.LoadLevel("LevelSelection");
    }

    public void Rate()
    {
        Application.OpenURL(RateLink);
    }

    public void More()
    {
        Application.OpenURL(MoreLink);
    }
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each press flips ClickOn. Sprite 0 and full volume mean on, and sprite 1 and zero volume
    /// mean off, so ON_OFF_Click needs two entries.
    /// </summary>
    public void ClickTrig()
    {
        ClickOn = !ClickOn;
        if (ClickOn)
        {
            ClickButton.GetComponent<Image>().sprite = ON_OFF_Click[0];
            ClickSource.volume = 1;
        }
        if (!ClickOn)
        {
            ClickButton.GetComponent<Image>().sprite = ON_OFF_Click[1];
            ClickSource.volume = 0;
        }
    }
}
