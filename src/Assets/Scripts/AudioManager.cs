/*
 * Assigns the background music and ambience clips to two audio sources and starts both at startup.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource atmosSource;

    public AudioClip bg;
    public AudioClip atmos;

    void Start()
    {
        musicSource.clip = bg;
        musicSource.Play();
        atmosSource.clip = atmos;
        atmosSource.Play();
    }
}
