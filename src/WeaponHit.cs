/*
 * Turns a weapon's trigger contact into damage, animation and effects. Start sets the damage from
 * the tag of the weapon's root object and whether it is a bat. On contact with a root tagged
 * differently, the struck object's tag decides the result. The player takes damage unless its
 * shield is on, prisoners take damage and spawn effects, and other animated objects play a short
 * hit animation. Character damage lands only while the wielder's IsHittingScript reports
 * isHitting.
 */
using UnityEngine;
using System.Collections;

public class WeaponHit : MonoBehaviour {


	private AIEnemyHit parentHit;

	public bool hasBat;
	private float healthDecValue;

	private GameObject _particleList;
	public GameObject[] particlesList;
	// Use this for initialization
	void Start () {
		_particleList = GameObject.Find("ParticleList");

		// Prisoner weapons deal 8 with a bat and 5 otherwise, and player weapons deal 40 and 30.
		// Roots with any other tag keep 0.
		if(this.gameObject.transform.root.tag=="Prisoner")
		{
			parentHit = GetComponentInParent<AIEnemyHit>();
			if(hasBat)
			{
				healthDecValue = 8;
			}
			else
			{
				healthDecValue = 5;
			}
		}
		else if(this.gameObject.transform.root.tag=="Player")
		{
			if(hasBat)
			{
				healthDecValue = 40;
			}
			else
			{
				healthDecValue = 30;
			}
		}

	}

	void Update () {

	}

	void OnTriggerEnter(Collider CollisionObject)
	{

		if(CollisionObject.gameObject!=this.gameObject.transform.root.gameObject)
		{
			// Requiring different root tags keeps a prisoner's weapon off other prisoners and the
			// player's weapon off the player.
			if(this.gameObject.transform.root.tag!=CollisionObject.transform.root.tag)
			{
				if(CollisionObject.gameObject.tag=="Player")
				{
					if(!CollisionObject.gameObject.GetComponent<ActiveWeapon>().isShieldActive)
					{
						print (CollisionObject.gameObject.name + healthDecValue);
						if(this.gameObject.transform.root.GetComponent<IsHittingScript>().isHitting && !CollisionObject.gameObject.GetComponent<HealthScript>().isDead)
						{
							
							CollisionObject.gameObject.GetComponent<HealthScript>().DecreaseHealth(healthDecValue);
						}
					}
				}
				else if(CollisionObject.gameObject.tag=="Prisoner")
				{
					print (CollisionObject.gameObject.name + healthDecValue);
					if(this.gameObject.transform.root.GetComponent<IsHittingScript>().isHitting)
					{

						if(!CollisionObject.gameObject.GetComponent<HealthScript>().isDead)
						{
							if(CollisionObject.gameObject.GetComponent<NavAgentMove>() && this.gameObject.transform.root.tag=="Player")
							{
								// A prisoner struck by the player turns to follow the player.
								CollisionObject.gameObject.GetComponent<NavAgentMove>().FollowObject = this.gameObject.transform.root.gameObject;
							}
							CollisionObject.gameObject.GetComponent<HealthScript>().DecreaseHealth(healthDecValue);
						}
						// Effects play on every swing that connects with a prisoner, whether it is
						// dead or not.
						GettingHitEffect(CollisionObject);

					}
				}
				else if(CollisionObject.gameObject.GetComponent<Animator>())
				{
					if(CollisionObject.gameObject.GetComponent<PolicePrefatHit>())
					{
						CollisionObject.gameObject.GetComponent<PolicePrefatHit>().StartHit(this.gameObject.transform.root.gameObject);
					}
					CollisionObject.gameObject.GetComponent<Animator>().SetBool("GettingHit",true);
					StartCoroutine(StopHit(CollisionObject.gameObject));
				}
			}
		}

	}

	IEnumerator StopHit(GameObject GO)
	{
		// GettingHit stays on for 0.7 seconds after each hit on an animated object that is neither
		// player nor prisoner.
		yield return new WaitForSeconds(0.7f);
		GO.GetComponent<Animator>().SetBool("GettingHit",false);
	}

	void GettingHitEffect(Collider col)
	{
		// Effects appear three units above the struck object's pivot, using one of particlesList 0
		// to 8 and one of the first three sounds. Both effect objects are destroyed after 3
		// seconds.
		Vector3 newPos = new Vector3(col.transform.position.x,
		                             col.transform.position.y+3,
		                             col.transform.position.z);
		GameObject explosion = _particleList.GetComponent<AssignPArticleList>().particlesList[Random.Range(0,9)].gameObject;

		GameObject blood = _particleList.GetComponent<AssignPArticleList>().bloodParticle;
		GameObject expObj = Instantiate(explosion, newPos, col.transform.rotation) as GameObject;
		GameObject bloodObj = Instantiate(blood, newPos, col.transform.rotation) as GameObject;

		_particleList.GetComponent<AssignPArticleList>().HitSound.clip = _particleList.GetComponent<AssignPArticleList>().soundList[Random.Range(0,3)];
		_particleList.GetComponent<AssignPArticleList>().HitSound.Play();

		Destroy(expObj,3);
		Destroy(bloodObj,3);
		
	}

	
}
