/*
 * While NavAgentMove is off, swaps the animator between random idle bools. Once it is on, clears
 * all four and disables itself for good.
 */
using UnityEngine;

public class RandomIdleAnim : MonoBehaviour {

	int lastIndex = 1;
	/// <summary>
	/// Starts halfway through the 10 second cycle, so the first idle change comes after about 5
	/// seconds.
	/// </summary>
	float currentTime = 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if(!this.gameObject.GetComponent<NavAgentMove>().enabled)
		{
			if(currentTime<=10)
			{
				currentTime += Time.fixedDeltaTime;
				
			}
			else
			{
				currentTime = 0;
				this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+lastIndex,false);
				// Picks one of RandomIdle1 to RandomIdle4, since the upper bound 5 is excluded.
				lastIndex = Random.Range(1,5);
				this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+lastIndex,true);
			}
		}
		else 
		{
			this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+1,false);
			this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+2,false);
			this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+3,false);
			this.gameObject.GetComponent<Animator>().SetBool("RandomIdle"+4,false);
			this.enabled = false;
		}
	}
}
