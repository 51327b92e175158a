/*
 * Runs an overhead showcase view and the way back out of it. HawkView saves the rig position and
 * rotation, the camera rotation and the field of view, then fades fade1 in, switches the music and
 * menus, places the rig at viewpositions, and fades fade2 out before starting RotateAround. The
 * orbit continues while SuperiorCameraCanvas is active. GoingBack restores the saved values, so it
 * relies on HawkView having run first. Each run leaves fade1 clear and fade2 opaque, which is the
 * state the next run's fade loops start from.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SuperiorCamera : MonoBehaviour
{

    public Canvas SuperiorCameraCanvas;
    private float fov;

    public Image fade1;
    public Image fade2;

    public Vector3 viewpositions = new Vector3();

    public void StartHawkView()
    {
        StartCoroutine(HawkView());
    }


    private Vector3 previourposition = new Vector3();

    private Quaternion previousrotation = new Quaternion();
    private Quaternion containerPreviusRotation = new Quaternion();

    public IEnumerator HawkView()
    {
        previourposition = Singleton<GameController>.Instance.CameraContainer.transform.position;
        previousrotation = Singleton<GameController>.Instance.camControl.Cam.transform.rotation;

        containerPreviusRotation = Singleton<GameController>.Instance.CameraContainer.transform.rotation;
        // This value is read from Camera.main, and GoingBack restores it onto camControl.Cam.
        fov = Camera.main.fieldOfView;
        Singleton<GameController>.Instance.DJ.SetChannelVolume(-60f,1);
        fade1.gameObject.SetActive(true);
        while (fade1.color.a < 1)
        {
            yield return new WaitForEndOfFrame();
            // Alpha rises by Time.fixedDeltaTime on each rendered frame. With a fixed step of
            // 0.02, the fade takes 50 frames, whatever the frame rate.
            fade1.color = new Color(fade1.color.r, fade1.color.g, fade1.color.b, fade1.color.a + Time.fixedDeltaTime); 
        }
        yield return new WaitForSeconds(1);
        Singleton<GameController>.Instance.DJ.ChangeMusicTrack(0);
        yield return new WaitForSeconds(1);
        Singleton<GameController>.Instance.DJ.SetChannelVolume(0.6f, 1);
        Singleton<GameController>.Instance.camControl.Cam.GetComponent<Cannon>().zepelinbackground.SetActive(true);
        Singleton<GameController>.Instance.inputControl.ActivateMenu(true);
        Singleton<GameController>.Instance.MainCanvas.gameObject.SetActive(false);
        fade1.gameObject.SetActive(false);
        SuperiorCameraCanvas.gameObject.SetActive(true);
        // The rig jumps while the screen is covered, so the cut is hidden.
        Singleton<GameController>.Instance.CameraContainer.transform.position = viewpositions;
        Singleton<GameController>.Instance.camControl.Cam.transform.rotation = Quaternion.Euler(new Vector3(60, 180, 0));
        Singleton<GameController>.Instance.camControl.Cam.fieldOfView = 60f;
        while (fade2.color.a > 0)
        {
            yield return new WaitForEndOfFrame();
            fade2.color = new Color(fade2.color.r, fade2.color.g, fade2.color.b, fade2.color.a - Time.fixedDeltaTime);
        }
        fade2.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        StartCoroutine(RotateAround());
    }

    IEnumerator RotateAround()
    {
        yield return new WaitForEndOfFrame(); 
        while (SuperiorCameraCanvas.gameObject.activeSelf)
        {
            // The rig orbits the point (0, 100, 0) about world up by 0.05 × RotationSpeed degrees
            // each physics step. A negative speed reverses the orbit, and zero stops it.
            Singleton<GameController>.Instance.CameraContainer.transform.RotateAround(Vector3.up * 100f, Vector3.up, 0.05f * RotationSpeed);
            yield return new WaitForFixedUpdate();
        }
    }

    private float RotationSpeed = 1;

    public void MoveNextPosition(int direction)
    {
        // The bound is checked before adding. Starting at 1 with steps of ±1, the speed moves
        // between −2 and 2, and a larger step can pass those bounds.
        if(direction > 0)
        {
            if (RotationSpeed < 2f)
            {
                RotationSpeed += direction;
            }
        }else
        {
            if (RotationSpeed > -2f)
            {
                RotationSpeed += direction;
            }
        }
        
    }


    public void Back()
    {
        StartCoroutine(GoingBack());
    }

    public IEnumerator GoingBack()
    {
        fade2.gameObject.SetActive(true);
        while (fade2.color.a < 1)
        {
            yield return new WaitForEndOfFrame();
            fade2.color = new Color(fade2.color.r, fade2.color.g, fade2.color.b, fade2.color.a + Time.fixedDeltaTime);
        }
        yield return new WaitForSeconds(0.5f); 
        // Hiding the canvas ends the RotateAround loop on its next step.
        SuperiorCameraCanvas.gameObject.SetActive(false);
        Singleton<GameController>.Instance.CameraContainer.transform.position = previourposition;
        Singleton<GameController>.Instance.CameraContainer.transform.rotation = containerPreviusRotation;
        Singleton<GameController>.Instance.camControl.Cam.transform.rotation = previousrotation;
        Singleton<GameController>.Instance.camControl.Cam.fieldOfView = fov;
        Singleton<GameController>.Instance.camControl.Cam.GetComponent<Cannon>().zepelinbackground.SetActive(false);
        Singleton<GameController>.Instance.MainCanvas.gameObject.SetActive(true);
        Singleton<GameController>.Instance.inputControl.ActivateMenu(false);
        Singleton<GameController>.Instance.DJ.DJStop();
        // fade1 is shown opaque from the HawkView run and then fades out over the restored view.
        fade1.gameObject.SetActive(true);
        while (fade1.color.a > 0)
        {
            yield return new WaitForEndOfFrame();
            fade1.color = new Color(fade1.color.r, fade1.color.g, fade1.color.b, fade1.color.a - Time.fixedDeltaTime);
        }
        fade1.gameObject.SetActive(false);
    }
}
