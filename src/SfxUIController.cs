/*
 * Plays a UI sound through the AudioSource on its own object, with each SfxUI value indexing
 * clips. It is registered in StationInjector from Awake until OnDestroy.
 */
using UnityEngine;

public enum SfxUI
{
    WindowOpen,
    ClickClose
}

public class SfxUIController : MonoBehaviour
{
    // One clip per SfxUI value, in the same order.
    public AudioClip[] clips;

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        StationInjector.the.SetObject<SfxUIController>(this);
    }

    public void PlaySound(SfxUI sound)
    {
        audioSource.PlayOneShot(clips[(int)sound]);
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<SfxUIController>(false);
    }
}
