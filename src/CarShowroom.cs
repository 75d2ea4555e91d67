/*
 * Holds the selected car, unlock flags and coins; Awake loads Coins from PlayerPrefs, and each
 * decrease saves it.
 */
using UnityEngine;

public class CarShowroom : MonoBehaviour
{
    public int SelectedCar;
    public bool[] CarUnlocked;
    public int Coins;

    private void Awake()
    {
        Coins = PlayerPrefs.GetInt("Coins", Coins);
    }

    public void DecreaseCoin(int amount)
    {
        Coins -= amount;
        PlayerPrefs.SetInt("Coins", Coins);
    }
}
