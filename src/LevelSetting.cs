/*
 * Sets up one level. It registers the first instance as the static reference and fires OnStartGame
 * once timeBeforeStart seconds have passed. It holds the crop bar and the instruction, scarecrow
 * and arrow objects that the bird and animal scripts change, and SetPosition copies another
 * transform's position and rotation onto the player.
 */
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class LevelSetting : MonoBehaviour
{
    public static LevelSetting ins;
    public float timeBeforeStart;
    public UnityEvent OnStartGame;

    [Space(5)]
    public Transform PlayerC;
    [Space(5)]
    public Image CropBar;
    public GameObject ImageInst;
    public Text InsText;

    public GameObject ScaryCrow;
    public GameObject ArrowC;

    void Start()
    {
        if (ins == null)
        {
            ins = this;
        }
        StartCoroutine("Wait_Start");
    }

    IEnumerator Wait_Start()
    {
        yield return new WaitForSeconds(timeBeforeStart);
        OnStartGame.Invoke();
    }

    public void SetPosition(Transform Player)
    {
        PlayerC.position = Player.position;
        PlayerC.rotation = Player.rotation;
    }
    void Update()
    {

    }
}
