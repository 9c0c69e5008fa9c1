/*
 * Shows an arrow that turns every frame to face this collider, hides it when the player touches
 * it, and tells the player's HealthScript to complete the game.
 */
using UnityEngine;

public class GameEndCollider : MonoBehaviour
{
    //GAME END INDICATOR
    public GameObject Arrow;

	void Start ()
    {
        Arrow.SetActive(true);
	}
	
	void Update ()
    {
	    if(Arrow.activeSelf)
        {
            Arrow.transform.LookAt(gameObject.transform);
        }
	}

    void OnTriggerEnter(Collider colObj)
    {
        if(colObj.tag=="Player")
        {
            Arrow.SetActive(false);
            colObj.GetComponent<HealthScript>().callGameComplete();
        }
    }
}
