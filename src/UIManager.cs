using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the screens of a level: the gameplay UI, the success panel and the fail panel.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject weaponBtn, shieldBtn, hint, RadarCam;
    public GameObject GamePlayUI, LevelSuccessPanel, LevelFailPanel;
    public Text FailReasonText;

    public void EnableGamePlayUI()
    {
        GamePlayUI.SetActive(true);
    }

    public void DisableGamePlayUI()
    {
        GamePlayUI.SetActive(false);
    }

    public void ShowLevelSuccess()
    {
        DisableGamePlayUI();
        LevelSuccessPanel.SetActive(true);
    }

    public void ShowLevelFail()
    {
        DisableGamePlayUI();
        LevelFailPanel.SetActive(true);
        // The reason is GameManager's, in the scenes that have one.
        GameObject GM = GameObject.Find("GameManager");
        if (GM)
        {
            FailReasonText.text = GM.GetComponent<GameManager>().gameoverTextGM;
        }
    }
}
