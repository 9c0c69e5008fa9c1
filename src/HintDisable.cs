/*
 * Hides its object three seconds after each activation, with the timer restarting on every enable.
 */
using UnityEngine;
using System.Collections;

public class HintDisable : MonoBehaviour
{
	void OnEnable ()
    {
        StartCoroutine(Disable());
	}

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
