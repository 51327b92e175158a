/*
 * Fills a Dropdown with translated option labels and rebuilds them when the language changes.
 * OnEnable subscribes CheckText to TextManager.newLanguage. On the first enable, SetVariables
 * finds the TextManager, waits for a language, records it and calls AddOptions. Later enables call
 * CheckText instead. OnDisable unsubscribes, so there is one subscription while the object is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DropDownLanguageApply : MonoBehaviour {

    public List<string> optionTexts = new List<string>();
    private List<string> translatedOptions = new List<string>();
    private Languages_Supported actualLanguage;
    private TextManager tm;
    private Dropdown dropdown;
    private bool hasStarted;

    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.ClearOptions();
    }

    void AddOptions()
    {

        translatedOptions.Clear();

        for (int i = 0; i < optionTexts.Count; i++)
        {
            // Each entry of optionTexts must be the exact name of a Text_Enums member; otherwise
            // Enum.Parse throws and the fill stops.
            translatedOptions.Add(tm.GetTextFromEnum((Text_Enums)System.Enum.Parse(typeof(Text_Enums), optionTexts[i])));
        }

        // While the player's language option is still empty, adding is deferred to UpdateDelayed,
        // which checks at each frame end until the option is set.
        if (!string.IsNullOrEmpty(tm.DM.playerOptions.Language))
        {
            dropdown.AddOptions(translatedOptions);
        }
        else
        {
            StartCoroutine(UpdateDelayed());
        }
    }

    IEnumerator UpdateDelayed()
    {
        yield return new WaitForEndOfFrame();
        while (string.IsNullOrEmpty(tm.DM.playerOptions.Language))
        {
            yield return new WaitForEndOfFrame();
        }
        dropdown.AddOptions(translatedOptions);
    }

    IEnumerator SetVariables()
    {
        yield return new WaitForEndOfFrame();

        // Outside scene 0 the TextManager comes from the GameController singleton; in scene 0 it
        // is searched for in the scene.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            tm = Singleton<GameController>.Instance.textManager;
        }
        else
        {
            tm = GameObject.FindObjectOfType<TextManager>();
        }

        while (tm.Language == string.Empty)
        {
            yield return new WaitForEndOfFrame();
        }

        hasStarted = true;

        actualLanguage = tm.GetActualLanguage();

        AddOptions();
    }

    private void OnEnable()
    {
        TextManager.newLanguage += CheckText;
        if (!hasStarted)
        {
            StartCoroutine(SetVariables());
        }
        else
        {
            // Catches a language change made while this object was disabled, when no newLanguage
            // event could reach it.
            CheckText();
        }

    }

    private void OnDisable()
    {
        TextManager.newLanguage -= CheckText;
    }

    void CheckText()
    {
        // Rebuilds only on a real change, and clears first so the options are not appended twice.
        if (actualLanguage != tm.GetActualLanguage())
        {
            dropdown.ClearOptions();
            AddOptions();

            actualLanguage = tm.GetActualLanguage();
        }
    }
}
