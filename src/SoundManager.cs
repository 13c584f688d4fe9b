/*
 * Plays sounds through the AudioSource on its own object; Awake publishes the instance as me.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager me;

    void Awake()
    {
        me = this;
    }

    public void DamagedBox()
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/DamagedBox"));
    }
}
