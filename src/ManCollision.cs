/*
 * When a Player-tagged object hits this character while canCollide is set, it either plays a
 * car-boarding sequence or removes the character, depending on the GameManager's CurrentLevelNum.
 */
using UnityEngine;

public class ManCollision : MonoBehaviour
{
	private GameManager GM;
	public bool canCollide;
	
	private void Start()
	{
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	
	private void Update()
	{
	
	}
	void OnCollisionEnter(Collision ColObj)
	{
		print(ColObj.gameObject.tag);
		if (canCollide && (ColObj.gameObject.tag == "Player"))
		{
			if(GM.CurrentLevelNum == 1 || GM.CurrentLevelNum == 2 || GM.CurrentLevelNum == 3){
				gameObject.GetComponent<Animator>().SetFloat("Speed", 0f);
				gameObject.GetComponent<Animator>().SetBool("EnterCar", true);
				rigidbody.useGravity = false;
				// Turning off gravity and the capsule collider stops later collisions from
				// re-running this sequence and keeps the body from falling once it has no
				// collider.
				GetComponent<CapsuleCollider>().enabled = false;
				ColObj.transform.parent.FindChild("car2").GetComponent<Animator>().enabled = true;
				ColObj.transform.parent.FindChild("car2").GetComponent<Animator>().Play(0);
			}
			else{
				Destroy(gameObject);
			}
		}
    }
	void OnTriggerEnter(Collider col)
	{
	}
}
