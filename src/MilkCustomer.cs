/*
 * Runs a milk drop point. A Vehicle moving slower than 2 inside its trigger advances a timed
 * slider; when the slider is full, one bottle moves from the MilkShop's MilkManager to the
 * delivered count, and the level may complete. A Player inside the trigger instead fills a tank
 * gauge; when the gauge is full, this trigger turns off and the MilkShop's collider turns on. Both
 * paths share one rate timer.
 */
using UnityEngine;

public class MilkCustomer : MonoBehaviour {

	public bool isReceived;
	
	public GameObject MilkShop;
	public GameObject MilkDrop_Slider;
	public GameObject TankFill_Slider;
	public float rate;

	// Use this for initialization
	void Start () {
	
		MilkShop = GameObject.Find("MilkShop");
	}
	
	void OnTriggerStay(Collider collide)
	{
		if (collide.gameObject.tag == "Vehicle")
		{
			Debug.Log(collide.gameObject.rigidbody.velocity.magnitude);
			if (collide.gameObject.rigidbody.velocity.magnitude <2f)
			{
			MilkReceived();
			}
		}

		if (collide.gameObject.tag == "Player")
		{
			MilkTank_Fill();
		}
	}
public void MilkTank_Fill()
	{
		TankFill_Slider.SetActive(true);
		gameObject.GetComponent<ParticleEmitter>().enabled = true;
		// rate grows only while OnTriggerStay keeps firing, so leaving the trigger pauses
		// progress; rate/10 gives a ten-second fill, e.g. rate 5 gives fillAmount 0.5.
		rate += Time.deltaTime;
		TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(0f,1f,rate/10f);
		if(TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 1)
		{
			if(gameObject.collider.enabled)
			{
				gameObject.GetComponent<ParticleEmitter>().emit = false;
				gameObject.collider.enabled = false;
				MilkShop.collider.enabled = true;
			}

		}
	}	
	public void MilkReceived()
	{
		if(MilkShop.GetComponent<MilkManager>().MilkBottles_Current > 0)
		{
			MilkDrop_Slider.SetActive(true);
			rate += Time.deltaTime;
			MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().maxValue = 4f;
	        // Lerp clamps t, so the value reaches 4 after 3 seconds of stay and stays there; the
	        // renderer.enabled guard below makes the hand-over run once, because it hides the
	        // renderer.
	        MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().value = Mathf.Lerp(0f,4f,rate/3f);
			if(MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().value == 4)
			{
				if(gameObject.renderer.enabled)
				{
				MilkShop.GetComponent<MilkManager>().DropPointsLeft ++;
				MilkShop.GetComponent<MilkManager>().MilkBottles_Current -= 1;
				gameObject.renderer.enabled = false;
				gameObject.collider.enabled = false;
				MilkDrop_Slider.SetActive(false);
					if(MilkShop.GetComponent<MilkManager>().DropPointsLeft == MilkShop.GetComponent<MilkManager>().MilkBottles_Required)
					{
						GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelComplete");
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
