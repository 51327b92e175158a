/*
 * Switches scenes either at once by build index or asynchronously behind a loading icon that
 * crawls across the screen. LoadSceneReal holds back activation of the loaded scene, and
 * LoadingBar releases it only after the icon reaches its destination. The icon's starting position
 * is recorded only in the scene with build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {

    [Header("Loading Icon Settings")]
    public GameObject LoadingIcon;
    public Vector3 LoadingIconInitialPosition;
    public GameObject LoadingDestination;


    // Use this for initialization
    void Start () {
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            LoadingIconInitialPosition = LoadingIcon.transform.position;
        }
	}



    public void LoadNextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void ExitGame()
    {
        Application.Quit(); // exit the game
    }

    public void LoadSceneInBackground(string scene)
    {
        LoadSceneReal(scene);
    }

    public void LoadSceneByIndex(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void LoadSceneReal(string scene)
    {
        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(scene,LoadSceneMode.Single);
        // While activation is held back, Unity stops the load's progress at 0.9 and isDone stays
        // false, so LoadingBar watches progress instead.
        asyncScene.allowSceneActivation = false;
        StartCoroutine(LoadingBar(asyncScene));
    }

    public IEnumerator LoadingBar(AsyncOperation sceneloading)
    {
        while(!sceneloading.isDone)
        {
            //fake loading effect while actually loading, avoiding load bugs
            yield return new WaitForSeconds(0.5f);
            if (sceneloading.progress > 0.89f)
            {
                break;
            }
        }

        // Each 0.1 second step moves the icon a tenth of Screen.width/25. On a 1000-pixel screen
        // that is 4 pixels per step, until the icon is within 400 pixels of the destination.
        while (LoadingIcon.transform.position.x < LoadingDestination.transform.position.x- Screen.width / 2.5f)
        {
            yield return new WaitForSeconds(0.1f);
            LoadingIcon.transform.position = new Vector3(Mathf.Lerp(LoadingIcon.transform.position.x,
                                                      LoadingIcon.transform.position.x  + Screen.width / 25f,0.1f), LoadingIcon.transform.position.y, LoadingIcon.transform.position.z);
        }
        LoadingIcon.GetComponent<Animator>().enabled = false;
        // Snaps the icon 20 units left of the destination with no rotation, then waits a second
        // before the new scene may activate.
        LoadingIcon.transform.position = new Vector3(LoadingDestination.transform.position.x - 20, LoadingDestination.transform.position.y, LoadingDestination.transform.position.z);
        LoadingIcon.transform.rotation = Quaternion.Euler(Vector3.zero);
        LoadingIcon.GetComponent<Animator>().enabled = false;
        yield return new WaitForSeconds(1);
        sceneloading.allowSceneActivation = true;
 
    }

    public IEnumerator AddBackground()
    {
        yield return new WaitForSeconds(0.1f);
        // Loads build index 2 on top of the current scene instead of replacing it.
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }

}
