/*
 * Tracks the interface language and looks up translated text. Start takes the DataManager from
 * GameController outside scene 0 and searches the scene for it in scene 0. It waits until
 * playerOptions is loaded and then settles the language from the saved value or the system
 * language. The toggle handlers save a new choice, and after a frame they raise the static
 * newLanguage event and refresh the UI. The lookups pick the English or Spanish column of a
 * Language row.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using SQL.Tablas;
using UnityEngine.SceneManagement;

public class TextManager : MonoBehaviour
{
    public DataManager DM;
    public string Language;
    /// <summary>
    /// actualLanguage is the enum form that LanguageSelection reads. The Language string is what
    /// the GetTextFrom methods switch on, and the two are set together except in
    /// ChangeTextsLanguage.
    /// </summary>
    Languages_Supported actualLanguage;
    public Toggle EnglishToogle;
    public Toggle SpanishToogle;
    /// <summary>
    /// This is true only while ChangeLanguageIcons sets the toggles from code. During that time,
    /// English and Spanish return without saving or raising events.
    /// </summary>
    public bool toggleSettingChange = false;
    Language lang;
    /// <summary>
    /// retstring is kept between calls. When Language matches no case, a lookup returns the text
    /// from the previous lookup.
    /// </summary>
    string retstring = string.Empty;

    public delegate void LanguageChange();
    public static event LanguageChange newLanguage;

    IEnumerator Start()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
            DM = GameController.Instance.dM;
        else DM = FindObjectOfType<DataManager>();

        yield return new WaitForEndOfFrame();
        while (DM.playerOptions == null) yield return new WaitForEndOfFrame();
        CheckApplicationLanguage();
    }

    private void LoadSavedLanguage()
    {
        Language = DM.playerOptions.Language;
    }

    public void CheckApplicationLanguage()
    {
        SystemLanguage l = Application.systemLanguage;
        LoadSavedLanguage();

        // A null or empty saved language falls back to the system language, where Spanish stays
        // Spanish and anything else becomes English. The result is saved so that later starts take
        // the other branch.
        if (Language == null || Language == string.Empty)
        {
            if (l == SystemLanguage.Spanish)
            {
                Language = SystemLanguage.Spanish.ToString();
                actualLanguage = Languages_Supported.Spanish;
            }
            else
            {
                Language = SystemLanguage.English.ToString();
                actualLanguage = Languages_Supported.English;
            }
            DM.playerOptions.Language = Language;
            DM.UpdateRecord(DM.playerOptions);
        }
        else
        {
            // Any saved value other than English or Spanish leaves actualLanguage unchanged, which
            // is its default value if nothing has set it yet.
            switch (Language)
            {
                case "English":
                    actualLanguage = Languages_Supported.English;
                    break;
                case "Spanish":
                    actualLanguage = Languages_Supported.Spanish;
                    break;
            }
        }

        // The toggles are synced only when they are assigned in this scene.
        if (EnglishToogle != null)
            ChangeLanguageIcons(Language);
    }

    public Languages_Supported GetActualLanguage()
    {
        return actualLanguage;
    }

    public void English(bool b)
    {
        if (!toggleSettingChange)
        {
            if (b)
            {
                Language = SystemLanguage.English.ToString();
                actualLanguage = Languages_Supported.English;                
                DM.playerOptions.Language = Language;
                DM.UpdateRecord(DM.playerOptions);
                StartCoroutine(ChangeLanguage());
            }
        }
    }

    public void Spanish(bool b)
    {
        if (!toggleSettingChange)
        {
            if (b)
            {
                Language = SystemLanguage.Spanish.ToString();
                actualLanguage = Languages_Supported.Spanish;               
                DM.playerOptions.Language = Language;

                // In scene 0 the record is saved through a DataManager on this same object instead
                // of through DM.
                if (SceneManager.GetActiveScene().buildIndex != 0)
                    DM.UpdateRecord(DM.playerOptions);
                else GetComponent<DataManager>().UpdateRecord(GetComponent<DataManager>().playerOptions);

                StartCoroutine(ChangeLanguage());
            }
        }
    }

    IEnumerator ChangeLanguage()
    {
        yield return new WaitForEndOfFrame();
        // Listeners are notified first. Then the game UI receives the name outside scene 0, while
        // in scene 0 only the toggles are updated.
        newLanguage.Invoke();
        if (SceneManager.GetActiveScene().buildIndex != 0)
            GameController.Instance.uIC.ChangeLanguage(Language);
        else ChangeLanguageIcons(Language);
    }

    /// <summary>
    /// Only the Language string changes here, so the GetTextFrom lookups switch, but
    /// LanguageSelection keeps using the old actualLanguage.
    /// </summary>
    public void ChangeTextsLanguage(Languages_Supported ls)
    {
        switch (ls)
        {
            case Languages_Supported.English:
                Language = Languages_Supported.English.ToString();
                break;
            case Languages_Supported.Spanish:
                Language = Languages_Supported.Spanish.ToString();
                break;
        }
    }

    void ChangeLanguageIcons(string l)
    {
        if (EnglishToogle != null)
        {
            // An empty name is shown as English.
            if (l == string.Empty)
                l = "English";

            toggleSettingChange = true;
            switch (l)
            {
                case "English":
                    EnglishToogle.isOn = true;
                    SpanishToogle.isOn = false;
                    break;
                case "Spanish":
                    EnglishToogle.isOn = false;
                    SpanishToogle.isOn = true;
                    break;
            }
            toggleSettingChange = false;
        }
    }

    public string GetTextFromEnum(Text_Enums ID)
    {
        lang = DM.GetText(ID.ToString());

        // Both full names and three-letter codes are accepted, so "SPA" and "Spanish" both return
        // lang.Spanish.
        switch (Language)
        {
            case "English":
            case "ENG":
                retstring = lang.English;
                break;
            case "Spanish":
            case "SPA":
                retstring = lang.Spanish;
                break;
        }
        return retstring;
    }

    public string GetTextFromString(string ID)
    {
        lang = DM.GetText(ID);

        switch (Language)
        {
            case "English":
            case "ENG":
                retstring = lang.English;
                break;
            case "Spanish":
            case "SPA":
                retstring = lang.Spanish;
                break;
        }
        return retstring;
    }

    /// <summary>
    /// This takes a Language row the caller already has and chooses the column by the enum. Any
    /// other enum value returns an empty string.
    /// </summary>
    public string LanguageSelection(Language l)
    {
        switch (actualLanguage)
        {
            case Languages_Supported.English:
                return l.English;                
            case Languages_Supported.Spanish:
                return l.Spanish;                
            default:
                return string.Empty;                
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive. It returns the enum name itself, which equals s, or
    /// null when no Text_Enums name matches.
    /// </summary>
    public string GetTextEnumFromString(string s)
    {
        //Get the text enum from a string
        foreach (string n in Enum.GetNames(typeof(Text_Enums)))
            if (n == s)
                return n;

        return null;
    }
}
