/*
 * Runs one step of a multi-step tutorial, chosen by camTutorialNum when the object is enabled.
 * Steps 1–3 poll touches each frame: a one-finger horizontal swipe, a two-finger drag that turns
 * tracked angles, or a pinch. Steps 4–6 hide some of uIC's main buttons and wait on game state or
 * on tutorialList entries becoming active, and step 7 only shows two entries. Steps 1–6 end by
 * starting DisableTutorial, and EndTutorial starts it from outside. Steps sit as siblings under
 * one parent, because DisableTutorial hands off by enabling the next sibling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialInput : MonoBehaviour
{
    /// <summary>
    /// Selects the step OnEnable runs; a value outside 1–7 starts nothing, though TutorialActive is
    /// still set.
    /// </summary>
    public int camTutorialNum;

    bool initialTouchPositions, tutorialActivated;
    /// <summary>
    /// Step objects addressed by fixed index; step 6 reads up to index 9, so it needs at least ten
    /// entries.
    /// </summary>
    public List<GameObject> tutorialList;

    /// <summary>
    /// FirstPoint is where finger 0 sat when a two-finger gesture began in step 2; SecondPoint is
    /// its latest position.
    /// </summary>
    Vector3 FirstPoint;
    Vector3 SecondPoint;

    /// <summary>
    /// Step-2 turn in degrees, kept within 0–360; the Temp copies hold the values at the gesture
    /// start, so each new drag adds onto the previous total.
    /// </summary>
    float xAngle = 0.0f;
    float yAngle = 0.0f;
    float xAngleTemp = 0.0f;
    float yAngleTemp = 0.0f;

    /// <summary>
    /// Reference finger gap for the step-3 pinch; zero means no reference has been taken yet.
    /// </summary>
    float initialDistance;

    /// <summary>
    /// Waits are created once and reused by the polling loops.
    /// </summary>
    YieldInstruction WaitForOneSecond = new WaitForSeconds(1);
    YieldInstruction WaitForHalfSecond = new WaitForSeconds(0.5f);
    YieldInstruction WaitForaThirdofSecond = new WaitForSeconds(0.3f);

    Vector2 initialPos1;
    Vector2 initialPos3, initialPos3_2;

    void OnEnable()
    {
        Singleton<GameController>.Instance.uIC.TutorialActive = true;
        // Step 1 hides the resources, main button and minimap background sections; step 4 turns
        // resources and main buttons back on, but not the minimap background.
        if(camTutorialNum == 1)
        {
            Singleton<GameController>.Instance.uIC.ResourcesSection.SetActive(false);
            Singleton<GameController>.Instance.uIC.MainButtonSection.SetActive(false);
            Singleton<GameController>.Instance.uIC.MiniMapIconsBackground.SetActive(false);
        }
        switch (camTutorialNum)
        {
            case 1:
                {
                    StartCoroutine(InputTutorial1());
                    break;
                }
            case 2:
                {
                    StartCoroutine(InputTutorial2());
                    break;
                }
            case 3:
                {
                    StartCoroutine(InputTutorial3());
                    break;
                }
            case 4:
                {
                    InputTutorial4();
                    break;
                }
            case 5:
                {
                    InputTutorial5();
                    break;
                }
            case 6:
                {
                    InputTutorial6();
                    break;
                }
            case 7:
                {
                    InputTutorial7();
                    break;
                }
        }
    }

    /// <summary>
    /// After one frame, Began records where a single touch started and Moved measures its
    /// horizontal travel. Example: on a 1080-wide screen, Screen.width / 4 is 270 by integer
    /// division, so the finger must move more than 270 pixels either way. If no Began was seen,
    /// initialPos1 is still zero, and travel is measured from the left edge.
    /// </summary>
    private IEnumerator InputTutorial1()
    {
        yield return null;
        while (true)
        {
            // Any other touch count is skipped, so a second finger pauses the check.
            if (Input.touchCount == 1)
            {               
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    initialTouchPositions = true;
                    initialPos1 = Input.GetTouch(0).position;
                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    if (Mathf.Abs(initialPos1.x - Input.GetTouch(0).position.x) > Screen.width / 4)
                    {
                        StartCoroutine(DisableTutorial());
                        yield break;
                    }
                }
            }
            yield return null;
        }

    }

    /// <summary>
    /// A full screen height of vertical drag maps to 90 degrees and a full width of horizontal drag
    /// to 180. Example: on a 1920-high screen, dragging finger 0 up 960 pixels subtracts 45, so
    /// yAngle wraps from −45 to 315, which passes the finish test.
    /// </summary>
    private IEnumerator InputTutorial2()
    {
        while (true)
        {
            if (Input.touchCount == 2)
            {
                // The drag counts from where the first finger is when the second one lands.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    FirstPoint = Input.GetTouch(0).position;
                    xAngleTemp = xAngle;
                    yAngleTemp = yAngle;
                }
                // Only finger 0's movement turns the angles; finger 1 just has to stay down.
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    SecondPoint = Input.GetTouch(0).position;

                    yAngle = yAngleTemp - (SecondPoint.y - FirstPoint.y) * 90 / Screen.height;

                    // One wrap is enough because a drag that stays on screen changes yAngle by at
                    // most 90 degrees.
                    if (yAngle < 0.0f)
                        yAngle += 360.0f;
                    if (yAngle > 360.0f)
                        yAngle -= 360.0f;

                    // While yAngle lies between 90 and 270, the horizontal drag is applied with
                    // its sign reversed.
                    if (yAngle > 90 && yAngle < 270)
                    {
                        xAngle = xAngleTemp - (SecondPoint.x - FirstPoint.x) * 180 / Screen.width;
                    }
                    else
                    {
                        xAngle = xAngleTemp + (SecondPoint.x - FirstPoint.x) * 180 / Screen.width;
                    }

                    if (xAngle < 0.0f)
                        xAngle += 360.0f;
                    if (xAngle > 360.0f)
                        xAngle -= 360.0f;
                }
                // Angles are wrapped to 0–360, so a turn of 30 degrees either way passes this test.
                if ((xAngle > 30 && xAngle < 330) || (yAngle > 30 && yAngle < 330))
                {
                    // Waits two more seconds before starting DisableTutorial, which adds its own
                    // one-second delay.
                    yield return new WaitForSeconds(2);
                    StartCoroutine(DisableTutorial());
                    yield break;
                }
            }
            yield return null;
        }
    }

    private IEnumerator InputTutorial3()
    {
        while (true)
        {
            if (Input.touchCount == 2 )
            {
                // The reference gap resets whenever the second finger lands, so each new pinch is
                // measured from its own start; fingers already down when the step starts give it
                // their current gap.
                if (Input.touches[1].phase == TouchPhase.Began || initialDistance == 0)
                {
                    initialPos3 = Input.GetTouch(0).position;
                    initialPos3_2 = Input.GetTouch(1).position;
                    initialDistance = Vector2.Distance(initialPos3, initialPos3_2);
                }
                else
                {
                    // The frame that takes the reference gap runs no test. Example: fingers
                    // starting 300 pixels apart finish the step once closer than 100 or farther
                    // than 360.
                    if (Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) < initialDistance / 3)
                    {
                        StartCoroutine(DisableTutorial());
                        yield break;
                    }
                    if (Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) > initialDistance * 1.2)
                    {
                        StartCoroutine(DisableTutorial());
                        yield break;
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows resources and the main button section with children 0, 2 and 6 hidden, then waits for
    /// the first building.
    /// </summary>
    void InputTutorial4()
    {
        Singleton<GameController>.Instance.uIC.ResourcesSection.SetActive(true);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(0).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(2).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(6).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.SetActive(true);
        StartCoroutine(FirstBuildingPlacement());
    }

    /// <summary>
    /// Also hides child 1; the last step's DisableTutorial re-enables exactly children 0, 1, 2 and
    /// 6.
    /// </summary>
    void InputTutorial5()
    {
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(0).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(1).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(2).gameObject.SetActive(false);
        Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(6).gameObject.SetActive(false);
        StartCoroutine(FirstCitizenCommand());
    }

    /// <summary>
    /// Three waits in order: tutorialList[3] going active, polled every 0.3 s; then
    /// GetCitizenComand returning true; then it returning false again. Entry 0 hides once entry 3
    /// appears, and entries 1 and 2 show only during the middle wait.
    /// </summary>
    private IEnumerator FirstCitizenCommand()
    {
        yield return null;
        while (!tutorialList[3].activeSelf)
        {
            yield return WaitForaThirdofSecond;
        }
        tutorialList[0].SetActive(false);
        tutorialList[1].SetActive(true);
        tutorialList[2].SetActive(true);

        while (!Singleton<GameController>.Instance.inputControl.GetCitizenComand())
        {
            yield return WaitForHalfSecond;
        }
        tutorialList[1].SetActive(false);
        tutorialList[2].SetActive(false);
        while (Singleton<GameController>.Instance.inputControl.GetCitizenComand())
        {
            yield return WaitForHalfSecond;
        }
        yield return WaitForOneSecond;
        StartCoroutine(DisableTutorial());
    }

    /// <summary>
    /// After the first frame ends, it polls every half second until BStatsList holds any entry; a
    /// list that is already filled finishes the step right after that first wait.
    /// </summary>
    private IEnumerator FirstBuildingPlacement()
    {
        yield return new WaitForEndOfFrame();
        while (Singleton<GameController>.Instance.buildingControl.BStatsList.Count == 0 )
        {
            yield return WaitForHalfSecond;
        }
        StartCoroutine(DisableTutorial());
    }

    void InputTutorial6()
    {
        tutorialList[0].SetActive(true);
        tutorialList[2].SetActive(true);
        tutorialList[3].SetActive(true);
        StartCoroutine(CombatTutorial());
    }

    /// <summary>
    /// Waits for tutorialList[1] (hides 2 and 3, shows 8), then for [9] (half a second later hides
    /// 8, shows 4 and 5), then for the selected citizen's combatAttitude. It then loads an enemy
    /// wave and polls kingdomUnderAttack once a second; if that flag is already false, the loop
    /// exits at once. The step ends five seconds later.
    /// </summary>
    private IEnumerator CombatTutorial()
    {
        yield return null;
        while (!tutorialList[1].activeSelf)
        {
            yield return WaitForaThirdofSecond;
        }
        tutorialList[2].SetActive(false);
        tutorialList[3].SetActive(false);
        tutorialList[8].SetActive(true);
                
        while (!tutorialList[9].activeSelf)
        {
            yield return WaitForaThirdofSecond;
        }
        yield return WaitForHalfSecond;
        tutorialList[8].SetActive(false);
        tutorialList[4].SetActive(true);
        tutorialList[5].SetActive(true);

        // SelectedCitizen is read on each poll, so the condition follows whichever citizen is
        // selected at that moment.
        while (!Singleton<GameController>.Instance.citizControl.SelectedCitizen.combatAttitude)
        {
            yield return WaitForaThirdofSecond;
        }
        tutorialList[4].SetActive(false);
        tutorialList[5].SetActive(false);
        yield return WaitForaThirdofSecond;

        Singleton<GameController>.Instance.enemyControl.LoadEnemyWave();

        while (Singleton<GameController>.Instance.enemyControl.kingdomUnderAttack)
        {
            yield return WaitForOneSecond;
        }
        yield return new WaitForSeconds(5);
        StartCoroutine(DisableTutorial());
    }

    /// <summary>
    /// Only shows entries 0 and 1; nothing in this step starts DisableTutorial, so it ends through
    /// EndTutorial.
    /// </summary>
    void InputTutorial7()
    {
        tutorialList[0].SetActive(true);
        tutorialList[1].SetActive(true);
    }


    /// <summary>
    /// Step 5 hands off at the end of the current frame, and every other step after one second.
    /// </summary>
    IEnumerator DisableTutorial()
    {
        if (camTutorialNum == 5)
        {
            yield return new WaitForEndOfFrame();
        }
        else
        {
            yield return WaitForOneSecond;

        }
        // If this is not the last sibling, the next sibling step is enabled; otherwise the four
        // main buttons hidden earlier are restored, the tutorial parent is closed and the tutorial
        // no longer holds back waves and events.
        if (transform.parent.childCount - 1 > transform.GetSiblingIndex())
        {
            transform.parent.GetChild(transform.GetSiblingIndex() + 1).gameObject.SetActive(true);
        }
        else
        {
            Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(0).gameObject.SetActive(true);
            Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(1).gameObject.SetActive(true);
            Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(2).gameObject.SetActive(true);
            Singleton<GameController>.Instance.uIC.MainButtonSection.transform.GetChild(6).gameObject.SetActive(true);
            Singleton<GameController>.Instance.uIC.TutorialActive = false;
            transform.parent.gameObject.SetActive(false);
        }
        // Runs after the next sibling is enabled, so the next step's OnEnable has already started
        // before this step turns off.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the current step through the same delayed handoff; the polling coroutines on this
    /// object stop when it is disabled at the end.
    /// </summary>
    public void EndTutorial()
    {
        StartCoroutine(DisableTutorial());
    }
}
