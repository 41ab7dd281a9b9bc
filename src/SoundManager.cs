using UnityEngine;

/// <summary>
/// Holds the game's sound: the AudioSource on its object.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public void soundon()
    {
        GetComponent<AudioSource>().enabled = true;
    }
}
