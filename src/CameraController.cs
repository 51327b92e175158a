/*
 * Drives a camera rig: it pans and turns the container transform, zooms cam's field of view from a
 * two-finger pinch, and follows or jumps to citizens through the GameController singleton. A
 * coroutine samples the container's position every half second to keep the moving flag, and
 * turning is blocked while that flag is set. Panning stops the follow coroutine. That coroutine is
 * started and stopped by its string name so that StopCoroutine can find it.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
    // Actual Camera
    public Camera cam;

    public Camera Cam {
        get {
            return cam;
        }
    }

    // Others
    public Camera PreviewBuildingsCamera;

    // 3D Elements
    public GameObject container;

    private float zoomAxis;

    public float minZoom = 30.0f;
    public float maxZoom = 55.0f;

    public bool turning = true;

    private float turnSpeed = 1;
    public float TurnSpeed {
        get {
            return turnSpeed;
        }
        set {
            turnSpeed = value;
        }
    }

    private float moveSpeed = 1;
    public float MoveSpeed {
        get {
            return moveSpeed;
        }
        set {
            moveSpeed = value;
        }
    }

    private Vector3 touchPos;

    private float CameraRotationInverted = 1.0f;


    private bool moving;

    // <Movement>

    public void MoveRightLeft(float direction)
    {
        // Lerps toward a point along the container's right axis, scaled by the saved camera speed.
        // Any manual move cancels citizen follow.
        container.transform.position = Vector3.Lerp(container.transform.position, container.transform.position + container.transform.right * 0.2f * direction * moveSpeed, Time.deltaTime * 4);


        if (followingCitizen)
        {
            StopCoroutine("FollowSelectedCitizen");
            followingCitizen = false;
        }

        // Setting moving here blocks TurnRightLeft at once. EndCameraMove clears the flag after
        // half a second without motion.
        if (!moving)
        {
            moving = true;
        }
    }

    public void MoveFrontBack(float direction)
    {
        container.transform.position = Vector3.Lerp(container.transform.position, container.transform.position + container.transform.forward * 0.2f * direction * moveSpeed, Time.deltaTime * 4);


        if (followingCitizen)
        {
            StopCoroutine("FollowSelectedCitizen");
            followingCitizen = false;
        }

        if (!moving)
        {
            moving = true;
        }
    }

    private Vector3 lastcamerapos = Vector3.zero;

    void Start()
    {
        StartCoroutine(EndCameraMove());
    }

    /// <summary>
    /// Each half second, a changed position sets moving and an unchanged one clears it. The loop
    /// runs for the life of the component.
    /// </summary>
    IEnumerator EndCameraMove()
    {
        while (true)
        {
            lastcamerapos = container.transform.position;
            yield return new WaitForSeconds(0.5f);
            if (container.transform.position != lastcamerapos)
            {
                lastcamerapos = container.transform.position;
                moving = true;
            }
            else
            {
                moving = false;
            }
        }
    }

    public void TurnRightLeft(float direction)
    {
        if (!moving)
        {
            // Rotates about world up by direction × inversion (±1) × turnSpeed degrees. With
            // direction 1, speed 2 and inversion −1, that is −2 degrees.
            container.transform.Rotate(Vector3.up * direction * CameraRotationInverted*turnSpeed, Space.World);
        }
    }


    public void Zoom()
    {
        // The axis is initialDistance minus the current finger gap. Fingers spreading give a
        // negative value and ease toward minZoom, a narrower view. Pinching gives a positive value
        // and eases toward maxZoom.
        zoomAxis = GetZoomAxis();
        if (zoomAxis < 0)
        {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, minZoom, Time.deltaTime / 0.4f);
        }
        if (zoomAxis > 0)
        {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, maxZoom, Time.deltaTime / 0.4f);

        }
        // After the lerp, the view is clamped to [minZoom, maxZoom], so a field of view set
        // outside the range is pulled back inside it.
        if (cam.fieldOfView < minZoom)
        {
            cam.fieldOfView = minZoom;
        }else
        {
            if (cam.fieldOfView > maxZoom)
            {
                cam.fieldOfView = maxZoom;
            }
        }

        // The preview camera copies the main view so the two stay matched.
        PreviewBuildingsCamera.fieldOfView = cam.fieldOfView;
    }

    private float initialDistance;

    private float GetZoomAxis()
    {
        if(Input.touchCount == 2)
        {
            // The gap is recorded on the frame the second touch begins, and 0 is returned. Later
            // frames return the change in pixels: from 200 to 260 gives −60, which zooms in.
            if(Input.GetTouch(1).phase == TouchPhase.Began)
            {
                initialDistance = Vector2.Distance(Input.GetTouch(1).position, Input.GetTouch(0).position);
            }else
            {
                float newDistance = Vector2.Distance(Input.GetTouch(1).position, Input.GetTouch(0).position);
                return initialDistance - newDistance;
            }
        }
        return 0;
    }

    public void EnableTurn()
    {
        turning = !turning;
    }

    public void GotoCitizenLocation(int citizenId)
    {
        Vector3 location = Singleton<GameController>.Instance.citizControl.GetCitizenById(citizenId).transform.position;

        // The rig is placed 30 units along −x from the citizen and keeps its height. The camera's
        // local offset is cleared and its pitch set to 60 degrees.
        Singleton<GameController>.Instance.CameraContainer.transform.position = new Vector3( location.x - 30, Singleton<GameController>.Instance.CameraContainer.transform.position.y, location.z);
        Singleton<GameController>.Instance.camControl.Cam.transform.localPosition = Vector3.zero;
        Singleton<GameController>.Instance.camControl.Cam.transform.localRotation = Quaternion.Euler(new Vector3(60, 0, 0));
        // A working citizen selects and outlines its work building instead. Any other citizen is
        // selected, and following is cleared. The follow coroutine's loop checks that flag and
        // ends on its own.
        if((Singleton<GameController>.Instance.citizControl.GetCitizenById(citizenId).Working))
        {
            Singleton<GameController>.Instance.buildingControl.SelectedBuilding = Singleton<GameController>.Instance.buildingControl.GetBuildingById(Singleton<GameController>.Instance.citizControl.GetCitizenById(citizenId).WorkBuilding);
            Singleton<GameController>.Instance.buildingControl.GetComponentInChildren<Outliner>().OutlineBuilding(Singleton<GameController>.Instance.buildingControl.SelectedBuilding.gameObject);
            Singleton<GameController>.Instance.uIC.BuildingSelected();
        }
        else
        {
            if (Singleton<GameController>.Instance.camControl.followingCitizen)
            {
                Singleton<GameController>.Instance.camControl.followingCitizen = false;
            }
            Singleton<GameController>.Instance.uIC.LoadCitizenStats(Singleton<GameController>.Instance.citizControl.GetCitizenById(citizenId));
            Singleton<GameController>.Instance.citizControl.SelectedCitizen = Singleton<GameController>.Instance.citizControl.GetCitizenById(citizenId);
            Singleton<GameController>.Instance.uIC.CitizenSelected();

        }
    }


    public void CameraRotationInversion()
    {
        if (CameraRotationInverted == 1)
        {
            CameraRotationInverted = -1;
        }else
        {
            CameraRotationInverted = 1;
        }
    }

    public void SetCameraRotationInversion(int newCamRot)
    {
        CameraRotationInverted = newCamRot;
    }

    public bool followingCitizen = false;

    /// <summary>
    /// Each call toggles following on or off.
    /// </summary>
    public void StartFollowCitizen()
    {
        if (!followingCitizen)
        {
            followingCitizen = true;
            StartCoroutine("FollowSelectedCitizen");
        }else
        {
            followingCitizen = false;
            StopCoroutine("FollowSelectedCitizen");
        }
    }

    IEnumerator FollowSelectedCitizen()
    {
        // The citizen id and transform are captured once. The loop ends when the selection changes
        // or following is cleared.
        int SCitizID = Singleton<GameController>.Instance.citizControl.SelectedCitizen.Id;
        Transform target = Singleton<GameController>.Instance.citizControl.SelectedCitizen.transform;
        Vector3 distance = target.position - container.transform.position;
        while ((SCitizID == Singleton<GameController>.Instance.citizControl.SelectedCitizen.Id)  && followingCitizen)
        {
            // This keeps the offset taken at the start, so the camera moves with the citizen
            // without recentring.
            container.transform.position = (target.transform.position) - distance;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
    }
}
