/*
 * Manages the milk shop. A Vehicle moving slower than 4 inside its trigger fills
 * MilkBottles_Current over time up to MilkBottles_Required. A Player inside the trigger drains a
 * tank gauge. MilkCustomer reads and changes MilkBottles_Current and DropPointsLeft, and
 * FixedUpdate shows both counts on UI text. The shared rate timer drives both filling and
 * draining. In loaded level 3, draining runs in three stages tracked by emptyCount; stages 0 and 1
 * end by disabling the collider and starting Delay.
 */
using UnityEngine;
using System.Collections;

public class MilkManager : MonoBehaviour 
{
	public bool isFilled;
	public bool isEmpty;
	
	public float MilkBottles_Required;
	public int MilkBottles_Current;
	public int DropPointsLeft;
	/// <summary>
	/// Static, so every MilkManager shares this value; Start sets it back to 0.
	/// </summary>
	public static int emptyCount;
	
	public GameObject HouseDropPoints;
	public GameObject ShopDropPoints;
	
	private GameObject MilkLeft_Text;
	public GameObject HousesLeft_Text;
	public GameObject MilkFill_Slider;
	public GameObject TankFill_Slider;
	public float rate;
	public float ttime;
	// Use this for initialization
	void Start () {
	
		emptyCount = 0;
		rate = 0;
		MilkLeft_Text = GameObject.Find("MilkBottleNum");
		MilkFill_Slider = GameObject.Find("FillSlider");
		HousesLeft_Text = GameObject.Find("DropPoints_Num");
	}
	void OnTriggerStay(Collider collide)
	{
		if (collide.gameObject.tag == "Vehicle" && !isFilled)
		{
			if (collide.gameObject.rigidbody.velocity.magnitude <4f)
			{
				FillMilkShop();	
			}
		}

		if (collide.gameObject.tag == "Player")
		{
				EmptyMilkTanker();
		}
	}

	void OnTriggerExit(Collider collide)
	{
		if (collide.gameObject.tag == "Vehicle" && !isFilled)
		{

			// Hides the slider if the vehicle leaves before filling ends; the progress held in
			// rate is kept.
			MilkFill_Slider.SetActive(false);
		}
	}
	/// <summary>
	/// This advances the scene 3 unloading stage three seconds after a stage ends.
	/// The next stage drains over its own 5 seconds of rate.
	/// </summary>
	IEnumerator Delay()
	{
	
		yield return new WaitForSeconds(3);
		// Moving to the next stage and zeroing rate makes the next Lerp start from that stage's
		// first fill value.
		emptyCount ++;
		rate = 0;
		Debug.Log(emptyCount);
	}
	public void EmptyMilkTanker()
	{
		rate += Time.deltaTime;
		if(Application.loadedLevel == 1)
		TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(1f,0f,rate/10f);
		if(Application.loadedLevel == 3)
		{
			if(emptyCount == 0)
			{
			// Stage 0 goes from 1 to 0.7 over five seconds of rate; e.g. rate 2.5 gives 0.85.
			TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(1f,0.7f,rate/5f);
			
			if(TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 0.7f)
				{
					if(gameObject.renderer.collider)
					{
					gameObject.collider.enabled = false;
					StartCoroutine("Delay");
					}
				}
			}
			if(emptyCount == 1)
			{
				TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(0.7f,0.3f,rate/5f);

				if(TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 0.3f)
				{
					if(gameObject.renderer.collider)
					{
					gameObject.collider.enabled = false;
						StartCoroutine("Delay");
					}
				}
			}
			if(emptyCount == 2)
			{
				TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(0.3f,0f,rate/5f);

				if(TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 0f)
				{
					if(gameObject.renderer.collider)
					{
						gameObject.collider.enabled = false;
					}
				}
			}
		}
		// An empty gauge turns off the collider; only loaded levels 2 and 4 then start
		// LevelComplete on the GameManager.
		if(TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 0)
		{
			if(gameObject.renderer.collider)
			{
			gameObject.collider.enabled = false;
				if(Application.loadedLevel == 2 || Application.loadedLevel ==4)
					GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelComplete");
			}
		}
	}
	public void FillMilkShop()
	{
		MilkFill_Slider.SetActive(true);
		rate += Time.deltaTime;
		MilkFill_Slider.GetComponent<UnityEngine.UI.Slider>().maxValue = MilkBottles_Required;
        // t is rate/MilkBottles_Required, so filling takes one second per required bottle; e.g.
        // with 5 required, two seconds gives value 2. The int cast below truncates, so the count
        // rises in whole bottles.
        MilkFill_Slider.GetComponent<UnityEngine.UI.Slider>().value = Mathf.Lerp(0f,MilkBottles_Required,rate/MilkBottles_Required);
		MilkBottles_Current = (int)(MilkFill_Slider.GetComponent<UnityEngine.UI.Slider>().value);
		if(MilkBottles_Current == MilkBottles_Required)
		{
			isFilled = true;
			gameObject.renderer.enabled = false;
			MilkFill_Slider.SetActive (false);
		}
	}

	void FixedUpdate () 
	{
		MilkLeft_Text.GetComponent<UnityEngine.UI.Text>().text = MilkBottles_Current.ToString();
		// Shows delivered over required, e.g. "2/5".
		HousesLeft_Text.GetComponent<UnityEngine.UI.Text>().text = DropPointsLeft.ToString()+"/"+MilkBottles_Required.ToString();
	}
}
