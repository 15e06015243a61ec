/*
 * Keeps its game object alive across scene loads so the music continues between scenes.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{


    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {

    }
}
