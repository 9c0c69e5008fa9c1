/*
 * Moves a character with a NavMeshAgent every frame and decides when it attacks. Patrolling
 * characters wander between random patrol points. Others target the player: police chase it, and
 * non-police walk to the point clicked with the left mouse button. When a non-patrolling character
 * has stopped within stopping distance of its target, it faces the target, goes idle and calls
 * AIEnemyHit.Attack each frame.
 */
using UnityEngine;

public class NavAgentMove : MonoBehaviour {

	private NavMeshAgent agent;
	public GameObject FollowObject;
	public bool police;
	//prisoner anim
	private Animator anim;
	private AIEnemyHit AIEnemH;
	//cycle moving
	public GameObject[] Wheels;

	//level 3
	public bool isPatrol;
	public GameObject[] PatrolPoints;
	// Use this for initialization
	void Start () {

		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		AIEnemH = GetComponent<AIEnemyHit>();

		if(isPatrol)
		{
			// The int overload of Random.Range excludes its upper bound, so only PatrolPoints 0 to
			// 2 are ever chosen.
			FollowObject = PatrolPoints[Random.Range(0,3)];
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(isPatrol)
		{
			agent.SetDestination(FollowObject.transform.position);
			anim.SetBool("Walking",true);
			anim.SetFloat("AxisY",1);
			
			// A new point is picked two units before the agent would stop, so the patroller moves
			// on without halting.
			if(Vector3.Distance(transform.position, FollowObject.transform.position)<=agent.stoppingDistance+2)
			{
				FollowObject = PatrolPoints[Random.Range(0,3)];
				
			}
		}
		else
		{
			FollowObject = GameObject.FindWithTag("Player");
			if(!police)
			{
				if(Input.GetMouseButtonDown(0))
				{	
					
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);	
					if(Physics.Raycast(ray,out hit))
					{
						agent.SetDestination(hit.point);
						
					}
				}
			}
			else if(FollowObject)
			{
				agent.SetDestination(FollowObject.transform.position);
			}
		}
		
		if(!isPatrol && FollowObject)
		{
			if(agent.velocity.magnitude<=0 &&
			   Vector3.Distance(FollowObject.transform.position, this.gameObject.transform.position) <=
			   agent.stoppingDistance)
			{
				if(FollowObject)
				{	
					transform.LookAt(FollowObject.transform);
				}
				if(FollowObject.name=="Gangster")
				{
					print("IT IS GANGSTER");
					FollowObject = 	GameObject.FindWithTag("Player");
					this.gameObject.tag="Prisoner";
					
				}
				anim.SetBool("Walking",false);
				anim.SetFloat("AxisY",0);
				AIEnemH.Attack();
				
			}
			else
			{
				anim.SetBool("Walking",true);
				anim.SetFloat("AxisY",1);
			}
			
			
			
		}
	}
}
