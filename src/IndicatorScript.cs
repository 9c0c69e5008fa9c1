/*
 * Toggles the object's renderer every half second, with the Blink coroutine restarting itself
 * after each toggle.
 */
using UnityEngine;
using System.Collections;

public class IndicatorScript : MonoBehaviour
{
    //BLINKS THE INDICATOR
    void Start ()
    {
        StartCoroutine("Blink");
	}


    IEnumerator Blink()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.renderer.enabled = !gameObject.renderer.enabled;
        StartCoroutine("Blink");
    }
	
	void Update () 
    {
	
	}
}
