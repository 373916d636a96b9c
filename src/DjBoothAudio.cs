/*
 * Plays the impact or applause clip set in the inspector through the shared sound-effects player,
 * one clip per call.
 */
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;

public class DjBoothAudio : MonoBehaviour
{
    public AudioClip Applause;

    public AudioClip Impact;

    public void PlayImpact()
    {
        Audio.Singleton.SFX.Play(Impact);
    }

    public void PlayApplause()
    {
        Audio.Singleton.SFX.Play(Applause);
    }
}
