using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows or hides obj depending on whether the search label contains the localized text for bt;
/// Negative_enabled turns this the other way round.
/// </summary>
public class EnableIFName : MonoBehaviour
{
    public Text search;
    public GameObject obj;
    public bool Negative_enabled;

    public string s = string.Empty;
    
    public Text_Enums bt;

    IEnumerator Check(){
        // Reads the label after the rest of this frame has run, so text set in the same frame
        // counts.
        yield return new WaitForEndOfFrame();
        if (Negative_enabled){
            if (search.text.Contains(Singleton<GameController>.Instance.textManager.GetTextFromEnum(bt))){

                obj.SetActive(false);
            }else {

                obj.SetActive(true);
            }
        }
        else if (search.text.Contains(Singleton<GameController>.Instance.textManager.GetTextFromEnum(bt)))
        {
            obj.SetActive(true);
        }
        else{
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Checks once per enable; text changes while active are not picked up.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(Check());
    }
}
