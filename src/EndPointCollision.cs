/*
 * Runs the timed parking check at a road end point. When the player enters the trigger, a fill
 * image appears and the follow helicopter stops. Staying inside for about two seconds fills the
 * image, but only while the game is InGame and no stops remain; leaving resets it. On completion
 * the bus is snapped onto this object and the gameplay UI is hidden. A chain of coroutines then
 * waits about six seconds, asks GameManager to check the level end and deactivates this end point.
 * Start must run before any trigger callback, because it caches GameManager, UIManager,
 * UIControllerEdy and the parking image by scene lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndPointCollision : MonoBehaviour
{
    /// <summary>
    /// Cached in Start from the object named "GameManager"; every trigger handler reads it.
    /// </summary>
    private GameManager GM;
    private UIManager UI_Manager;
    private UIControllerEdy UI_Controller;
    /// <summary>
    /// Public, but Start overwrites it with GameManager's parkingImage.
    /// </summary>
    public GameObject parkingImage;
    /// <summary>
    /// Set once parking completes, so the finishing branch in OnTriggerStay cannot run again on
    /// later frames.
    /// </summary>
    private bool isDone = false;
    /// <summary>
    /// Seconds spent inside the trigger while the conditions hold; it stays between 0 and 2 and is
    /// reset to 0 on exit.
    /// </summary>
    private float curr_time = 0;
    private int LastCamPos;
    private int lstManNum;
    private GameObject AnimatedCam;
    private GameObject MAN;



	void Start ()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        parkingImage = GM.parkingImage;
        UI_Manager = GameObject.Find("UIManager").GetComponent<UIManager>();
        UI_Controller = GameObject.Find("MAIN").GetComponent<UIControllerEdy>();
        // Holds whatever GameManager's AnimatedCam refers to at the moment Start runs.
        AnimatedCam = GM.AnimatedCam;
	}
	
	void Update ()
    {
	
	}

    //TURN INDCATOR WHEN PLAYER APPROACHES ROAD END POINT
    void OnTriggerEnter(Collider ColObj)
    {
        if(ColObj.tag=="Player")
        {
            // The fill is reset on entry so a previous partial attempt does not show.
            parkingImage.GetComponent<Image>().fillAmount = 0;
            parkingImage.SetActive(true);
            // OnTriggerExit turns helicopter movement back on.
            GM.FollowHeli.GetComponent<MoveTowardsCar>().canMove = false;
        }
    }

    //UPDATE INDICATOR FILLING
    void OnTriggerStay(Collider ColObj)
    {
        // All four conditions are checked every frame. While stops remain or the state is not
        // InGame, time does not accumulate, but it is not reset either.
        if(ColObj.tag=="Player" && GM.gameState==GameManager.GameState.InGame && GM.StopsCount<=0 && isDone==false)

        {
            print("LEVELSUCESSSCHECKKK");
            // Example: at 60 fps deltaTime is about 0.0167, so curr_time passes 2 after roughly
            // 120 frames while the fill rises from 0 to 1 as curr_time/2.
            if(curr_time <=2)
            {
                curr_time+= Time.deltaTime;
                parkingImage.GetComponent<Image>().fillAmount = curr_time/2;
                GM.FollowHeli.GetComponent<MoveTowardsCar>().canMove = false;
            }
            else
            {
                // Clamped to 2 so the fill reads exactly 1 before the image is hidden.
                curr_time = 2;
                parkingImage.GetComponent<Image>().fillAmount = curr_time/2;
                parkingImage.SetActive(false);
                isDone=true;
                // Places the bus exactly on the end point's position and rotation.
                GM.Bus.transform.position = gameObject.transform.position;
                GM.Bus.transform.rotation = gameObject.transform.rotation;
                UI_Manager.DisableGamePlayUI();
                UI_Controller.isBrake(true);
               // Level 8 skips the side camera; every other level switches it on.
               if(GM.CurrentLevelNum!=8)
               {
                   AnimatedCam.SetActive(true);
               }
                // Started by name string, so the string must match the coroutine method's name
                // exactly.
                StartCoroutine("StartAnimations");
            }
        }
    }

    //RESET INDICATOR IF THE PLAYER'S OUT OF THE COLLIDER
    void OnTriggerExit(Collider colobj)
    {
         if(colobj.tag=="Player")
        {
            curr_time =0;
            parkingImage.GetComponent<Image>().fillAmount = 0;
            parkingImage.SetActive(false);
            GM.FollowHeli.GetComponent<MoveTowardsCar>().canMove = true;
        }
    }



    //MAKE MAN LOGIC
    IEnumerator MakeMan1(string manObject, float time)
    {
        yield return new WaitForSeconds(time);
        // Loads the prefab from a Resources path and places it at the bus's child with index 1,
        // which must exist. It forces FreezeRotation on its Rigidbody, starts the walk animation
        // and destroys the prefab after 4 seconds; MAN keeps the reference.
        GameObject Man1 = Instantiate(Resources.Load(manObject)) as GameObject;
        MAN = Man1;
        Man1.transform.position = GM.Bus.transform.GetChild(1).position;
        Man1.transform.rotation = GM.Bus.transform.GetChild(1).rotation;
        if(Man1.GetComponent<Rigidbody>().constraints != RigidbodyConstraints.FreezeRotation)
           {
               Man1.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
           }
        Man1.GetComponent<Animator>().SetFloat("Speed",1);
        Destroy(Man1,4);
    }

    //STARTING OF ENDING ANIMATION
    IEnumerator StartAnimations()
    {
        // Four-second pause before the camera step; together with ChangeCam, the end sequence
        // takes about 6 seconds.
        yield return new WaitForSeconds(4);
        StartCoroutine("ChangeCam");
    }

    //CHANGE CAMERA TO WIDE SHOT
    IEnumerator ChangeCam()
    {
        yield return new WaitForSeconds(1);
        // The brake is released 1 s in, and the level-end check follows one second later.
        UI_Controller.isBrake(false);
        yield return new WaitForSeconds(1);
        // CheckLevelEnd calls LevelSuccess only when StopsCount <= 0, which the trigger condition
        // already required.
        GM.CheckLevelEnd();
        // Deactivating the end point stops its trigger callbacks and its coroutines.
        gameObject.SetActive(false);
    }

    IEnumerator BrakeBus()
    {
        // Applies the brake 0.2 s after the coroutine starts.
        yield return new WaitForSeconds(0.2f);
        UI_Controller.isBrake(true);
    }
}
