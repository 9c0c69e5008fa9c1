/*
 * Sets up and tracks the current level of a bus-driving scene. Awake acts only in the scene named
 * "scene for edy". There it reads the level number, picks the vehicle, environments and map for
 * that level, and scans the level's children for start, end points, stops, timer and snow. It then
 * places the bus at START and sets the state to InGame. StopDone counts stops down and enables
 * EndPoint at zero; CheckLevelEnd, called from the end point, turns a zero count into
 * LevelSuccess. Damage passed to ShowTrafficText lowers a slider and fails the level at zero, and
 * Start tells CarMain which car to control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// EndPointCollision counts parking time only during InGame.
    /// </summary>
    public enum GameState
    {
        None, InGame,LevelSuccess,LevelFail
    }

    //STOPS, CARS, MAP, ENVIORNMENTS, TRUCK AND BUS
    public int StopsCount;
    /// <summary>
    /// Awake and ChangeTargetCar pick Bus from Cars by index.
    /// </summary>
    public GameObject[] ForkLifters,Cars,Enviornments;
    public GameObject Truck;
    [HideInInspector]
    public GameObject Bus;
   

    //LEVELS ARRAY AND  EDITOR
    public GameObject [] Levels;
    public GameObject StartPoint, EndPoint;
    public int CurrentLevelNum,CurrentForkLifterNum;
    /// <summary>
    /// Set in Awake to Levels[CurrentLevelNum - 1], so level numbers are 1-based and Levels needs
    /// at least CurrentLevelNum entries.
    /// </summary>
    private GameObject CurrentLevelObject;

    //FORK LIFTERS
    public bool isLifterFull;

    //FOR PICK UP LEVEL
    public bool PickupLevel;  

    //EDITOR VARIABLE
    private List<GameObject> objectsList;
    private bool pointToCar, noFind;   
    public Text CarCountText;
    public GameObject briefingPanel;

    public Texture[] BriefingPopups;
    public GameObject CameraMain;
    bool MoveToEnd;
    public GameObject TrafficText;
    UIControllerEdy UI_Controller;
    public GameObject SideCam;
    public GameObject parkingImage;

    public GameObject CamPos,currentCamTarget;
    public Animation BusDoor;
    public AudioSource EngineSound;
    public string gameoverTextGM;
    public GameState gameState;
    public Light Directional;
    public GameObject busLights;
    public Slider damageSlider;
    public GameObject mapCity1,mapCity2,Map;
    public AudioSource dooropen,doorclose;
    private GameObject BGSound;

    public Material skybox1,skybox2;
    public GameObject Snow;
    public GameObject ItsManager;
    public GameObject ItsSpawner;
    public GameObject AnimatedCam;
    public GameObject[] LvlAnimationObjects;
    public GameObject timeBar;
    public AudioSource SirenSound;
    public int carIndex;
    /// <summary>
    /// Filled in hierarchy order with each level child whose name contains "EndPoint";
    /// ChangeTargetCar steps through it by carIndex.
    /// </summary>
    private List<GameObject> endpointsList;
    public GameObject Ocean;
    public AudioSource ObjectiveSound;
    public AudioClip[] objSounds;

    
    CarMain Car_Control;
    public GameObject FollowHeli;

    void Awake()
    {
        

      // In any other scene, Awake returns before any setup.
      if(Application.loadedLevelName != "scene for edy")
        {
            return;
        }
        // The stored level, or 1 when none is saved; it serves as a 1-based index into objSounds,
        // Levels and LvlAnimationObjects.
        CurrentLevelNum = PlayerPrefs.GetInt("CurrentLevel", 1);
        //DEVICE RESOLUTION CHECK
        print("WIDTH "+Screen.width +"HEIGHT "+Screen.height);
        

        //BG MUSIC
        BGSound=GameObject.Find("BGsound");
        if(BGSound)
        {
        // Fades background music from 1 to 0.1 over 1.5 s; RemoveTweenVol removes the tween after
        // the same 1.5 s.
        BGSound.AddComponent<TweenVolume>();
        BGSound.GetComponent<TweenVolume>().from = 1f;
        BGSound.GetComponent<TweenVolume>().to = 0.1f;
        BGSound.GetComponent<TweenVolume>().duration = 1.5f;
        BGSound.GetComponent<TweenVolume>().PlayForward();
        StartCoroutine("RemoveTweenVol");

        BGSound.transform.position = CameraMain.transform.position;
        }

        UI_Controller = GameObject.Find("MAIN").GetComponent<UIControllerEdy>();
        Car_Control = GameObject.Find("MAIN").GetComponent<CarMain>();

        //LEVEL OBJECTIVE
        ObjectiveSound.clip = objSounds[CurrentLevelNum-1];
        // The objective clip plays 2 s after load.
        Invoke("PlayObjSound",2);

        objectsList = new List<GameObject>();
        endpointsList = new List<GameObject>();

        //PROCESSING OF LEVEL
        CurrentLevelObject = Levels[CurrentLevelNum-1];
        print("CURRENT LEVEL NUMBER: "+CurrentLevelNum);

        // TO DECIDE WHICH TYPE OF MAP IS TO BE LOADED
        
        if(CurrentLevelNum==1 ||CurrentLevelNum==2 ||CurrentLevelNum==3)
        {
            
            // Levels 1 to 3 drive Cars[2] and level 4 drives Cars[0], both with the city map
            // shown; levels 5 to 8 switch environments and hide the map.
            Map = mapCity1;
            Bus=Cars[2];
        }

         else if(CurrentLevelNum==4)
        {
            
            Map = mapCity1;
            Bus=Cars[0];
        }

        else if(CurrentLevelNum==5)
        {
            // Level 5 shows only environment 1, level 6 shows environments 1 and 2, and levels 7
            // and 8 show only environment 2.
            Enviornments[0].SetActive(false);
            Enviornments[1].SetActive(true);
            Enviornments[2].SetActive(false);
            Map = mapCity1;
            Bus=Cars[1];
            // StartActions re-enables the map only for levels other than 5, 7 and 8, so level 6
            // shows it again after engine start.
            Map.SetActive(false);
        }

        else if(CurrentLevelNum==6)
        {
            
            
            Enviornments[0].SetActive(false);
            Enviornments[1].SetActive(true);
            Enviornments[2].SetActive(true);
            Map = mapCity1;

            Bus=Cars[0];
            Map.SetActive(false);
        }

        else if(CurrentLevelNum==7 || CurrentLevelNum==8)
        {
           
            Enviornments[0].SetActive(false);
            Enviornments[1].SetActive(false);
            Enviornments[2].SetActive(true);
            Map = mapCity1;

            Bus=Cars[2];
            Map.SetActive(false);
        }

       QualitySettings.pixelLightCount = 0;
       StartCoroutine("DisableOcean");
       Bus.SetActive(true);
       // The follow helicopter tracks whichever vehicle became Bus.
       FollowHeli.GetComponent<MoveTowardsCar>().FollowObject = Bus;
       // FindChild gives null when there is no "SideCam" child, and reading .gameObject on it then
       // throws, so every vehicle needs that child.
       AnimatedCam = Bus.transform.FindChild("SideCam").gameObject;
        //FIND START, END AND STOPS FROM LEVEL HIERARCHY
        foreach (Transform Child in CurrentLevelObject.transform)
               {
               // Level children are recognised only by name or tag, so renaming one changes how it
               // is treated.
               if(Child.gameObject.name=="START")
                {
                StartPoint = Child.gameObject;
                }
                if(Child.gameObject.name.Contains("EndPoint"))
                {
                endpointsList.Add(Child.gameObject);
                // Reassigned on each match but always to the first entry, so EndPoint is the first
                // "EndPoint" child in hierarchy order.
                EndPoint = endpointsList[0];
                }
                if(Child.gameObject.tag=="time")
                {
                // A child tagged "time" carries the countdown in its name, e.g. "120" gives 120
                // seconds; a non-numeric name makes int.Parse throw.
                GetComponent<TimerScript>().countDownSeconds =int.Parse(Child.gameObject.name); 
                }
                
                if(Child.gameObject.name=="Snow")
                {
                   Snow.SetActive(true);
                }  

                // Evaluated for each child, and the assignment after the loop sets it to true in
                // every case.
                if(Child.gameObject.name=="PickupLevel" )
                {
                PickupLevel=true;
                }
                else
                {
                PickupLevel=false;
                }

                print("PICK UP LEVEL: "+PickupLevel);

                if(Child.gameObject.name=="Stop")
                {
                // Each child named exactly "Stop" adds one to the count and goes into objectsList.
                StopsCount++;
                objectsList.Add(Child.gameObject);
                }
              
               }

               PickupLevel = true;
               print("Lift Object Count: "+StopsCount);

               // Uses the START child if the loop found one, otherwise the StartPoint set in the
               // Inspector.
               Bus.transform.position = StartPoint.transform.position;
               Bus.transform.rotation = StartPoint.transform.rotation;
               StartGamePressed();
               CurrentLevelObject.SetActive(true);
               // The bus starts braked; StartActions releases it after the engine starts.
               GameObject.Find("MAIN").GetComponent<UIControllerEdy>().isBrake(true);

    }

    void PlayObjSound()
    {
        ObjectiveSound.Play();
    }

    // Ends a milk level, where Awake set nothing up.
    IEnumerator LevelComplete()
    {
        gameState = GameState.LevelSuccess;
        GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelSuccess();
        yield break;
    }

    IEnumerator DisableOcean()
     {
         yield return new WaitForSeconds(1);
         Ocean.SetActive(false);
     }

    IEnumerator RemoveTweenVol()
     {
        yield return new WaitForSeconds(1.5f);
        Destroy(BGSound.GetComponent<TweenVolume>());
     }

    //GET CLOSEST STOP

    int index;
    /// <summary>
    /// Starting distance; a stop 1000 or more units away is never picked, and index keeps its
    /// previous value.
    /// </summary>
    float currentMin=1000;
    /// <summary>
    /// Linear scan that leaves the nearest stop's list position in index and its distance in
    /// currentMin; an empty list leaves index unchanged.
    /// </summary>
    void GetClosestStop()
    {
        currentMin = 1000;
        for(int i = 0;i<objectsList.Count;i++)
        {
        float dist = Vector3.Distance(Bus.transform.position, objectsList[i].transform.position);

        if( dist < currentMin )
    
        {
        currentMin = dist;
        index = i;
        }
        }
    }

    //START GAME LOGIC

     public void StartAnimationDone()
     {
         // Hides the level's intro animation object, then shows the briefing and the level.
         LvlAnimationObjects[CurrentLevelNum-1].SetActive(false);
         briefingPanel.SetActive(true);
         CurrentLevelObject.SetActive(true);

     }

    public IEnumerator StartGame()
    {
        // The briefing stays up for 3 s before it tweens away and play enters InGame.
        yield return new WaitForSeconds(3);
        briefingPanel.GetComponent<TweenPosition>().PlayForward();
        gameState=GameState.InGame;
    }

    public void StartGamePressed()
    {
         gameState=GameState.InGame;
    }

    public void EngineStarted()
    {
        EngineSound.Play();
        StartCoroutine("StartActions");
    }

    IEnumerator StartActions()
    {
        // After engine start the brake is released at once, InGame and the gameplay UI follow 2 s
        // later, and the helicopter resumes 1.5 s after that.
        GameObject.Find("MAIN").GetComponent<UIControllerEdy>().isBrake(false);
        yield return new WaitForSeconds(2);
        gameState=GameState.InGame;
        currentCamTarget = Bus;

        foreach(Transform Eng in Bus.transform)
        {
            if(Eng.name=="engineidle")
            {
                Eng.gameObject.SetActive(true);
            }
        }

        // Resets the camera anchor to the bus origin; a missing "CamPos" child throws here.
        Bus.transform.FindChild("CamPos").localPosition = Vector3.zero;
        Bus.transform.FindChild("CamPos").localRotation = Quaternion.identity;

        GameObject.Find("UIManager").GetComponent<UIManager>().EnableGamePlayUI();

        if(CurrentLevelNum!=5 && CurrentLevelNum!=7 && CurrentLevelNum!=8)
        Map.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        FollowHeli.GetComponent<MoveTowardsCar>().canMove = true;
    }

    public void lightActions()
    {
        // Toggles intensity between 0.5 and 0; any other starting value goes to 0.5 first.
        Directional.intensity = Directional.intensity == 0.5f ?  0 : 0.5f;
        busLights.SetActive(!busLights.activeSelf);
    }

   void Start()
     {
        
        // Repeats Awake's level-to-car mapping for CarMain; the two must stay in step or the
        // controlled car differs from Bus.
        if(CurrentLevelNum==1 ||CurrentLevelNum==2 ||CurrentLevelNum==3)
        {
            Car_Control.SelectCar(Car_Control.Cars[2]);
        }

         else if(CurrentLevelNum==4)
        {
            Car_Control.SelectCar(Car_Control.Cars[0]);
        }

        else if(CurrentLevelNum==5)
        {
            Car_Control.SelectCar(Car_Control.Cars[1]);
        }

        else if(CurrentLevelNum==6)
        {
          
           Car_Control.SelectCar(Car_Control.Cars[0]);
        }

        else if(CurrentLevelNum==7 || CurrentLevelNum==8)
        {

            Car_Control.SelectCar(Car_Control.Cars[2]);
        }

     }

    public void CheckLevelEnd()
     {
         print("==========CHECK LEVEL END==============");
        // Succeeds only once every stop is done; otherwise nothing happens.
        if(StopsCount<=0)
        {
            UI_Controller.isBrake(true);
            Map.SetActive(false);
            
            LevelSuccess();

        }
     }

    public void StopDone()
    {
      // Decrements with no floor, so EndPoint is enabled on the call that reaches zero and again
      // on any later call.
      StopsCount--;
      if(StopsCount>0)
      {
      }
      else
      {
          EndPoint.SetActive(true);
      }
    }

    public void StopReverseSound()
    {
        foreach (Transform Child in Bus.transform)
               {
                   if(Child.name=="reversebeep")
                   {
                        Child.gameObject.GetComponent<AudioSource>().volume =0;
                   }
               }
    }

    public void PlayReverseSound()
    {
        foreach (Transform Child in Bus.transform)
               {
                   if(Child.name=="reversebeep")
                   {
                        Child.gameObject.GetComponent<AudioSource>().volume =1;
                   }
               }
    }

    public void LevelSuccess()
    {
        print("=============LEVEL SUCCESS=============");
        gameState = GameState.LevelSuccess;
        

        // Rewards add up: levels 3 to 8 get 10000, level 5 gets 30000 more for 40000, and level 7
        // gets 50000 more for 60000.
        if(CurrentLevelNum!=1 && CurrentLevelNum!=2)
        {
          Currency.UpdateCoins(10000,false);
        }

        if(CurrentLevelNum==5)
        {
           Currency.UpdateCoins(30000,false);
        }

          if(CurrentLevelNum==7)
        {
           Currency.UpdateCoins(50000,false);
        }

        // Disables every direct child named "reversebeep", whereas StopReverseSound only mutes it.
        foreach (Transform Child in Bus.transform)
        {
            if(Child.name=="reversebeep")
            {
                Child.gameObject.SetActive(false);
            }
        }
        SirenSound.Stop();

        UI_Controller.Idle();
        UI_Controller.isBrake(true);
        GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelSuccess();
    }

    public void LevelFailed()
    {
        print("=============LEVEL FAILED=============");
        gameState = GameState.LevelFail;
        Map.SetActive(false);
        foreach (Transform Child in Bus.transform)
        {
            if(Child.name=="reversebeep")
            {
                Child.gameObject.SetActive(false);
            }
        }
        SirenSound.Stop();

        UI_Controller.Idle();
        UI_Controller.isBrake(true);
        GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelFail();
    }

    public void ShowTrafficText(float damage)
    {
        // Example: a slider at 1 hit for 0.3 drops to 0.7. Each hit shows TrafficText for 2 s, and
        // a value of 0 or less sets the crash text and fails the level.
        damageSlider.value = damageSlider.value - damage;
        TrafficText.SetActive(true);
        StartCoroutine("HideTrafficText");

        print("DAMAGE HIT");
        if(damageSlider.value <=0)
        {
            gameoverTextGM = "Bus Crashed";
            LevelFailed();
        }
   
    }

    IEnumerator HideTrafficText()
    {
        yield return new WaitForSeconds(2);
        TrafficText.SetActive(false);
    }
    void Update()
    {
    }
    public void ChangeCamTarget()
    {
        // Swaps between CamPos and the bus; from any other target it moves to CamPos.
        currentCamTarget = currentCamTarget == CamPos ? Bus : CamPos;
    }

    public void ChangeTargetCar()
    {
        Bus.SetActive(false);
        // Hides the old vehicle and advances to Cars and endpointsList at carIndex + 1, so both
        // need that entry; CarMain then gets Cars[carIndex] after the increment.
        Bus=Cars[carIndex+1];
        EndPoint = endpointsList[carIndex+1];
        carIndex++;
        EndPoint.SetActive(true);
        Car_Control.SelectCar(Car_Control.Cars[carIndex]);
        Bus.transform.FindChild("CamPos").localPosition = Vector3.zero;
        Bus.transform.FindChild("CamPos").localRotation = Quaternion.identity;
        AnimatedCam = Bus.transform.FindChild("SideCam").gameObject;
        Bus.SetActive(true);
        FollowHeli.GetComponent<MoveTowardsCar>().FollowObject = Bus;
        Bus.transform.FindChild("engineidle").gameObject.SetActive(true);
               
    }
}
