/*
 * Drives a level selection screen with two pickers. One is a carousel of level images, stepped
 * with arrow buttons and loaded by build index. The other is a grid of numbered buttons whose
 * names choose the objective text and the scene loaded after a two-second delay. Progress is kept
 * in PlayerPrefs: UnlockedLevel caps the carousel, LevelSelected restores its position, and
 * CurrentLevel is written for later scenes. Coins are spent to unlock buttons and are granted by a
 * rewarded video or by the static UpdateCoinsText, whose flag Update turns into a delayed grant.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SelteMex;

public class LevelSelection : MonoBehaviour, IuserInIcentivizedCallback {

    public GameObject LevelBtnParent;
    private GameObject[] LevelButtons;
    private int UnlockedLevel;
    private AudioSource btnTap;
    public GameObject loadingimage;

    public GameObject MainCamera;
    private GameObject BGSound;

    private int LeveltoLoad;

    public Texture[] selectedLevelTextures;

    public Text CoinsText;

    private bool isSelected;

    public Text ObjText;
    /// <summary>
    /// Set by UpdateCoinsText and cleared by Update, so several sets before one frame yield only
    /// one coin grant.
    /// </summary>
    public static bool canCheckText;

    public GameObject LevelImage;
    public Texture[] LevelTextures;
    /// <summary>
    /// Carousel position runs from 1 to 10, and LevelTextures is read at currentIndex - 1, so that
    /// array needs ten entries.
    /// </summary>
    public int currentIndex = 1;
    public Button LeftBtn;
    public Button RightBtn;
    public Text LevelText;

    private GameObject lastSelected;
    private Texture lastSelectText;

    /// <summary>
    /// Static copy of CoinsText so the static coin path can reach the label; it is assigned in
    /// Start, so Addcoins relies on a Start having run.
    /// </summary>
    static Text staticCoinsText = null;

    void Awake()
    {
    }

    void Start()
    {
        Time.timeScale = 1;
        staticCoinsText = CoinsText;
        UnlockLevelList.initialize();
        TenlogixAds.logScreen("Level Selection");
        BGSound = GameObject.Find("BGsound");
        if (BGSound)
        {
            BGSound.transform.position = MainCamera.transform.position;
        }


        btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        UnlockedLevel = PlayerPrefs.GetInt("UnlockedLevel", 1);

        AlternateAdCall.CallInterstitialAd("LevelSelection");
        TenlogixAds.getBanner("LevelSelection", 1, true);

        // With only the first level unlocked, both arrows start disabled.
        if(PlayerPrefs.GetInt("UnlockedLevel", 1)==1)
        {
            RightBtn.interactable = false;
            LeftBtn.interactable = false;
        }

        // Resumes one past the last launched level: LevelSelected 3 gives currentIndex 4, texture
        // 3 and text 4/10. At LevelSelected 9 or more the sum is not below 10, so currentIndex
        // keeps its serialized value.
        if (PlayerPrefs.GetInt("LevelSelected", 1) + 1 < 10)
        {
            currentIndex = PlayerPrefs.GetInt("LevelSelected", 1) + 1;
            LevelImage.GetComponent<RawImage>().texture = LevelTextures[currentIndex-1];
            LevelText.text = currentIndex.ToString() + "/" + 10;
        }
    }
    void Update()
    {
        if (canCheckText)
        {
            canCheckText = false;
            StartCoroutine("Addcoins");
        }
    }

    public void LevelSelectBtnPressed(GameObject levelObject)
    {
        isSelected = true;
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }

        // The button's GameObject name must be a plain integer within selectedLevelTextures, or
        // int.Parse throws.
        LeveltoLoad = int.Parse(levelObject.name);
        print(LeveltoLoad);

        // Puts the previous button's own texture back before this one is swapped to its
        // highlighted version, so only one button shows highlighted.
        if (lastSelected)
        {
            lastSelected.GetComponent<RawImage>().texture = lastSelectText;
        }
        lastSelectText = levelObject.GetComponent<RawImage>().texture;
        lastSelected= levelObject;
        levelObject.GetComponent<RawImage>().texture = selectedLevelTextures[LeveltoLoad-1];


        // Values outside 1 to 6 leave the previous objective text in place.
        switch (LeveltoLoad)
        {
            case 1:
                ObjText.text = "Drive the Taxi in the City and Complete the tasks";
                break;
            case 2:
                ObjText.text = "Fly the Airplane to the Destination";
                break;
            case 3:
                ObjText.text = "Drive the Bus Sea Port across the Hill Road";
                break;
            case 4:
                ObjText.text = "Take the Ship to the Other Port";
                break;
            case 5:
                ObjText.text = "Drive the Jeep through the Jungle and Reach the Train Station";
                break;
            case 6:
                ObjText.text = "Move the Train to the other Station within the Speed Limit";
                break;

        }
    }

    public void NextBtnPressed()
    {
        if (isSelected)
        {
            TenlogixAds.destroyBanners();
            // Stores LeveltoLoad + 2, so button 3 writes CurrentLevel 5 and button 5 writes 7.
            // Button 1 leaves the stored value untouched.
            if (LeveltoLoad > 1)
            {
                print("GREATER");
                PlayerPrefs.SetInt("CurrentLevel", LeveltoLoad + 2);
            }

            loadingimage.SetActive(true);
            // Invoke finds LOADD by its name, so renaming the method stops the load.
            Invoke("LOADD",2f);
        }
    }

    void LOADD()
    {
        // Buttons 1, 3 and 5 share one scene, while 2, 4 and 6 each have their own. Any other
        // value loads nothing and leaves the loading image up.
        if (LeveltoLoad == 1 || LeveltoLoad == 3 || LeveltoLoad == 5)
        {
            Application.LoadLevel("scene for edy");
        }
        else if (LeveltoLoad == 2)
        {
            Application.LoadLevel("PlaneScene");
        }
        else if (LeveltoLoad == 4)
        {
            Application.LoadLevel("BoatScene");
        }
        else if (LeveltoLoad == 6)
        {
            Application.LoadLevel("Level3");
        }
        
    }

    public void BackBtnPressed()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        TenlogixAds.destroyBanners();
        Application.LoadLevel(0);
    }

    public void SelectLevel()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            btnTap.Play();
        }
        TenlogixAds.destroyBanners();
        // Saved so that the next Start places the carousel one past this index.
        PlayerPrefs.SetInt("LevelSelected", currentIndex);
        loadingimage.SetActive(true);
        StartCoroutine(loadingLevel(currentIndex));
    }

    IEnumerator loadingLevel(int index)
    {
        yield return new WaitForSeconds(2);
        // Loads the build index held in currentIndex when the wait ends; the index parameter is
        // not read.
        Application.LoadLevel(currentIndex);
    }


        public void RightBtnPressed()
        {
            // Never moves past the UnlockedLevel pref: with 3 unlocked and currentIndex 3, 4 > 3
            // returns without moving.
            if (currentIndex + 1 > PlayerPrefs.GetInt("UnlockedLevel", 1))
            {
                return;
            }
            if (currentIndex + 1 <= 10)
            {
                currentIndex++;
            }
            else
            {
                return;
            }
            MoveLevelImage();
            // The arrows stay off until RemoveTweenn runs at the end of the return slide, so a
            // second press cannot start a slide mid-animation.
            LeftBtn.interactable = false;
            RightBtn.interactable = false;
        }
        public void LeftBtnPressed()
        {
            if (currentIndex - 1 >= 1)
            {
                currentIndex--;

            }
            else
            {
                return;
            }
            MoveLevelImage();
            LeftBtn.interactable = false;
            RightBtn.interactable = false;
            
        }
        void MoveLevelImage()
        {
            // Drops the last slide's RemoveTweenn, which would turn the arrows on mid-slide.
            LevelImage.GetComponent<TweenPosition>().onFinished.Clear();
            LevelImage.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(this, "RemoveTweenMoveBack"));
             LevelImage.GetComponent<TweenPosition>().PlayForward();
        }
        /// <summary>
        /// Runs when the forward slide ends. It swaps the texture and counter while the image is
        /// moved away, then slides it back with RemoveTweenn queued for the return.
        /// </summary>
        void RemoveTweenMoveBack()
        {
            LevelImage.GetComponent<TweenPosition>().onFinished.Clear();

            LevelImage.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(this, "RemoveTweenn"));
            LevelImage.GetComponent<RawImage>().texture = LevelTextures[currentIndex - 1];
            LevelText.text = currentIndex + "/" + 10;
            LevelImage.GetComponent<TweenPosition>().PlayReverse();
        }
        void RemoveTweenn()
        {
            LeftBtn.interactable = true;
            RightBtn.interactable = true;

        }

        public void UnlockLevel(GameObject levelObj)
        {
            // The price is parsed from the text of the child unlock/cost, which must be an
            // integer. With too few coins nothing changes.
            int levelPrice =int.Parse( levelObj.transform.FindChild("unlock").FindChild("cost").GetComponent<Text>().text);
            if (Currency.GetCoinAmount() >= levelPrice)
            {
                levelObj.GetComponent<Button>().interactable = true;
                levelObj.transform.FindChild("unlock").gameObject.SetActive(false);
                // Called with true after the balance check, while the coin grants in this class
                // call it with false.
                Currency.UpdateCoins(levelPrice, true);
                CoinsText.text = Currency.GetCoinAmount().ToString();
                // The level number comes from the button's name, as in LevelSelectBtnPressed.
                UnlockLevelList.AddNewLeveltoList(int.Parse(levelObj.name));
            }
        }

        public void CallVdoAd()
        {
            SelteMex.TenlogixAds.showVideoAd(this);
        }
        /// <summary>
        /// Rewarded video callback: grants 2500 coins and returns to build index 0.
        /// </summary>
        public void incentivizeUsers()
        {
            Currency.UpdateCoins(2500, false);
            Application.LoadLevel(0);
        }

        /// <summary>
        /// Five seconds after UpdateCoinsText is called, adds 5000 coins and shows them on the coin
        /// text, staticCoinsText.
        /// </summary>
        IEnumerator Addcoins()
        {
            yield return new WaitForSeconds(5f);

            Currency.UpdateCoins(5000, false);
            staticCoinsText.text = Currency.GetCoinAmount().ToString();
        }
        /// <summary>
        /// Only raises canCheckText, so nothing is granted unless a LevelSelection instance is
        /// running Update.
        /// </summary>
        public static void UpdateCoinsText()
        {
            canCheckText = true;
        }
}
