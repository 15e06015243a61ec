/*
 * Each frame, shows or hides ScCart by the distance from this object to a target given through
 * SetTarget, and trigger contacts with "CropAnim" objects also toggle it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistRandom : MonoBehaviour
{
    public static DistRandom ins;
    public Transform ObjToDist;
    public float Dist;
    public GameObject ScCart;
    public bool DeActiveC;

    // Start is called before the first frame update
    void Start()
    {
        if (ins == null)
        {
            ins = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ObjToDist != null)
        {
            Dist = Vector3.Distance(transform.position, ObjToDist.position);
            // Between 12 and 15 units neither check fires, so ScCart keeps its last state.
            if (Dist < 12f && !LevelManager.ins.Completed)
            {
                ScCart.SetActive(true);
            }
            if (Dist > 15f)
            {
                ScCart.SetActive(false);
            }
            // Completion overrides the near check just above.
            if (LevelManager.ins.Completed)
            {
                ScCart.SetActive(false);
            }
        }

        // Runs even without a target and after the distance checks, so it wins that frame.
        if (DeActiveC)
        {
            ScCart.SetActive(false);
        }
    }

    public void SetTarget(Transform Obj)
    {
        ObjToDist = Obj;
    }
    private void OnTriggerEnter(Collider other)
    {
        // The next Update can override this.
        if (other.gameObject.tag == "CropAnim")
        {
            ScCart.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "CropAnim")
        {
            ScCart.SetActive(false);
        }
    }
}
