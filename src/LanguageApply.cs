/*
 * Keeps one UI element's text in the current language. The element is either a TooltipTrigger,
 * whose first text field and first parameter get the translation of ID_Text, or a Text component.
 * OnEnable subscribes CheckText to TextManager.newLanguage. The first enable runs SetVariables to
 * find the TextManager, wait for a language and write the text. Later enables call CheckText to
 * catch changes missed while disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelShark;
using UnityEngine.SceneManagement;

public class LanguageApply : MonoBehaviour {

    private Languages_Supported actualLanguage;
    public Text_Enums ID_Text;

    private TooltipTrigger tooltip;
    private Text text;
    private bool isTooltip;
    private TextManager tm;
    private bool hasStarted;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<TooltipTrigger>() != null)
        {
            tooltip = GetComponent<TooltipTrigger>();
            // Switching the trigger off and on runs its OnDisable and OnEnable once at start.
            tooltip.enabled = false;

            tooltip.enabled = true;
        }
    }

    IEnumerator SetVariables()
    {
        yield return new WaitForEndOfFrame();

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            tm = Singleton<GameController>.Instance.textManager;
        }
        else
        {
            tm = GameObject.FindObjectOfType<TextManager>();
        }

        // Waits frame by frame until the TextManager reports a language; no text is written before
        // then.
        while (tm.Language == string.Empty)
        {
            yield return new WaitForEndOfFrame();
        }

        hasStarted = true;

        actualLanguage = tm.GetActualLanguage();

        // A tooltip trigger takes precedence. The Text component is looked up only when there is
        // no trigger, so such objects need one.
        tooltip = GetComponent<TooltipTrigger>();
        if (tooltip != null)
        {
            isTooltip = true;
        }
        else
        {
            isTooltip = false;
            text = GetComponent<Text>();
        }   

        UpdateText();
    }

    /// <summary>
    /// Reads the language from the same source SetVariables uses: the GameController's text manager
    /// outside scene 0, and a scene search in scene 0.
    /// </summary>
    void GetActualLanguage()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            actualLanguage = Singleton<GameController>.Instance.textManager.GetActualLanguage();
        }
        else
        {
            actualLanguage = GameObject.FindObjectOfType<TextManager>().GetActualLanguage();
        }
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
            CheckText();
        }
    }

    private void OnDisable()
    {
        TextManager.newLanguage -= CheckText;
    }

    void CheckText()
    {
        if (actualLanguage != tm.GetActualLanguage())
        {
            UpdateText();

            actualLanguage = tm.GetActualLanguage();
        }
    }

    void UpdateText()
    {
        if (isTooltip)
        {
            // The trigger needs at least one text field and one parameterized field.
            tooltip.Tooltip.TextFields[0].Text.text = tm.GetTextFromEnum(ID_Text);
            tooltip.parameterizedTextFields[0].value = tm.GetTextFromEnum(ID_Text);
        }
        else
        {
            // Tooltips are written at once, but plain text waits in UpdateDelayed until the
            // player's language option is set.
            if(!string.IsNullOrEmpty(tm.DM.playerOptions.Language))
            {
                text.text = tm.GetTextFromEnum(ID_Text);
            }
            else
            {
                StartCoroutine(UpdateDelayed());
            }
        }

    }

    IEnumerator UpdateDelayed()
    {
        yield return new WaitForEndOfFrame();
        while (string.IsNullOrEmpty(tm.DM.playerOptions.Language))
        {
            yield return new WaitForEndOfFrame();
        }
        text.text = tm.GetTextFromEnum(ID_Text);
    }
}
