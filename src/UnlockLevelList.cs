using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Levels bought with coins, kept in PlayerPrefs "UnlockedLevelsList" as "3,5,".
/// </summary>
public static class UnlockLevelList
{
    public static void AddNewLeveltoList(int level)
    {
        PlayerPrefs.SetString("UnlockedLevelsList", PlayerPrefs.GetString("UnlockedLevelsList", "") + level + ",");
    }

    // Unlocks again, on the level menu, the button named by each level bought.
    public static void initialize()
    {
        foreach (string level in PlayerPrefs.GetString("UnlockedLevelsList", "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            GameObject levelObj = GameObject.Find(level);
            if (levelObj)
            {
                levelObj.GetComponent<Button>().interactable = true;
                levelObj.transform.FindChild("unlock").gameObject.SetActive(false);
            }
        }
    }
}
