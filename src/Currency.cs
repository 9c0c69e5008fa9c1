using UnityEngine;

/// <summary>
/// The player's coins, kept in PlayerPrefs "Coins".
/// </summary>
public static class Currency
{
    public static void UpdateCoins(int amount, bool deduct)
    {
        PlayerPrefs.SetInt("Coins", GetCoinAmount() + (deduct ? -amount : amount));
    }

    public static int GetCoinAmount()
    {
        return PlayerPrefs.GetInt("Coins", 0);
    }
}
