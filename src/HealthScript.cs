/*
 * Keeps health for the player and for prisoners, and turns hits into bar changes, death and level
 * results. Start finds the prisoner generator, picks MaxHealth from the difficulty and level
 * number, then fills health. Weapons call DecreaseHealth, which shrinks a prisoner's bar or sets
 * the player's slider. A hit that lands once the bar or slider is already at zero starts
 * PrisonerDeath. After three seconds it either counts the prisoner and may open the level end, or
 * shows the fail screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthScript : MonoBehaviour {

	public float MaxHealth = 100f;
	public float currentHealth = 100f;
	private Animator anim;

	public GameObject Bar;
	private GeneratePrisoners GPrisoner;
	/// <summary>
	/// Shared by every HealthScript, so it counts deaths across all prisoners in the scene. It is
	/// compared with the generator's prisonersCount to end the level and is reset by both
	/// end-of-level methods.
	/// </summary>
	public static int prisonerDeathCount = 0;
	/// <summary>
	/// Full bar height, read once in Start, so each hit shrinks the bar by a share of this fixed
	/// height, not of what is left.
	/// </summary>
	private float maxBarScale;
	public bool isDead;
	public int noOfHitstoDie;
	private bool isHit;
	public Slider PlayerSlider;
	private float decValue;

	void Start ()
	{
		GPrisoner = GameObject.Find ("generatePrisons").GetComponent<GeneratePrisoners>();
		print(GPrisoner.prisonersCount);


		anim = GetComponent<Animator>();
		// Must run before currentHealth is filled, so health starts at the level's MaxHealth
		// rather than the serialized one.
		SetValueToDecreaseWRTLevels();

		currentHealth = MaxHealth;
		maxBarScale = Bar.transform.localScale.y;
		if(this.gameObject.tag!="Player")
		{
			SetScaleOfBar();
		}
	}

	void Update ()
	{
	}

	/// <summary>
	/// The player always gets 100. Other objects read the static difficulty and the level number,
	/// and a level with no case, such as 9 on Medium or Hard, keeps the serialized MaxHealth and
	/// noOfHitstoDie.
	/// </summary>
	void SetValueToDecreaseWRTLevels()
	{
		if(this.gameObject.tag=="Player")
		{
			MaxHealth=100f;
			noOfHitstoDie=30;
		}
		//EASY
		else if(GeneratePrisoners.currentGameLevel==GeneratePrisoners.GameLevel.Easy)
		{
			switch(GPrisoner.levelNumber)
			{
			case 1:noOfHitstoDie=1;
				MaxHealth=100f;
				break;
			case 2:noOfHitstoDie=2;
				MaxHealth=100f;
				break;
			case 3:noOfHitstoDie=3;
				MaxHealth=100f;
				break;
			case 4:noOfHitstoDie=3;
				MaxHealth=100f;
				break;
			case 5:noOfHitstoDie=3;
				MaxHealth=130f;
				break;
			case 6:noOfHitstoDie=3;
				MaxHealth=130f;
				break;
			case 7:noOfHitstoDie=3;
				MaxHealth=130f;
				break;
			case 8:noOfHitstoDie=3;
				MaxHealth=160f;
				break;
			case 9:noOfHitstoDie=3;
				MaxHealth=160f;
				break;
			
			
			}
		}
			//MEDIUM
		else if(GeneratePrisoners.currentGameLevel==GeneratePrisoners.GameLevel.Medium)
		{
			switch(GPrisoner.levelNumber)
			{
			case 1:noOfHitstoDie=1;
				MaxHealth=70f;
				break;
			case 2:noOfHitstoDie=2;
				MaxHealth=70f;
				break;
			case 3:noOfHitstoDie=3;
				MaxHealth=130f;
				break;
			case 4:noOfHitstoDie=3;
				MaxHealth=130f;
				break;
			case 5:noOfHitstoDie=3;
				MaxHealth=150f;
				break;
			case 6:noOfHitstoDie=3;
				MaxHealth=150f;
				break;
			case 7:noOfHitstoDie=3;
				MaxHealth=150f;
				break;
			case 8:noOfHitstoDie=3;
				MaxHealth=180f;
				break;
				
				
			}
		}
			//HARD
		else if(GeneratePrisoners.currentGameLevel==GeneratePrisoners.GameLevel.Hard)
		{
			switch(GPrisoner.levelNumber)
			{
			case 1:noOfHitstoDie=1;
				MaxHealth=100f;
				break;
			case 2:noOfHitstoDie=2;
				MaxHealth=100f;
				break;
			case 3:noOfHitstoDie=3;
				MaxHealth=150f;
				break;
			case 4:noOfHitstoDie=3;
				MaxHealth=150f;
				break;
			case 5:noOfHitstoDie=3;
				MaxHealth=180f;
				break;
			case 6:noOfHitstoDie=3;
				MaxHealth=180f;
				break;
			case 7:noOfHitstoDie=3;
				MaxHealth=180f;
				break;
			case 8:noOfHitstoDie=3;
				MaxHealth=200f;
				break;
				
				
			}
		}
	}

	void OnCollisionEnter (Collision col)
	{
	}

	public void DecreaseHealth(float value)
	{
		currentHealth -= value;
		print ("HEALTH" + currentHealth);
		PlayHitAnimation();

		if(this.gameObject.tag=="Prisoner")
		{
			// Death is checked before shrinking, so the killing blow is the hit after the bar
			// reaches zero. With MaxHealth 100, a bar of height 1 and 40 damage per hit, the bar
			// goes 0.6, 0.2, then 0, and the fourth hit starts death.
			if(Bar.transform.localScale.y<=0)
			{
				if(!isDead)
				{
					StartCoroutine(PrisonerDeath());
				}
			}
			else
			{
				// Damage is taken as a fraction of MaxHealth times the full height. The clamp
				// below stops the scale going negative, so the zero check above can be reached.
				decValue = (value/MaxHealth)*maxBarScale;
				if((Bar.transform.localScale.y - decValue)<0)
				{
					decValue = Bar.transform.localScale.y;
				}
				Bar.transform.localScale = new Vector3(Bar.transform.localScale.x,Bar.transform.localScale.y - decValue,Bar.transform.localScale.z);


			}
		}
		else if(this.gameObject.tag=="Player")
		{
			// As with the bar, death needs one more hit after the slider reaches zero, and only
			// while the generator's CanDie is set.
			if(PlayerSlider.value <= 0 )
			{
				if(GPrisoner.CanDie && !isDead)
				{
					StartCoroutine(PrisonerDeath());
				}
			}
			else
			{
				// The slider holds health as a fraction from 0 to 1. A prisoner's bat hit of 8 on
				// 100 health gives 0.92.
				PlayerSlider.value = currentHealth/MaxHealth;
			}



		}	
		if(GPrisoner.levelNumber>=3 &&  !isHit)
		{
			isHit = true;
		}







	}

	void SetScaleOfBar()
	{
		decValue = Bar.transform.localScale.y/noOfHitstoDie;
	}

	public void PlayHitAnimation()
	{

		anim.SetBool("GettingHit",true);
		StartCoroutine("DisableHitAnimation");
	}

	IEnumerator PrisonerDeath()
	{
		// Set first, so further hits during the wait cannot start a second death coroutine.
		isDead = true;
		//play death Animation;
		anim.SetBool("PersonDead",true);
		if(this.gameObject.tag=="Player")
		{
			print ("TIME SCALE CHANGED");
			// WaitForSeconds uses scaled time, so at 0.3 the three second wait below lasts about
			// ten real seconds before the fail screen.
			Time.timeScale = 0.3f;
			Camera.main.gameObject.SetActive(false);
			GameObject.Find("Player").transform.FindChild("EndCam").gameObject.SetActive(true);

		}

		if(gameObject.GetComponent<CapsuleCollider>() && this.gameObject.tag!="Player")
		{
			gameObject.GetComponent<CapsuleCollider>().enabled = false;	
		}
		yield return new WaitForSeconds(3);

		if(this.gameObject.tag!="Player")
		{
			Destroy (Bar.transform.parent.gameObject);
			gameObject.GetComponent<AIEnemyHit>().enabled = false;
			prisonerDeathCount ++;
			GPrisoner.PrisonerCountText.text = prisonerDeathCount + " / " + GPrisoner.prisonersCount;
		}
		print ("prisonerDeathCount" + prisonerDeathCount + "GPrisoner.prisonersCount" + GPrisoner.prisonersCount);
		if(this.gameObject.tag=="Player")
		{
			callGameOver();
			
		}
		else if(prisonerDeathCount>=GPrisoner.prisonersCount)
		{
			GPrisoner.LevelEndCollider.SetActive(true);
			
		}

		
	}

	public void callGameComplete()
	{
		prisonerDeathCount = 0;
		GameObject.Find("UIManager").GetComponent<UIManager>().RadarCam.SetActive(false);
		
		StopPrisonersAttacking();
		
		// The unlock only moves forward: finishing level 3 writes 4 over a stored 1 to 3 but
		// leaves a stored 6 alone, and the key reads as 1 when unset.
		if(GPrisoner.levelNumber+1>PlayerPrefs.GetInt("UnlockedLevel",1))
		{
			PlayerPrefs.SetInt("UnlockedLevel",GPrisoner.levelNumber+1);
		}
		GameObject.Find("Audios").transform.FindChild("LevelSuccessSound").GetComponent<AudioSource>().Play();
		GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelSuccess();
	}

	void callGameOver()
	{
		prisonerDeathCount=0;
		GameObject.Find("UIManager").GetComponent<UIManager>().RadarCam.SetActive(false);
		StopPrisonersAttacking();
		GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelFail();
		
		
		
		
	}
	IEnumerator EnableAttacking()
	{
		yield return new WaitForSeconds(2);
		foreach(GameObject prisoner in GameObject.FindGameObjectsWithTag("Prisoner"))
		{
			if(prisoner.GetComponent<NavAgentMove>())
			{
				prisoner.GetComponent<NavAgentMove>().enabled = true;
			}
		}
	}

	void StopPrisonersAttacking()
	{
		GameObject.FindGameObjectWithTag("Player").GetComponent<HeroCtrl>().StopPlayer();
		foreach(GameObject prisoner in GameObject.FindGameObjectsWithTag("Prisoner"))
		{
			prisoner.GetComponent<AIEnemyHit>().enabled = false;
		}
	}

	IEnumerator DisableHitAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		anim.SetBool("GettingHit",false);
	}
}
