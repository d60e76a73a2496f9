using UnityEngine;

/// <summary>
/// Saved wallet and settings. Every property reads and writes PlayerPrefs under its own name, so
/// a change is kept as soon as PlayerPrefs.Save() writes the file. Bools are stored as 0/1.
/// </summary>
public static class LocalInfo
{
    public static int myGold { get { return PlayerPrefs.GetInt("myGold", 0); } set { PlayerPrefs.SetInt("myGold", value); } }
    public static int myGem { get { return PlayerPrefs.GetInt("myGem", 0); } set { PlayerPrefs.SetInt("myGem", value); } }
    public static int myBusParts { get { return PlayerPrefs.GetInt("myBusParts", 0); } set { PlayerPrefs.SetInt("myBusParts", value); } }
    public static int myLicenseLev { get { return PlayerPrefs.GetInt("myLicenseLev", 1); } set { PlayerPrefs.SetInt("myLicenseLev", value); } }

    // DT_BusData id; 10000001 is the licence-1 base model every player owns.
    public static int selectBus { get { return PlayerPrefs.GetInt("selectBus", 10000001); } set { PlayerPrefs.SetInt("selectBus", value); } }
    // DT_StageData id of the course to play.
    public static int selectCourse { get { return PlayerPrefs.GetInt("selectCourse", 20000001); } set { PlayerPrefs.SetInt("selectCourse", value); } }
    public static int selectPage { get { return PlayerPrefs.GetInt("selectPage", 0); } set { PlayerPrefs.SetInt("selectPage", value); } }
    // A CommonEnum.ModeType value, 0..2; callers index three-element arrays with it.
    public static int recentMode { get { return PlayerPrefs.GetInt("recentMode", 0); } set { PlayerPrefs.SetInt("recentMode", value); } }

    // None until LangHelper.FirstSettingCheck picks one.
    public static CommonEnum.Language language
    {
        get { return (CommonEnum.Language)PlayerPrefs.GetInt("language", (int)CommonEnum.Language.None); }
        set { PlayerPrefs.SetInt("language", (int)value); }
    }

    public static bool bgmSound { get { return GetBool("bgmSound", true); } set { SetBool("bgmSound", value); } }
    public static bool effectSound { get { return GetBool("effectSound", true); } set { SetBool("effectSound", value); } }
    public static bool camViewFar { get { return GetBool("camViewFar", false); } set { SetBool("camViewFar", value); } }
    // true = steering wheel, false = buttons.
    public static bool driveHandle { get { return GetBool("driveHandle", true); } set { SetBool("driveHandle", value); } }
    public static bool firstAccientFree { get { return GetBool("firstAccientFree", true); } set { SetBool("firstAccientFree", value); } }
    public static bool firstCrazy { get { return GetBool("firstCrazy", true); } set { SetBool("firstCrazy", value); } }
    public static bool noAd { get { return GetBool("noAd", false); } set { SetBool("noAd", value); } }

    // Ad cooldowns in seconds; AdManager copies them in Awake and back on quit.
    public static float rewardTimer { get { return PlayerPrefs.GetFloat("rewardTimer", 0f); } set { PlayerPrefs.SetFloat("rewardTimer", value); } }
    public static float freeTimer { get { return PlayerPrefs.GetFloat("freeTimer", 0f); } set { PlayerPrefs.SetFloat("freeTimer", value); } }

    static bool GetBool(string _key, bool _default)
    {
        return PlayerPrefs.GetInt(_key, _default ? 1 : 0) != 0;
    }

    static void SetBool(string _key, bool _value)
    {
        PlayerPrefs.SetInt(_key, _value ? 1 : 0);
    }
}
