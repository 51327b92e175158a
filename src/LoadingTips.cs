/*
 * Shows a random loading tip every nine real seconds. Tips are chosen from Text_Enums names of the
 * form LOADING_TIPS_ plus a number and shown in English or Spanish, following the TextManager's
 * language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingTips : MonoBehaviour
{
    private Text TipText;
    private TextManager tm;

    void Start()
    {
        TipText = GetComponent<Text>();
        tm = FindObjectOfType<TextManager>();
        StartCoroutine(ShowText());
    }

    IEnumerator ShowText()
    {
        yield return new WaitForEndOfFrame();

        int i = 0;

        string text = "LOADING_TIPS_";
        string[] names = System.Enum.GetNames(typeof(Text_Enums));

        while (true)
        {
            // Random.Range with ints excludes the maximum, so i runs from 1 to 28.
            i = Random.Range(1, 29);

            for (int y = 0; y < names.Length; y++)
            {
                string compare = text + i;

                // When no enum name matches, or the language is neither case below, the previous
                // tip stays on screen.
                if (names[y] == compare)
                {
                    switch (tm.Language)
                    {
                        case "English":
                            TipText.text = tm.DM.GetText(compare).English;
                            break;

                        case "Spanish":
                            TipText.text = tm.DM.GetText(compare).Spanish;
                            break;
                    }
                }
            }

            yield return new WaitForSecondsRealtime(9f);
        }
    }
}
