/*
 * Base for triggered actions: PerformAction plays a sound, then runs the subclass's DoIt.
 * PlaySound finds or adds an AudioSource once and caches it, and plays it only while the sound
 * setting is on.
 */
using UnityEngine;

public abstract class IAction : MonoBehaviour
{
	private AudioSource audioSource;      
    public abstract void DoIt();
    public void PerformAction()
    {
	    PlaySound();
        DoIt();
    }

    public void PlaySound () {
	    // The lookup happens on the first call only; a source added here gets the door clip and is
	    // kept from playing on awake.
	    if (audioSource == null) {
		    AudioSource audio = GetComponent<AudioSource> ();
		    if (audio == null) {
			    audioSource = gameObject.AddComponent<AudioSource>();
			    audioSource.clip = Resources.Load ("Sounds/door") as AudioClip;
			    audioSource.playOnAwake = false;
		    } else {
			    audioSource = audio;
		    }
	    }

        if (StaticGameObject.Instance.settings.sound)
        {
			audioSource.Play ();
        }
    }
}
