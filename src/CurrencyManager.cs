using UnityEngine;

public static class CurrencyManager
{
    // Adds to the stored barnacle total.
    public static void AddBarnacles(int barnacles)
    {
        PlayerPrefs.SetInt("barnacles", PlayerPrefs.GetInt("barnacles") + barnacles);
    }
}
