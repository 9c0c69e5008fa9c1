/*
 * Runs a two-slot vehicle picker. Arrow buttons step currentLifterNum between 1 and 2 and trigger
 * a panel animation. They show a lock and a purchase prompt when that slot's LifterNUnlock pref is
 * 0. canPress blocks the arrows until RemoveTween is called. Selecting an unlocked slot saves it
 * as CurrentLifter and loads a scene chosen from CurrentLevel, and a completed purchase marks all
 * lifter prefs unlocked.
 */
using UnityEngine;
using System.Collections;
using SelteMex;
using GSSAndroidInApp;

public class LifterSelection : MonoBehaviour,IinAppPurchaseEvents {

    public GameObject lifterPanel;
    public GameObject rightBtn;
    public GameObject leftBtn;
    private AudioSource btnTap;
    public GameObject lockImage;
    public GameObject unlockAll;
    public GameObject loadingimage;

    public GameObject []indicators;

    private int currentLifterNum = 1;

    public bool canPress = true;
    void Start()
    {
        TenlogixAds.logScreen("Bus Selection");
        TenlogixAds.destroyBanners();
        btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        // Both reachable slots are marked unlocked on every start.
        PlayerPrefs.SetInt("Lifter1Unlock", 1);
        PlayerPrefs.SetInt("Lifter2Unlock", 1);
        StartCoroutine("Blink");
        if (GameObject.Find("BGsound"))
        {
            GameObject.Find("BGsound").transform.position = GameObject.Find("Main Camera").transform.position;
        }
    }

    /// <summary>
    /// Toggles every indicator each half second and then restarts itself, so the blinking lasts as
    /// long as the object is active.
    /// </summary>
    IEnumerator Blink()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (GameObject indicator in indicators)
        {
            indicator.SetActive(!indicator.activeSelf);
        }
        StartCoroutine("Blink");
    }

    void Update()
    {
    }
    public void RightBtnPressed()
    {
        // The tap sound plays even while canPress blocks the move.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        if (canPress)
        {
            canPress = false;
            leftBtn.SetActive(true);
            lifterPanel.GetComponent<Animator>().SetBool("Right", true);
            currentLifterNum++;
            // A missing unlock pref reads as 0, which counts as locked.
            if (PlayerPrefs.GetInt("Lifter" + currentLifterNum + "Unlock", 0) == 0)
            {
                lockImage.SetActive(true);
                unlockAll.SetActive(true);
            }
            else
            {
                lockImage.SetActive(false);
                unlockAll.SetActive(false);
            }
            // Hiding the right arrow at slot 2 keeps currentLifterNum within 1 to 2.
            if (currentLifterNum == 2)
            {
                rightBtn.SetActive(false);
            }
        }
      
    }

    public void LeftButtonPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        if (canPress)
        {
            canPress = false;
            rightBtn.SetActive(true);
            lifterPanel.GetComponent<Animator>().SetBool("Left", true);
            currentLifterNum--;
            if (PlayerPrefs.GetInt("Lifter" + currentLifterNum + "Unlock", 0) == 0)
            {
                lockImage.SetActive(true);
                unlockAll.SetActive(true);
            }
            else
            {
                lockImage.SetActive(false);
                unlockAll.SetActive(false);
            }
            if (currentLifterNum == 1)
            {
                leftBtn.SetActive(false);
            }
        }
      
    }

    public void SelectBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        print(currentLifterNum);
        if(PlayerPrefs.GetInt("Lifter" + currentLifterNum + "Unlock", 0) == 1)
        {
            PlayerPrefs.SetInt("CurrentLifter", currentLifterNum);
            loadingimage.SetActive(true);
            // LevelSelection.NextBtnPressed writes CurrentLevel 7 for level button 5 (5 + 2), and
            // that value goes to build index 4. Every other value goes to 3.
            if (PlayerPrefs.GetInt("CurrentLevel", 1) == 7)
            {
                Application.LoadLevel(4);
            }
            else
            {
                Application.LoadLevel(3);
            }
        }
    }
    /// <summary>
    /// Reopens the arrows and removes the panel's TweenRotation component.
    /// </summary>
    public void RemoveTween()
    {
        canPress = true;
        Destroy(lifterPanel.GetComponent<TweenRotation>());
    }

    public void UnlockAllBtnPressed()
    {
        AndroidInAppPurchases.PurchaseItem("com.gv.offroad.tourist.busdriver.unlockall", this);
    }
    /// <summary>
    /// Unlocks slots 1 to 3 whatever id arrives, then hides the lock prompt.
    /// </summary>
    public void PurchaseSuccessful(string id)
    {
        print("PPPPPPPS SSS S S S ");
        PlayerPrefs.SetInt("Lifter1Unlock", 1);
        PlayerPrefs.SetInt("Lifter2Unlock", 1);
        PlayerPrefs.SetInt("Lifter3Unlock", 1);
        lockImage.SetActive(false);
        unlockAll.SetActive(false);
    }
}
