/*
 * Hides the parent loading screen when its animation ends, turns on a sound object, plays two
 * clips, and counts completions so a start after exactly one completion hides the screen.
 */
using UnityEngine;

public class LoadingTimer : MonoBehaviour {

	public GameObject SoundObj;
	public AudioClip otherClip;
	AudioSource audio;
	public static int iterator = 0;
	void Start () {

		if (iterator == 1)
			gameObject.transform.parent.gameObject.SetActive (false);
	
	}

	public void Play1Sound() {
		audio = GetComponent<AudioSource> ();
		audio.Play ();

		}

    public void Play2Sound()
    {
		// Play1Sound must run first, since it is what assigns audio.
		audio.volume = 0.5f;
		audio.clip = otherClip;
		audio.Play();

	}

	public void EndAnimation()
	{
		gameObject.transform.parent.gameObject.SetActive (false);
		SoundObj.SetActive (true);
		iterator++;
		print ("MenuCall1");
	}
}
