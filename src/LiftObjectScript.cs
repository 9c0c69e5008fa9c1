/*
 * Casts a ray straight down each frame to measure height above the surface below, marks the object
 * lifted or not by that height, and calls LevelFailed once it is over 30 units up during play.
 * While touching the player it sets the manager's lifter-full flag by height; inside an end-point
 * trigger close to the ground it requests one level-end check.
 */
using UnityEngine;

public class LiftObjectScript : MonoBehaviour
{
    private GameManager GM;

    public bool isLifted;

    private float hitDistance;

    private bool isDone;

    private void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Update()
    {
        RaycastHit hitInfo;
        // When the ray hits nothing, hitDistance keeps its previous value.
        if (Physics.Raycast(transform.position, -transform.up, out hitInfo))
        {
            hitDistance = hitInfo.distance;
        }
        Debug.DrawLine(transform.position, hitInfo.point);
        // Heights of 2 to 3 and 6 to 30 leave isLifted unchanged.
        if (hitDistance > 3f && hitDistance < 6f)
        {
            isLifted = true;
        }
        else if (hitDistance < 2f && isLifted)
        {
            isLifted = false;
        }
        if (hitDistance > 30f)
        {
            isLifted = false;
            if (GM.gameState == GameManager.GameState.InGame)
            {
                GM.LevelFailed();
            }
        }
    }

    private void OnTriggerStay(Collider colObj)
    {
        // Once isDone is set, this check and the lifter-full updates below both stop.
        if (colObj.tag == "EndPoint" && GM.gameState == GameManager.GameState.InGame && !isDone && hitDistance < 2.2f)
        {
            isDone = true;
            GM.CheckLevelEnd();
        }
    }

    private void OnCollisionEnter(Collision collObj)
    {
    }

    private void OnCollisionStay(Collision collObj)
    {
        if (collObj.gameObject.tag == "Player" && GM.gameState == GameManager.GameState.InGame && !isDone)
        {
            // For example, a height of 2.7 marks the lifter full and 2.4 clears it.
            if (hitDistance > 2.5f)
            {
                GM.isLifterFull = true;
            }
            else
            {
                GM.isLifterFull = false;
            }
        }
    }
}
