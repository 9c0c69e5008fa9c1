/*
 * Spawns the prisoners of a level over time and sets each one's combat and movement from a
 * difficulty and level-number table. Awake fixes the difficulty, reads the chosen level from
 * PlayerPrefs and sets up the player's weapon and UI buttons. Start collects the tagged spawn
 * markers, sizes the wave through PrisonersPositions and launches one delayed coroutine per
 * prisoner. Each coroutine runs PrisonersPositions again, so every prisoner gets a freshly rolled
 * marker, position and patrol flag; it then instantiates the prisoner, registers it on the
 * player's radar and applies cooldown, speed, weapon and follow target. The first coroutine to
 * finish its delay also creates the police once, and later prisoners link to that shared police
 * array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The fields below are shared by all spawn coroutines, so a value set by one run of
/// PrisonersPositions stays in place until the next run overwrites it.
/// </summary>
public class GeneratePrisoners : MonoBehaviour
{
    /// <summary>
    /// Must carry ActiveWeapon, Radar and HeroCtrl components, all fetched with GetComponent during
    /// setup and spawning.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// Template cloned for every prisoner. Its y position also places the police and the Medium and
    /// Hard spawns, and its rotation places the police. Clones need NavAgentMove, NavMeshAgent,
    /// AIEnemyHit, RandomIdleAnim and ActiveWeapon components.
    /// </summary>
    public GameObject prisoner;
    /// <summary>
    /// Template for police. Clones need at least two children plus HeroCamera and HeroCtrl
    /// components, all of which are switched off after spawning.
    /// </summary>
    public GameObject policeMan;
    /// <summary>
    /// A scene object, not a template. It is activated in place on level 8, and its attack cooldown
    /// is rewritten on every spawn whatever the level.
    /// </summary>
    public GameObject Gangster;
    /// <summary>
    /// The Inspector value is used only when the table has no case for the level; otherwise
    /// PrisonersPositions overwrites it before Start loops over it.
    /// </summary>
    public int prisonersCount;
    /// <summary>
    /// Read from the PlayerPrefs key LevelSelected in Awake, defaulting to 1 when nothing is
    /// stored.
    /// </summary>
    public int levelNumber;
    /// <summary>
    /// Not every table case sets every flag, so a flag a case leaves out keeps its default false
    /// for that level.
    /// </summary>
    bool isPoliceAvail;
    bool prisonhasBat;
    bool hasShield;
    bool canPatrol;

    /// <summary>
    /// Markers tagged PrisonerPosition. PrisonersPositions picks index 0 to 2, so the scene needs
    /// at least three of them.
    /// </summary>
    GameObject[] ReferenceObject;

    int prisonerGenCount = 0; // Counts number of prisoner spawn


    public RuntimeAnimatorController easyLevelAnimator;

    /// <summary>
    /// Public; set to false whenever police are spawned.
    /// </summary>
    public bool CanDie = true;
    /// <summary>
    /// The Easy table's cooldown, copied onto each Easy prisoner's AIEnemyHit; Medium and Hard use
    /// fixed values instead.
    /// </summary>
    float attackCooldown;

    /// <summary>
    /// Static, so the difficulty is shared by every instance and readable from other classes
    /// without a reference.
    /// </summary>
    public static GameLevel currentGameLevel;

    /// <summary>
    /// Shows kills against the wave size, e.g. 0 / 5, and is written once in Start.
    /// </summary>
    public Text PrisonerCountText;

    public GameObject LevelEndCollider;

    /// <summary>
    /// Number of police to spawn; compared with prisonersCount to choose how prisoners are paired
    /// with police.
    /// </summary>
    int policeCount;
    /// <summary>
    /// Becomes true at the end of the first spawn to finish, so police are created only once per
    /// level.
    /// </summary>
    bool isPoliceCreated;
    /// <summary>
    /// Set by Medium and Hard levels 5 to 8; it gates both police creation and the choice of follow
    /// targets.
    /// </summary>
    bool canCreatePolice;
    /// <summary>
    /// Read only for level 1, where it overrides the patrol-based enable of NavAgentMove.
    /// </summary>
    bool canNavAgentMove;
    bool canAIEnemyHit;

    /// <summary>
    /// Each tier selects its own case block in PrisonersPositions and its own cooldowns in the
    /// spawn coroutine.
    /// </summary>
    public enum GameLevel
    {
        Easy,
        Medium,
        Hard
    }

    /// <summary>
    /// Runs before Start, so the level number and difficulty are ready before the spawn table is
    /// read. Time.timeScale is reset to 1 because the spawn delays use scaled-time WaitForSeconds.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1;
        levelNumber = PlayerPrefs.GetInt("LevelSelected", 1);
        // The difficulty is always set to Easy here, so the two checks below switch the weapon
        // button on and the shield button off.
        currentGameLevel = GameLevel.Easy;

        // Enable weapons on easy mode
        
        if(currentGameLevel == GameLevel.Easy)
            GameObject.Find("UIManager").GetComponent<UIManager>().weaponBtn.SetActive(true);

        // Disable shield on easy and medium mode
        if (currentGameLevel == GameLevel.Easy || currentGameLevel == GameLevel.Medium)
            GameObject.Find("UIManager").GetComponent<UIManager>().shieldBtn.SetActive(false);

        print("CURRENT MODE" + currentGameLevel + "CURRENT LEVEL NUM: " + levelNumber);
        // Runs after the difficulty is set, because CheckCurrentWeapons switches on
        // currentGameLevel.
        CheckCurrentWeapons();
    }


    void Start()
    {
        // Must be filled before PrisonersPositions, which indexes this array.
        ReferenceObject = GameObject.FindGameObjectsWithTag("PrisonerPosition");

        // Called here to size the wave, because prisonersCount must be set before the loop below;
        // each spawn coroutine calls it again for its own position.
        PrisonersPositions();
        // Index 0 gets the shortest possible delay; the rest get random delays from 0.1 to 15
        // seconds, so they can finish in any order.
        StartCoroutine(GeneratePrisonersPrefab(0, 0.1f));
        // Starts at 1 because index 0 was started above; with prisonersCount 5 this starts indices
        // 1 to 4.
        for (int i = 1; i < prisonersCount; i++)
        {
            StartCoroutine(GeneratePrisonersPrefab(i, Random.Range(0.1f, 15.0f)));
        }
        // prisonerDeathCount is a static on HealthScript; for a fresh count on Easy level 1 this
        // reads 0 / 3.
        PrisonerCountText.text = HealthScript.prisonerDeathCount + " / " + prisonersCount;

    }

    // Randomly generates prisoners in the distance
    Vector3 positionPrisoners;
    /// <summary>
    /// Outputs of PrisonersPositions that the spawn coroutine reads straight after each call.
    /// Coroutines resume one at a time on the main thread, so a spawn uses its own values before
    /// any other spawn overwrites them.
    /// </summary>
    Quaternion rotationPrisoner;
    int markerIndex;
    GameObject[] TempPolice;
    /// <summary>
    /// Rebuilt with prisonersCount slots on every spawn, so after a spawn it holds only that
    /// spawn's prefab, at its PrefabIndex.
    /// </summary>
    GameObject[] spawnedPrisoners;
    int policeIndex;
    int count;
    /// <summary>
    /// Applies the case for the current difficulty and levelNumber: wave size, behaviour flags,
    /// cooldown and one spawn position. Levels outside 1 to 9 on Easy, or 1 to 8 on Medium and
    /// Hard, fall to the default case and change nothing.
    /// </summary>
    private void PrisonersPositions()
    {
        // Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2.
        markerIndex = Random.Range(0, 3);

        if (currentGameLevel == GameLevel.Easy)
        {
            // Easy cases scatter prisoners along x. Unity's float Random.Range returns a value
            // between its two bounds, so a marker at x = 10 puts the prisoner between 3 and 10,
            // with the marker's y, z and rotation.
            switch (levelNumber)
            {
                case 1:
                    prisonersCount = 3;
                    canNavAgentMove = true;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    attackCooldown = 3.0f;
                    break;
                // canPatrol is never set for levels 1 and 2, so it stays false. Level 2 prisoners
                // therefore get NavAgentMove disabled, while level 1 turns it back on through
                // canNavAgentMove.
                case 2:
                    prisonersCount = 3;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    attackCooldown = 3.0f;
                    break;
                case 3:
                    prisonersCount = 4;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    // Gives one chance in three of no patrol: Random.Range(0, 3) yields 0, 1 or 2,
                    // and only 0 means false.
                    canPatrol = Random.Range(0, 3) == 0 ? false : true;
                    attackCooldown = 2.5f;
                    break;
                case 4:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    attackCooldown = 2.5f;
                    canPatrol = Random.Range(0, 3) == 0 ? false : true;
                    hasShield = false;
                    break;
                case 5:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    hasShield = false;
                    // Random.Range(0, 2) yields 0 or 1, so patrol is an even chance, rolled again
                    // for each prisoner.
                    canPatrol = Random.Range(0, 2) == 0 ? false : true;
                    attackCooldown = 2.5f;
                    break;
                case 6:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    prisonhasBat = false;
                    hasShield = false;
                    canPatrol = Random.Range(0, 2) == 0 ? false : true;
                    attackCooldown = 2.0f;
                    break;

                case 7:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    prisonhasBat = false;
                    hasShield = false;
                    canPatrol = Random.Range(0, 2) == 0 ? false : true;
                    attackCooldown = 2.5f;
                    break;
                case 8:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    canPatrol = Random.Range(0, 2) == 0 ? false : true;
                    attackCooldown = 2.0f;
                    break;
                case 9:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x - 7.0f), ReferenceObject[markerIndex].transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    rotationPrisoner = ReferenceObject[markerIndex].transform.rotation;
                    canPatrol = Random.Range(0, 2) == 0 ? false : true;
                    attackCooldown = 2.0f;
                    break;
                default:
                    break;
            }
        }
        else if (currentGameLevel == GameLevel.Medium)
        {
            // Medium and Hard cases put prisoners exactly on the marker's x and z, at the prisoner
            // template's own y. They do not set rotationPrisoner, so it keeps whatever value it
            // last held.
            switch (levelNumber)
            {
                case 1:
                    prisonersCount = 1;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);

                    // Show hint tip on level 1 & 2
                    GameObject.Find("UIManager").GetComponent<UIManager>().hint.SetActive(true);
                    break;
                case 2:
                    prisonersCount = 1;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);

                    // Show hint tip on level 1 & 2
                    GameObject.Find("UIManager").GetComponent<UIManager>().hint.SetActive(true);
                    break;
                case 3:
                    prisonersCount = 5;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    break;
                case 4:
                    prisonersCount = 8;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = false;
                    break;
                case 5:
                    prisonersCount = 4;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    // Levels 5 to 7 turn on police. Here there are 4 prisoners and 2 police, so
                    // the spawn coroutine pairs prisoners with police by even and odd index.
                    canCreatePolice = true;
                    policeCount = 2;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    isPoliceAvail = true;
                    hasShield = true;
                    break;
                // 4 police for 4 prisoners, so each prisoner follows the police with its own
                // index.
                case 6:
                    prisonersCount = 4;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = true;
                    policeCount = 4;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    isPoliceAvail = true;
                    prisonhasBat = false;
                    hasShield = false;
                    break;
                case 7:
                    prisonersCount = 6;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = true;
                    policeCount = 6;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    isPoliceAvail = true;
                    prisonhasBat = false;
                    hasShield = false;
                    break;
                // The spawn coroutine also activates the Gangster for level 8, checking
                // levelNumber on every difficulty.
                case 8:
                    prisonersCount = 2;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = false;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    break;
                default:
                    break;
            }
        }
        else if (currentGameLevel == GameLevel.Hard)
        {
            // Every Hard case sets hasShield, so each spawn calls ShowShield on the player.
            switch (levelNumber)
            {
                case 1:
                    prisonersCount = 1;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = true;

                    // Show hint tip on level 1 & 2
                    GameObject.Find("UIManager").GetComponent<UIManager>().hint.SetActive(true);
                    break;
                case 2:
                    prisonersCount = 3;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = true;

                    // Show hint tip on level 1 & 2
                    GameObject.Find("UIManager").GetComponent<UIManager>().hint.SetActive(true);
                    break;
                case 3:
                    prisonersCount = 7;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = true;
                    break;
                case 4:
                    prisonersCount = 12;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = true;
                    break;
                // Six prisoners and two police: indices 0, 2 and 4 follow police 0, and 1, 3 and 5
                // follow police 1.
                case 5:
                    prisonersCount = 6;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = true;
                    policeCount = 2;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);

                    isPoliceAvail = true;
                    hasShield = true;
                    break;
                case 6:
                    prisonersCount = 8;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = true;
                    policeCount = 8;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    isPoliceAvail = true;
                    // Hard levels 6 and 7 are the only cases that give prisoners a baton.
                    prisonhasBat = true;
                    hasShield = true;
                    break;
                // policeCount equals prisonersCount (10), so each prisoner i follows police i.
                case 7:
                    prisonersCount = 10;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = true;
                    policeCount = 10;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    isPoliceAvail = true;
                    prisonhasBat = true;
                    hasShield = true;
                    break;
                case 8:
                    prisonersCount = 6;
                    canNavAgentMove = false;
                    canAIEnemyHit = true;
                    canCreatePolice = false;
                    positionPrisoners = new Vector3(ReferenceObject[markerIndex].transform.position.x, prisoner.transform.position.y, ReferenceObject[markerIndex].transform.position.z);
                    hasShield = true;
                    break;
                default:
                    break;
            }
        }
    }

    // Create a Delay before each spawn of prisoner
    IEnumerator GeneratePrisonersPrefab(int PrefabIndex, float time)
    {
        // The delay runs in scaled time, which is why Awake resets timeScale.
        yield return new WaitForSeconds(time);
        prisonerGenCount += 1;

        // The buzzer restarts only when it is silent, so overlapping spawns do not cut it off
        // partway through.
        if (!GameObject.Find("Audios").transform.FindChild("Buzzer").GetComponent<AudioSource>().isPlaying)
            GameObject.Find("Audios").transform.FindChild("Buzzer").GetComponent<AudioSource>().Play();

        // Rolled again for each spawn, so each prisoner takes a new marker, position and patrol
        // flag. The police below also use the markerIndex rolled here.
        PrisonersPositions();


        if (hasShield) {
            Player.GetComponent<ActiveWeapon>().ShowShield();
        }

        // Integer overload of Random.Range, so the speed is 2 or 3, never 4 or a fraction.
        float prisonerSpeed = Random.Range(2, 4);
        // Must be sized before it is indexed with PrefabIndex, which runs up to prisonersCount -
        // 1.
        spawnedPrisoners = new GameObject[prisonersCount];

        GameObject prefab = Instantiate(prisoner, positionPrisoners, rotationPrisoner) as GameObject;
        // The prisoner is registered on the radar before it is switched on below.
        Player.GetComponent<Radar>().createRadarObjects(prefab);

        // Add prisoner to array
        spawnedPrisoners[PrefabIndex] = prefab;
        #region Create Police

        // Runs only for the first spawn to finish its delay, since isPoliceCreated is set at the
        // end of this coroutine. TempPolice is then shared by all later spawns.
        if (!isPoliceCreated)
        {
            if (canCreatePolice)
            {
                TempPolice = new GameObject[policeCount];
                for (int i = 0; i < policeCount; i++)
                {
                    // Police are scattered over a 22 by 22 square from the current marker. A
                    // marker at (0, y, 0) gives x from 0 to 22 and z from -22 to 0. Height and
                    // rotation come from the prisoner template.
                    GameObject police = Instantiate(policeMan, new Vector3(Random.Range(ReferenceObject[markerIndex].transform.position.x, ReferenceObject[markerIndex].transform.position.x + 22), prisoner.transform.position.y, Random.Range(ReferenceObject[markerIndex].transform.position.z, ReferenceObject[markerIndex].transform.position.z - 22)), prisoner.transform.rotation) as GameObject;
                    TempPolice[i] = police;

                    // Clones are activated explicitly, then two children and the HeroCamera and
                    // HeroCtrl components are switched off. The child order must match the HUD and
                    // Detector layout noted here.
                    police.SetActive(true);
                    police.transform.GetChild(0).gameObject.SetActive(false); // HUD
                    police.transform.GetChild(1).gameObject.SetActive(false); // Detector
                    police.GetComponent<HeroCamera>().enabled = false;
                    police.GetComponent<HeroCtrl>().enabled = false;
                    CanDie = false;
                }
            }
        }

        // Pairs prisoners with police. Equal counts give one police per prisoner by index. More
        // than one police otherwise alternates between police 0 and 1 by even and odd index. A
        // single police is followed by every prisoner in the array.
        if (canCreatePolice && policeCount == prisonersCount)
        {
            print("EQUAL");
            spawnedPrisoners[PrefabIndex].GetComponent<NavAgentMove>().FollowObject = TempPolice[PrefabIndex];
        }
        else if (canCreatePolice && policeCount > 1)
        {
            print("GREATER");
            if (isPoliceAvail)
            {
                // For example, PrefabIndex 3 gives 3 % 2 = 1, so it follows TempPolice[1]. Only
                // the first two police are ever used in this branch.
                if (PrefabIndex % 2 == 0)
                {
                    spawnedPrisoners[PrefabIndex].GetComponent<NavAgentMove>().FollowObject = TempPolice[0];
                }
                else
                {
                    spawnedPrisoners[PrefabIndex].GetComponent<NavAgentMove>().FollowObject = TempPolice[1];
                }
            }
        }
        else if (canCreatePolice)
        {
            print("OTHER");
            if (isPoliceAvail)
            {
                // The null check skips empty slots, since the array holds only the prefab stored
                // by this spawn.
                foreach (GameObject item in spawnedPrisoners)
                {
                    if (item != null)
                    {
                        item.GetComponent<NavAgentMove>().FollowObject = TempPolice[0];
                    }
                }
            }
        }
        #endregion

        // The idle animation depends on levelNumber alone, so levels 1 to 4 use it on every
        // difficulty.
        if (levelNumber == 1 || levelNumber == 2 || levelNumber == 3 || levelNumber == 4)
        {
            prefab.GetComponent<RandomIdleAnim>().enabled = true;
        }


        // Create Gangster diguised as police
        if (levelNumber == 8)
        {
            // Runs on every spawn of a level 8 wave; activating it and setting its speed again
            // changes nothing further.
            Gangster.SetActive(true);
            Gangster.GetComponent<NavMeshAgent>().speed = 6.0f;
        }

        // Set only after the police block, so the first spawn to finish both creates the police
        // and pairs itself with them.
        isPoliceCreated = true;
        prefab.SetActive(true);
        // Every table case sets canAIEnemyHit to true, so prisoners can attack whenever a case
        // matched the level.
        prefab.GetComponent<AIEnemyHit>().enabled = canAIEnemyHit;

        print("PATROL " + canPatrol);
        // The patrol flag sets both isPatrol and the component's enabled state, so a prisoner that
        // does not patrol has no running NavAgentMove.
        prefab.GetComponent<NavAgentMove>().isPatrol = canPatrol;
        prefab.GetComponent<NavAgentMove>().enabled = canPatrol;

        // Level 1 overrides the patrol result on any difficulty. On Easy level 1 canNavAgentMove
        // is true, so its prisoners move even though canPatrol was never set.
        if (levelNumber == 1)
        {
            prefab.GetComponent<NavAgentMove>().enabled = canNavAgentMove;
        }
 

        // Easy uses the per-level cooldown from the table; Medium and Hard use fixed prisoner
        // cooldowns. The Gangster's cooldown is set on every spawn, even while it stays inactive.
        switch (currentGameLevel)
        {
            case GameLevel.Easy:
                prefab.GetComponent<AIEnemyHit>().attackCoolDown = attackCooldown;
                Gangster.GetComponent<AIEnemyHit>().attackCoolDown = 3.0f;
                break;
            case GameLevel.Medium:
                prefab.GetComponent<AIEnemyHit>().attackCoolDown = 2.5f;
                Gangster.GetComponent<AIEnemyHit>().attackCoolDown = 2.0f;
                break;
            case GameLevel.Hard:
                prefab.GetComponent<AIEnemyHit>().attackCoolDown = 2.0f;
                Gangster.GetComponent<AIEnemyHit>().attackCoolDown = 1.5f;
                break;
            default:
                prefab.GetComponent<AIEnemyHit>().attackCoolDown = 2.0f;
                Gangster.GetComponent<AIEnemyHit>().attackCoolDown = 3.0f;
                break;
        }
        // The NavMeshAgent gets the speed of 2 or 3 rolled at the start of this spawn.
        prefab.GetComponent<NavMeshAgent>().speed = prisonerSpeed;

        // Prisoners with baton
        if (prisonhasBat)
        {
            prefab.GetComponent<ActiveWeapon>().ChangeEnemyWeaponState();
        }

    }

    // Change current weapon into fist, pistol and baton
    void CheckCurrentWeapons()
    {
        // All three difficulties do the same thing: start HeroCtrl's NextWeapon coroutine by name
        // and show the active weapon. Any other value does nothing.
        switch (currentGameLevel)
        {
            case GameLevel.Easy:
                {
                    Player.GetComponent<HeroCtrl>().StartCoroutine("NextWeapon");
                    Player.GetComponent<ActiveWeapon>().ShowWeapon();
                    break;
                }
            case GameLevel.Medium:
                {
                    Player.GetComponent<HeroCtrl>().StartCoroutine("NextWeapon");
                    Player.GetComponent<ActiveWeapon>().ShowWeapon();
                    break;
                }
            case GameLevel.Hard:
                {
                    Player.GetComponent<HeroCtrl>().StartCoroutine("NextWeapon");
                    Player.GetComponent<ActiveWeapon>().ShowWeapon();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Numbers of prisoners to kill per current level 
    /// </summary>
    void NumbersOfPrisoners()
    {
        // Sets a fixed count of 1, replacing any table value if called after PrisonersPositions.
        prisonersCount = 1;
    }

    void Update()
    {
        // Logs every frame. FindGameObjectsWithTag returns only active objects, so prisoners that
        // are inactive or not yet spawned are not counted.
        print("Active Prisoners" + GameObject.FindGameObjectsWithTag("Prisoner").Length);
    }
}
