/*
 * Holds every stored setting in PlayerPrefs under one key constant each, with a getter and setter
 * per setting. Flags are stored as 1 or 0, so a missing flag key reads as false. SetInitialValues
 * writes defaults for absent keys, which makes the tutorial start on. The high score is kept as
 * text.
 */
using UnityEngine;

/// <summary>
/// Every stored setting goes through here, over PlayerPrefs.
/// </summary>
public static class PlayerPrefsManager
{
    const string USE_GYRO = "use_gyro";
    const string MUTE_SOUND = "mute_sound";
    const string HIGH_SCORE = "high_score";
    const string CHARACTER_MODEL = "character_model";
    const string CHARACTER_TEXTURE = "character_texture";
    const string TUTORIAL_ACTIVE = "tutorial_active";
    /// <summary>
    /// This key is only written here; no reader of it is in this class.
    /// </summary>
    const string AUTOMATIC_SIGN_IN = "automatic_sign_in";

    // Writes each default whose key is absent; the sign-in key stays absent until the player answers.
    public static void SetInitialValues()
    {
        if (!PlayerPrefs.HasKey(USE_GYRO))
            SetUseGyro(false);
        if (!PlayerPrefs.HasKey(MUTE_SOUND))
            SetMuteSound(false);
        if (!PlayerPrefs.HasKey(TUTORIAL_ACTIVE))
            SetTutorialIsActive(true);
        if (!PlayerPrefs.HasKey(CHARACTER_MODEL))
            PlayerPrefs.SetString(CHARACTER_MODEL, "crab");
        if (!PlayerPrefs.HasKey(HIGH_SCORE))
            SetHighScore(0);
    }

    public static bool UseGyro()
    {
        return PlayerPrefs.GetInt(USE_GYRO) == 1;
    }

    public static void SetUseGyro(bool value)
    {
        PlayerPrefs.SetInt(USE_GYRO, value ? 1 : 0);
    }

    public static bool MuteSound()
    {
        return PlayerPrefs.GetInt(MUTE_SOUND) == 1;
    }

    public static void SetMuteSound(bool value)
    {
        PlayerPrefs.SetInt(MUTE_SOUND, value ? 1 : 0);
    }

    // Stored as a string, since PlayerPrefs holds no long.
    public static long GetHighScore()
    {
        // A missing key falls back to "0", giving 0. long.Parse throws if the stored text is not a
        // number.
        return long.Parse(PlayerPrefs.GetString(HIGH_SCORE, "0"));
    }

    public static void SetHighScore(long value)
    {
        // The value is stored with long.ToString, which GetHighScore parses back.
        PlayerPrefs.SetString(HIGH_SCORE, value.ToString());
    }

    public static string GetCharacterModel()
    {
        return PlayerPrefs.GetString(CHARACTER_MODEL);
    }

    public static string GetCharacterTexture()
    {
        return PlayerPrefs.GetString(CHARACTER_TEXTURE);
    }

    public static void SetCharacterTexture(string value)
    {
        PlayerPrefs.SetString(CHARACTER_TEXTURE, value);
    }

    public static bool TutorialIsActive()
    {
        return PlayerPrefs.GetInt(TUTORIAL_ACTIVE) == 1;
    }

    public static void SetTutorialIsActive(bool value)
    {
        PlayerPrefs.SetInt(TUTORIAL_ACTIVE, value ? 1 : 0);
    }

    public static void SetAutomaticSignIn(bool value)
    {
        PlayerPrefs.SetInt(AUTOMATIC_SIGN_IN, value ? 1 : 0);
    }
}
