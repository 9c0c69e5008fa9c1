using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level's time limit: counts countDownSeconds down during play on GameManager's timeBar and
/// fails the level at zero. A limit of 0 means none.
/// </summary>
public class TimerScript : MonoBehaviour
{
    public int countDownSeconds;
    float timeLeft;
    GameManager GM;

    void Start()
    {
        GM = GetComponent<GameManager>();
        timeLeft = countDownSeconds;
    }

    void Update()
    {
        if (countDownSeconds == 0 || GM.gameState != GameManager.GameState.InGame)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        GM.timeBar.SetActive(true);
        GM.timeBar.GetComponent<Text>().text = Mathf.CeilToInt(timeLeft).ToString();
        if (timeLeft <= 0)
        {
            GM.gameoverTextGM = "Time Over";
            GM.LevelFailed();
        }
    }
}
