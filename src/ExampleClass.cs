/*
 * On pointer entry over this object, calls TutorialEnd(2) on the game controller's uIC.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExampleClass : MonoBehaviour, IPointerEnterHandler
{

    public void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<GameController>.Instance.uIC.TutorialEnd(2);
    }

}
