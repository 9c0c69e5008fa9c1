/*
 * While canMove is set, this object chases FollowObject. It turns toward FollowObject about the
 * vertical axis only, moves straight at it, and climbs whenever the ground below is closer than
 * minHeight. The remaining distance, taken as a fraction of the starting distance, drives
 * DistanceSlider. In the InGame state, a fraction of 0.23 or less runs a countdown. After
 * maxBustTime seconds it turns on the bus's bust camera and car, brakes, hides the gameplay UI and
 * calls LevelFailed three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoveTowardsCar : MonoBehaviour
{
	public bool canMove;
	public GameObject FollowObject; 
	public float Speed = 10f;
	public float minHeight = 20f;
	public int maxBustTime = 3;
	float MaxDistance;
	float CurrentDistance;
	public Slider DistanceSlider;
	bool startTimer;
	float bustTime;
	GameManager GM;
	public GameObject BustCountDownText;
	float currHeight;
	private bool isDone;
	void Start()
	{
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		MaxDistance = Vector3.Distance(gameObject.transform.position,FollowObject.transform.position );
		CurrentDistance = MaxDistance;

		currHeight = gameObject.transform.position.y;
	}
	void Update()
	{
		if(canMove)
		{
			gameObject.transform.LookAt(FollowObject.transform.position);
			gameObject.transform.eulerAngles = new Vector3(0,gameObject.transform.eulerAngles.y,0);
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,FollowObject.transform.position, Speed * Time.deltaTime);
			RaycastHit hit;
			if(Physics.Raycast(transform.position, -Vector3.up, out hit)){
				if(hit.distance >= minHeight){
					currHeight = gameObject.transform.position.y;
				}else{
					gameObject.transform.Translate(0f,Speed * Time.deltaTime,0f, Space.World);
				}
			}
			CurrentDistance = Vector3.Distance(gameObject.transform.position,FollowObject.transform.position );
			// MaxDistance is taken once in Start; e.g. starting 100 away and now 20 away gives
			// 0.2, which starts the timer, and being farther than at the start clamps to 1.
			float Val = Mathf.Clamp((CurrentDistance/MaxDistance),0,1);
			DistanceSlider.value = Val;

			if(GM.gameState == GameManager.GameState.InGame){
				if(Val <= 0.23f){
					startTimer = true;
				}else{
					startTimer = false;
				}
			}

			if(startTimer)
			{
				bustTime += Time.deltaTime;
				BustCountDownText.SetActive(true);
				// The shown number uses rounded elapsed time: with maxBustTime 3, 1.4 seconds
				// shows 2 and 1.6 shows 1.
				BustCountDownText.GetComponent<Text>().text = (maxBustTime - Mathf.RoundToInt(bustTime)).ToString();
				print ("CountDown Bust Time: " + (maxBustTime - Mathf.RoundToInt(bustTime)));
			}else{
				BustCountDownText.SetActive(false);
				bustTime = 0;
			}
			if(bustTime >= maxBustTime){
				if(GM.gameState == GameManager.GameState.InGame)
				{
					startTimer = false;
					GM.Bus.transform.FindChild("BustCam").gameObject.SetActive(true);
					GM.Bus.transform.FindChild("car").gameObject.SetActive(true);
					GameObject.Find("MAIN").GetComponent<UIControllerEdy>().isBrake(true);
					GameObject.Find ("UIManager").GetComponent<UIManager>().DisableGamePlayUI();
					StartCoroutine(CallLevelFail());
				}
			}
		}
   	}
	
	IEnumerator CallLevelFail()
	{
	
		yield return new WaitForSeconds(3);
		// This branch can run on several frames and start more than one coroutine, so isDone makes
		// LevelFailed run at most once.
		if(!isDone){
			isDone = true;
			GM.LevelFailed();
		}
	}
}
