/*
 * Each frame, while an Animator is present, it forces the Rigidbody's constraints to
 * FreezeRotation and sets the Animator's Speed parameter to 1.
 */
using UnityEngine;

public class ManWalk : MonoBehaviour 
{
    protected Animator animator;
    private float speed;
	private Rigidbody body;
    void Start()
    {
        body = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        
    }
    
    void Update()
    {
        if(animator)
 		{
			// Checking every frame puts the constraint back if other code changes it.
			if(body.constraints != RigidbodyConstraints.FreezeRotation)
			{
				body.constraints = RigidbodyConstraints.FreezeRotation;
			}
 			animator.SetFloat("Speed",1); // Go forward always
 		}
        		        
    }
}
