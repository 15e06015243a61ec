/*
 * Moves a bird between patrol waypoints until the player comes within 4 units, then sends it to an
 * exit point for the rest of its life. Reaching that exit lowers the level manager's remaining
 * bird count. The bird that brings the count to zero shows the scarecrow instruction, scarecrow
 * and arrow, sets DistRandom's DeActiveC flag and hides the crop animation. Each bird that reaches
 * the exit destroys itself a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EageleController : MonoBehaviour
{
    /// <summary>
    /// Only indices 0 and 1 are ever used, because the trigger handler wraps Indextarget back to 0
    /// after 1, so this array needs at least two entries.
    /// </summary>
    public Transform[] Target;
    public float speed;
    public int Indextarget;

    public Transform PlayerC;
    public float Dist;

    public Transform EndTarget;
    /// <summary>
    /// Nothing in this class clears it, so once the player has come close the bird only heads for
    /// EndTarget.
    /// </summary>
    public bool FarPlayer;
    float step;

    public GameObject CurrentLevel;
    public GameObject CropAnim;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Move towards the target
        step = speed * Time.deltaTime;

        if (!FarPlayer)
        {
            transform.position = Vector3.MoveTowards(transform.position, Target[Indextarget].position, step);
            transform.LookAt(Target[Indextarget]);
        }

        Dist = Vector3.Distance(transform.position, PlayerC.position);
        if (Dist < 4)
        {
            FarPlayer = true;
        }
        if (FarPlayer)
        {
            transform.position = Vector3.MoveTowards(transform.position, EndTarget.position, step);
            transform.LookAt(EndTarget);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // Touching an "Enemy"-tagged collider advances the patrol: 0 goes to 1, and 1 goes to
            // 2, which wraps to 0.
            Indextarget++;

            if (Indextarget > 1)
            {

                Indextarget = 0;
            }
        }

        // The exit is recognised by matching the object's name, not by comparing references.
        if (other.gameObject.name == EndTarget.gameObject.name)
        {
            LevelManager.ins.Crows--;
            if (LevelManager.ins.Crows == 0)
            {

                CurrentLevel.GetComponent<LevelSetting>().ImageInst.SetActive(true);
                CurrentLevel.GetComponent<LevelSetting>().InsText.text = "Pick ScaryMan and place in Middle of Field";
                CurrentLevel.GetComponent<LevelSetting>().ScaryCrow.SetActive(true);
                CurrentLevel.GetComponent<LevelSetting>().ArrowC.SetActive(true);
                DistRandom.ins.DeActiveC = true;
                CropAnim.SetActive(false);
            }

            StartCoroutine("Wait_Destroy");
        }
    }
    IEnumerator Wait_Destroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }
}
