/*
 * Looks up localized strings by numeric id and applies a chosen language to the UI. GetText and
 * GetKorText read one entry from the localizing data table. ChangeLanguage collects every
 * UILanguage component, inactive ones included, under each UI root that is present. It has
 * Translation rewrite each component's UILabel, then records the language in LocalInfo.language,
 * which GetText reads afterwards. FirstSettingCheck calls ChangeLanguage from the device language
 * only when no language is stored yet.
 */
using UnityEngine;

public class LangHelper
{
    /// <summary>
    /// Returns the text for an id in the current language. It returns an empty string when the id
    /// has no entry or when the language is None.
    /// </summary>
    public static string GetText(int _uid)
    {
        var data = CDT_LocalizingData_Manager.Instance.GetInfo(_uid);
        if (data == null)
        {
            return string.Empty;
        }
        switch (LocalInfo.language)
        {
            case CommonEnum.Language.English:
                return data.EN;
            case CommonEnum.Language.Japanese:
                return data.JP;
            case CommonEnum.Language.Korean:
                return data.KO;
            case CommonEnum.Language.Spanish:
                return data.SP;
            case CommonEnum.Language.China:
                return data.CH;
        }
        // Reached for Language.None or for any value that has no case above.
        return string.Empty;
    }

    /// <summary>
    /// Always returns the Korean column, whatever the current language is.
    /// </summary>
    public static string GetKorText(int _uid)
    {
        var data = CDT_LocalizingData_Manager.Instance.GetInfo(_uid);
        if (data == null)
        {
            return string.Empty;
        }
        return data.KO;
    }

    /// <summary>
    /// Acts only while the language is None, so a stored choice is kept. For example, a device set
    /// to ChineseTraditional gets China, and any language not listed falls back to English.
    /// </summary>
    public static void FirstSettingCheck()
    {
        if (LocalInfo.language == CommonEnum.Language.None)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    ChangeLanguage(CommonEnum.Language.Japanese);
                    break;
                case SystemLanguage.Korean:
                    ChangeLanguage(CommonEnum.Language.Korean);
                    break;
                case SystemLanguage.Spanish:
                    ChangeLanguage(CommonEnum.Language.Spanish);
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    ChangeLanguage(CommonEnum.Language.China);
                    break;
                default:
                    ChangeLanguage(CommonEnum.Language.English);
                    break;
            }
        }
    }

    public static void ChangeLanguage(CommonEnum.Language _type)
    {
        UILanguage[] langs = null;
        // In play mode, the loaded flags and the root singletons pick the roots. Outside play
        // mode, in the editor, the roots are found by their object names instead.
        if (Application.isPlaying)
        {
            // The three checks are independent, so every loaded root is translated, not only the
            // first.
            if (Manager.kIsLoadedStage)
            {
                langs = StageUIRoot.Instance.GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
            if (Manager.kIsLoadedLobby)
            {
                langs = LobbyUIRoot.Instance.GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
            if (Manager.kIsLoadedCommon)
            {
                langs = CommonUIRoot.Instance.GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
        }
        else
        {
            if (GameObject.Find("Stage UI Root") != null)
            {
                langs = GameObject.Find("Stage UI Root").GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
            if (GameObject.Find("Lobby UI Root") != null)
            {
                langs = GameObject.Find("Lobby UI Root").GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
            if (GameObject.Find("Common UI Root") != null)
            {
                langs = GameObject.Find("Common UI Root").GetComponentsInChildren<UILanguage>(true);
                Translation(_type, langs);
            }
        }
        // Stored only after the roots are translated, and GetText uses this value from then on.
        LocalInfo.language = _type;
    }

    /// <summary>
    /// Writes the column for _type into each component's UILabel. Entries with no table data or no
    /// label are skipped, and None leaves the labels as they are.
    /// </summary>
    public static void Translation(CommonEnum.Language _type, UILanguage[] _langs)
    {
        for (int i = 0; i < _langs.Length; i++)
        {
            var data = CDT_LocalizingData_Manager.Instance.GetInfo(_langs[i].kLangeageUID);
            var lbl = _langs[i].GetComponent<UILabel>();
            if (data == null)
            {
                continue;
            }
            if (lbl == null)
            {
                continue;
            }
            switch (_type)
            {
                case CommonEnum.Language.English:
                    lbl.text = data.EN;
                    break;
                case CommonEnum.Language.Korean:
                    lbl.text = data.KO;
                    break;
                case CommonEnum.Language.Japanese:
                    lbl.text = data.JP;
                    break;
                case CommonEnum.Language.Spanish:
                    lbl.text = data.SP;
                    break;
                case CommonEnum.Language.China:
                    lbl.text = data.CH;
                    break;
            }
        }
    }
}
