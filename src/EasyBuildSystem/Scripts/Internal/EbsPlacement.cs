/*
 * Runs a build tool frame by frame from whichever mode is current. In placement mode, a ray from
 * the cursor, the screen centre or an origin transform creates a preview of the selected prefab.
 * The preview is moved (directly, smoothed or grid-snapped, snapping onto a matching open
 * attachment) and tinted green or red, and condition, area and detection checks decide CanPlace.
 * PlacePrefab then has EbsManager spawn the real piece at the preview's pose; in destruction mode
 * the ray marks the EbsPrefab under it, and RemovePrefab destroys it if its conditions and the
 * nearest area allow. CanPlace, OutOfRange, CurrentAttachment and the two preview references are
 * shared state written by the per-frame tests and only read by PlacePrefab and RemovePrefab, so
 * those calls act on the last frame's results; both successful actions cancel their preview and
 * return to None mode through ChangeMode.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EasyBuildSystem.Scripts.Events;
using EasyBuildSystem.Scripts.Internal.Extensions;
using EasyBuildSystem.Scripts.Internal.Managers;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;
using EasyBuildSystem.Scripts.Internal.Components.Condition;
using EasyBuildSystem.Scripts.Internal.Components.Condition.Custom;
using EasyBuildSystem.Scripts.Internal.Components.Utils;
using EasyBuildSystem.Scripts.Internal.Components.Attachment;
using EasyBuildSystem.Scripts.Internal.Components.Area;
using EasyBuildSystem.Scripts.Internal.Components.Detection;
using EasyBuildSystem.Scripts.Internal.Components.AOE;

namespace EasyBuildSystem.Scripts.Internal
{
    /// <summary>
    /// Update is virtual so a derived class can read input first and then call this version, as
    /// EbsThirdPersonPlacement does.
    /// </summary>
    public class EbsPlacement : MonoBehaviour
    {
        #region Settings

        /// <summary>
        /// Neither key is read in this class; EbsThirdPersonPlacement polls both to place, remove
        /// or cancel.
        /// </summary>
        public KeyCode ValidateActionKey = KeyCode.Mouse0;
        public KeyCode CancelActionKey = KeyCode.Mouse1;

        /// <summary>
        /// Layer filter for both the placement and the destruction raycasts; colliders on other
        /// layers are ignored.
        /// </summary>
        public LayerMask RaycastLayers;

        /// <summary>
        /// Cursor and Center pick the ray origin in both modes; any other value uses
        /// RaycastOriginTransform in placement, while destruction treats every non-Cursor value as
        /// Center.
        /// </summary>
        public EbsRaycastOriginEnum RaycastType;

        /// <summary>
        /// When this is null in that mode the Ray is not rebuilt, and the previous frame's ray is
        /// cast again.
        /// </summary>
        public Transform RaycastOriginTransform;

        /// <summary>
        /// Passed as the z of the viewport point, so for the Center origin the ray starts this many
        /// units in front of the camera.
        /// </summary>
        public float RaycastOffset = 1f;
        /// <summary>
        /// Hits closer than ActionDistance are in range; hits between the two distances set
        /// OutOfRange and tint red; beyond OutOfRangeDistance the ray hits nothing. With the
        /// defaults, a hit at 12 units is out of range and one at 25 is a miss.
        /// </summary>
        public float ActionDistance = 5f;
        public float OutOfRangeDistance = 20f;

        /// <summary>
        /// When set and the placement ray misses, the preview is cancelled if the stored hit has no
        /// collider.
        /// </summary>
        public bool HidePreviewIfOutOfRange;

        /// <summary>
        /// These colours, the duration and the lerp flag go to ChangeAllMaterialsColorInChildren:
        /// green when the last check allowed placement, red otherwise and on every remove preview.
        /// </summary>
        public bool PreviewLerpColor;
        public Color PreviewGreenColor = new Color(0, 1, 0, 0.5f);
        public Color PreviewRedColor = new Color(1, 0, 0, 0.5f);
        public float PreviewLerpTime = 15f;

        /// <summary>
        /// None sets the pose each frame, Smooth lerps toward it, and Grid rounds the position
        /// through PositionToGridPosition.
        /// </summary>
        public EbsMovementEnum PreviewMovementType;
        /// <summary>
        /// When false, MovePreview leaves the rotation alone, except where Grid or Smooth parent
        /// the preview onto an attachment and reset its local rotation.
        /// </summary>
        public bool PreviewAutoRotate = true;
        /// <summary>
        /// Added to the hit point whenever the preview follows the ray instead of an attachment.
        /// </summary>
        public Vector3 PreviewOffset;
        public float PreviewGridSize = 1f;
        public float PreviewGridOffset;
        /// <summary>
        /// Lerp fraction per second: each frame moves PreviewSmoothTime * deltaTime of the
        /// remaining gap, so 5 at 50 fps closes 10% per frame.
        /// </summary>
        public float PreviewSmoothTime = 5f;

        /// <summary>
        /// Sounds play only when Audio is assigned and the matching list has at least one clip.
        /// </summary>
        public AudioSource Audio;
        public List<AudioClip> PlacementSounds;
        public List<AudioClip> DestructionSounds;

        /// <summary>
        /// Enables PreviewCamera in Start and moves each new preview to the "Ebs Preview Camera"
        /// layer.
        /// </summary>
        public bool UsePreviewCamera;
        /// <summary>
        /// Camera.main is cached in Start; every placement and destruction ray is built from it.
        /// </summary>
        private Camera cam;

        [HideInInspector]
        public Camera PreviewCamera;

        /// <summary>
        /// Only ChangeMode reads these: with an AOE assigned and UseAOE set, entering placement
        /// enables no attachments from here.
        /// </summary>
        public bool UseAOE;

        public EbsAOE AOE;

        #endregion

        #region Variables

        /// <summary>
        /// Set on each placement or destruction frame from the ray's hit distance; it blocks both
        /// PlacePrefab and RemovePrefab.
        /// </summary>
        [HideInInspector] public bool OutOfRange;
        /// <summary>
        /// Reset to false on every preview frame after the tint is chosen, and set true only when
        /// every check passes; PlacePrefab refuses while it is false.
        /// </summary>
        [HideInInspector] public bool CanPlace;
        /// <summary>
        /// No code here sets it true; it blocks placement and forces the red tint, and
        /// CreatePreview resets it.
        /// </summary>
        public bool BuildingCollision;
        [HideInInspector] public EbsModeEnum CurrentMode;
        [HideInInspector] public EbsPrefab CurrentPrefab;
        /// <summary>
        /// The attachment whose own collider the placement ray hit this frame, or null.
        /// </summary>
        [HideInInspector] public EbsAttachment CurrentAttachment;
        [HideInInspector] public GameObject CurrentPreview;
        /// <summary>
        /// The piece targeted in destruction mode; while targeted, its build visuals are swapped
        /// for its red preview.
        /// </summary>
        [HideInInspector] public EbsPrefab CurrentRemovePreview;

        /// <summary>
        /// Kept across frames; a failed raycast still overwrites Hit through its out parameter.
        /// </summary>
        private RaycastHit Hit;
        private Ray Ray;

        /// <summary>
        /// placementActive makes CheckNearestArea start at most once per stay in placement mode;
        /// delayInterval times the 0.1 s wait before it may start.
        /// </summary>
        private bool placementActive;
        private float delayInterval;

        /// <summary>
        /// The area nearest the preview, refreshed both by CheckNearestArea and synchronously in
        /// PlacementModeTest.
        /// </summary>
        EbsArea Area;

        #endregion

        #region Build Methods

        /// <summary>
        /// Dispatches one frame of the current mode; in None it clears placementActive so a later
        /// placement session can start its area coroutine again.
        /// </summary>
        public virtual void Update()
        {
            if (CurrentMode == EbsModeEnum.Placement)
            {
                PlacementMode();
            }
            else if (CurrentMode == EbsModeEnum.Destruction)
            {
                DestructionMode();
            }
            else
            {
                if (placementActive) { placementActive = false; }
            }
        }

        /// <summary>
        /// A null prefab is ignored and the old selection kept; an existing preview is not rebuilt
        /// for the new prefab.
        /// </summary>
        public void SelectPrefab(EbsPrefab prefab)
        {
            if (prefab == null) { return; }

            CurrentPrefab = prefab;
        }

        public void ChangeMode(EbsModeEnum mode)
        {
            // Re-entering the current mode returns early, so no cleanup happens and no ChangedMode
            // event is raised.
            if (CurrentMode == mode) { return; }

            // The remove preview goes first: CancelRemovePreview restores the piece and nulls the
            // reference, so CancelPreview's own Destroy of CurrentRemovePreview cannot reach it.
            if (CurrentRemovePreview != null)
            {
                CancelRemovePreview();
            }

            if (CurrentPreview != null)
            {
                CancelPreview();
            }

            CurrentMode = mode;

            // Entering placement needs CurrentPrefab set, since its Type chooses which attachments
            // are enabled, at unlimited range from this object's position.
            if (CurrentMode == EbsModeEnum.Placement)
            {
                if (AOE != null)
                {
                    if (UseAOE == false)
                    {
                        EbsManager.Instance.EnableAllAttachmentsOfType(CurrentPrefab.Type, transform.position, float.PositiveInfinity);
                    }
                }
                else
                {
                    EbsManager.Instance.EnableAllAttachmentsOfType(CurrentPrefab.Type, transform.position, float.PositiveInfinity);
                }
            }
            else
            {
                // Destruction and None both hide every attachment.
                EbsManager.Instance.DisableAllAttachments();
            }

            // Raised after the previews are cleared and the new mode is stored.
            EbsEvents.ChangedMode(CurrentMode);
        }

        /// <summary>
        /// Uses the flags from the latest PlacementModeTest instead of rechecking; returns true
        /// once the manager has been asked to place.
        /// </summary>
        public bool PlacePrefab()
        {
            if (CanPlace == false) { return false; }

            if (BuildingCollision == true) { return false; }

            if (OutOfRange == true) { return false; }

            if (Audio != null && PlacementSounds.Count > 0)
            {
                EbsUtility.PlayRandomSound(Audio, PlacementSounds.ToArray());
            }

            // On the ground only x and z come from the preview and the height passed is 0.1; on an
            // attachment the preview's height is kept.
            EbsPrefab Build = EbsManager.Instance.PlacePrefab(CurrentPrefab, new Vector3(CurrentPreview.transform.position.x, CurrentAttachment != null ? CurrentPreview.transform.position.y : 0.1f, CurrentPreview.transform.position.z), CurrentPreview.transform.rotation, null, CurrentAttachment);

            // The attachment is linked to the new piece and closed, so no later preview can snap
            // to it; RemovePrefab reopens it unless ConstantState is set.
            if (CurrentAttachment != null)
            {
                Build.LinkedAttachment = CurrentAttachment;
                CurrentAttachment.AllowPlacement = false;
            }

            // Each success destroys the preview and leaves placement, so one piece is placed per
            // entry into the mode.
            CancelPreview();
            ChangeMode(EbsModeEnum.None);

            return true;
        }

        /// <summary>
        /// Checks run in order: range, a target, the CantDestroy condition, then the rules of the
        /// area nearest the piece. Any failure returns with nothing changed.
        /// </summary>
        public void RemovePrefab()
        {
            if (OutOfRange == true) { return; }

            if (CurrentRemovePreview == null) { return; }

            // CantDestroy pieces can still be targeted and shown red, but are never removed.
            if (CurrentRemovePreview.Condition.CheckConditionType(EbsCustomConditionEnum.CantDestroy))
            {
                return;
            }

            // IgnoreAreas skips the area rules; they are also skipped when no nearest area is
            // returned.
            if (CurrentRemovePreview.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAreas) == false)
            {
                // The area is looked up at the piece's position, not at this object's.
                EbsArea AreaToCheck = EbsManager.Instance.GetNearestArea(CurrentRemovePreview.transform.position);

                if (AreaToCheck != null)
                {
                    // With a non-empty list, removal continues only if an entry equals the removed
                    // piece's Type. An empty list falls back to AllowDestruction.
                    if (AreaToCheck.AllowDestructionOnlyTypes.Length > 0)
                    {
                        if (!AreaToCheck.AllowDestructionOnlyTypes.Contains(CurrentRemovePreview.Type))
                        {
                            return;
                        }
                    }
                    else if (AreaToCheck.AllowDestruction == false)
                    {
                        return;
                    }
                }
            }

            // Reopens the attachment the piece was placed on so it can take a new piece;
            // attachments with ConstantState set keep their AllowPlacement as is.
            if (CurrentRemovePreview.LinkedAttachment != null)
            {
                if (CurrentRemovePreview.LinkedAttachment.ConstantState == false)
                {
                    CurrentRemovePreview.LinkedAttachment.AllowPlacement = true;
                }
            }

            if (Audio != null && DestructionSounds.Count > 0)
            {
                EbsUtility.PlayRandomSound(Audio, DestructionSounds.ToArray());
            }

            // Destroys the piece through the manager, clears the targeting state, then leaves
            // destruction mode.
            EbsManager.Instance.DestroyPrefab(CurrentRemovePreview);
            CancelRemovePreview();
            ChangeMode(EbsModeEnum.None);
        }

        /// <summary>
        /// Chooses a pose for the preview by movement type. In each type, a current attachment
        /// whose Type Name and UniqueId match the prefab and that allows placement pulls the
        /// preview onto it; otherwise the preview follows position plus PreviewOffset.
        /// IgnoreAttachmentRotation stops every rotation change here. PlacementModeTest passes the
        /// preview's own rotation while following the ray, so a rotation set by RotatePreview
        /// survives.
        /// </summary>
        public void MovePreview(EbsPrefab prefab, GameObject preview, Vector3 position, Quaternion rotation, EbsMovementEnum type)
        {
            if (preview == null) { return; }

            // None: SetParent keeping the world pose, then a zero local position, puts the preview
            // exactly on the attachment's origin in one frame.
            if (type == EbsMovementEnum.None) // Movement Type : None
            {
                if (CurrentAttachment)
                {
                    // Matching here compares Type Name and UniqueId, whereas PlacementModeTest
                    // compares Type with ==.
                    if (prefab.Type.Name == CurrentAttachment.Type.Name && prefab.Type.UniqueId == CurrentAttachment.Type.UniqueId && CurrentAttachment.AllowPlacement == true)
                    {
                        preview.transform.SetParent(CurrentAttachment.transform, true);
                        preview.transform.localPosition = Vector3.zero;

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            if (PreviewAutoRotate == true)
                            {
                                preview.transform.rotation = rotation;
                            }
                        }
                    }
                    else
                    {
                        // A non-matching or closed attachment is treated like open ground.
                        preview.transform.position = position + (PreviewOffset);

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            if (PreviewAutoRotate == true)
                            {
                                preview.transform.rotation = rotation;
                            }
                        }
                    }
                }
                else
                {
                    preview.transform.position = position + (PreviewOffset);

                    if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                    {
                        if (PreviewAutoRotate == true)
                        {
                            preview.transform.rotation = rotation;
                        }
                    }
                }
            }
            else if (type == EbsMovementEnum.Smooth) // Movement Type : Smooth
            {
                if (CurrentAttachment)
                {
                    if (prefab.Type.Name == CurrentAttachment.Type.Name && prefab.Type.UniqueId == CurrentAttachment.Type.UniqueId && CurrentAttachment.AllowPlacement == true)
                    {
                        // Smooth onto an attachment: the preview glides toward the attachment's
                        // position and rotation, then is parented and snapped once within 0.1
                        // units.
                        preview.transform.position = Vector3.Lerp(preview.transform.position, CurrentAttachment.transform.position, PreviewSmoothTime * Time.deltaTime);

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            if (PreviewAutoRotate == true)
                            {
                                preview.transform.rotation = Quaternion.Lerp(preview.transform.rotation, CurrentAttachment.transform.rotation, PreviewSmoothTime * Time.deltaTime);
                            }
                        }

                        if (Vector3.Distance(preview.transform.position, CurrentAttachment.transform.position) <= 0.1f)
                        {
                            preview.transform.SetParent(CurrentAttachment.transform, true);
                            preview.transform.localPosition = Vector3.zero;
                        }

                        // When the rotations' dot product is at most 0.1, the preview is parented
                        // and, unless rotation is ignored, given the attachment's rotation.
                        if (Quaternion.Dot(preview.transform.rotation, CurrentAttachment.transform.rotation) <= 0.1f)
                        {
                            preview.transform.SetParent(CurrentAttachment.transform, true);

                            if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                            {
                                preview.transform.localRotation = Quaternion.identity;
                            }
                        }
                    }
                    else
                    {
                        // Only gaps of 1 unit or more are closed, so the preview can rest up to 1
                        // unit off the hit. Example: a 3-unit gap with PreviewSmoothTime 5 at
                        // deltaTime 0.02 moves it 0.3 units this frame.
                        if (Vector3.Distance(preview.transform.position, position + (PreviewOffset)) >= 1.0f)
                        {
                            preview.transform.position = Vector3.Lerp(preview.transform.position, position + (PreviewOffset), PreviewSmoothTime * Time.deltaTime);
                        }

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            if (PreviewAutoRotate == true)
                            {
                                preview.transform.rotation = Quaternion.Lerp(preview.transform.rotation, rotation, PreviewSmoothTime * Time.deltaTime);
                            }
                        }
                    }
                }
                else
                {
                    if (Vector3.Distance(preview.transform.position, position + (PreviewOffset)) >= 1.0f)
                    {
                        preview.transform.position = Vector3.Lerp(preview.transform.position, position + (PreviewOffset), PreviewSmoothTime * Time.deltaTime);
                    }

                    if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                    {
                        if (PreviewAutoRotate == true)
                        {
                            preview.transform.rotation = Quaternion.Lerp(preview.transform.rotation, rotation, PreviewSmoothTime * Time.deltaTime);
                        }
                    }
                }
            }
            else if (type == EbsMovementEnum.Grid) // Movement Type : Grid
            {
                // Grid onto an attachment: parents at its origin and matches its rotation unless
                // rotation is ignored, regardless of PreviewAutoRotate.
                if (CurrentAttachment)
                {
                    if (prefab.Type.Name == CurrentAttachment.Type.Name && prefab.Type.UniqueId == CurrentAttachment.Type.UniqueId && CurrentAttachment.AllowPlacement == true)
                    {
                        preview.transform.SetParent(CurrentAttachment.transform, true);
                        preview.transform.localPosition = Vector3.zero;

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            preview.transform.localRotation = Quaternion.identity;
                        }
                    }
                    else
                    {
                        // Off attachments, the offset hit point is snapped through
                        // PositionToGridPosition with PreviewGridSize and PreviewGridOffset.
                        preview.transform.position = EbsUtility.PositionToGridPosition(PreviewGridSize, PreviewGridOffset, position + (PreviewOffset));

                        if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                        {
                            if (PreviewAutoRotate == true)
                            {
                                preview.transform.rotation = rotation;
                            }
                        }
                    }
                }
                else
                {
                    preview.transform.position = EbsUtility.PositionToGridPosition(PreviewGridSize, PreviewGridOffset, position + (PreviewOffset));

                    if (prefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                    {
                        if (PreviewAutoRotate == true)
                        {
                            preview.transform.rotation = rotation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the preview by Euler angles in its local space, so (0, 90, 0) is a quarter turn;
        /// does nothing without a preview.
        /// </summary>
        public void RotatePreview(Vector3 rotateAxis)
        {
            if (CurrentPreview == null) { return; }

            CurrentPreview.transform.Rotate(rotateAxis);
        }

        /// <summary>
        /// Puts the targeted piece back to its build look and forgets it; the flags are reset only
        /// when there was a target.
        /// </summary>
        public void CancelRemovePreview()
        {
            if (CurrentRemovePreview == null) { return; }

            CanPlace = false;
            OutOfRange = false;

            CurrentRemovePreview.ShowBuildPrefab();
            CurrentRemovePreview.HidePreviewPrefab();

            CurrentRemovePreview = null;
        }

        /// <summary>
        /// PreviewCanceled is raised only when a preview existed. CurrentPreview is cleared here,
        /// since Unity's overloaded == reports it null only once the deferred Destroy has run at
        /// frame end.
        /// </summary>
        public void CancelPreview()
        {
            // Without a preview, nothing is reset and no event is raised.
            if (CurrentPreview == null) { return; }

            CanPlace = false;
            OutOfRange = false;

            if (CurrentPreview != null)
            {
                Destroy(CurrentPreview.gameObject);
                CurrentPreview = null;
            }

            // Destroy on the EbsPrefab component removes only that component, not the piece's
            // GameObject.
            if (CurrentRemovePreview != null)
            {
                Destroy(CurrentRemovePreview);
            }
            
            EbsEvents.PreviewCanceled();
        }

#endregion

        #region Main Methods

        /// <summary>
        /// Camera.main must exist when this starts, since every later ray is built from the cached
        /// camera.
        /// </summary>
        void Start()
        {
            cam = Camera.main;

            // The preview camera is switched on or off once here; later changes to
            // UsePreviewCamera only affect the layer of new previews.
            if (UsePreviewCamera == true)
            {
                if (PreviewCamera != null)
                {
                    PreviewCamera.enabled = true;
                }
            }
            else
            {
                if (PreviewCamera != null)
                {
                    PreviewCamera.enabled = false;
                }
            }

            // All attachments start hidden until placement mode enables those of the selected
            // type.
            EbsManager.Instance.DisableAllAttachments();
        }

        /// <summary>
        /// About 0.1 s into placement the area coroutine is started once, while the placement test
        /// runs every frame from the first.
        /// </summary>
        void PlacementMode()
        {
            if (delayInterval >= 0.1f)
            {
                if (placementActive == false)
                {
                    placementActive = true;

                    StartCoroutine(CheckNearestArea());
                }
                delayInterval = 0;
            }
            else
            {     
                delayInterval += Time.deltaTime;
            }

            PlacementModeTest();
        }

        /// <summary>
        /// Refreshes Area every 0.1 s while a preview exists. If no preview exists when it resumes,
        /// it ends at once and placementActive stays true, so no new coroutine starts until the
        /// mode leaves Placement.
        /// </summary>
        IEnumerator CheckNearestArea()
        {
            // The coroutine is started just before PlacementModeTest in the same frame, so waiting
            // for the frame's end lets a preview created in that test exist first.
            yield return new WaitForEndOfFrame();

            while (CurrentPreview != null)
            {
                yield return new WaitForSeconds(0.1f);

                if (CurrentPreview == null) { yield break; }

                Area = EbsManager.Instance.GetNearestArea(CurrentPreview.transform.position);
            }
        }

        /// <summary>
        /// With no preview, it only creates one at the first hit. With one, it picks the hit
        /// attachment, moves and tints the preview, resets CanPlace, then runs the condition, area,
        /// detection and attachment checks; each failing check returns and leaves CanPlace false.
        /// The tint is chosen before the reset, so it shows the previous frame's result.
        /// </summary>
        void PlacementModeTest()
        {
            if (CurrentPrefab == null) { return; }

            if (RaycastType == EbsRaycastOriginEnum.Cursor)
            {
                // Cursor: a ray through the mouse position from the cached camera.
                Ray = cam.ScreenPointToRay(Input.mousePosition + (new Vector3(0f, 0f, RaycastOffset)));
            }
            else if(RaycastType == EbsRaycastOriginEnum.Center)
            {
                // Center: starts at the viewport centre but points along this object's forward,
                // not the camera's.
                Ray = new Ray(cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, RaycastOffset)), transform.forward);
            }
            else
            {
                if (RaycastOriginTransform != null)
                {
                    Ray = new Ray(RaycastOriginTransform.position, transform.forward);
                }
            }

            if (CurrentPreview != null)
            {
                // Cast no farther than OutOfRangeDistance; anything beyond counts as a miss.
                if (Physics.Raycast(Ray, out Hit, OutOfRangeDistance, RaycastLayers))
                {
                    // Only an EbsAttachment on the hit collider itself counts; one on a parent is
                    // ignored.
                    if (Hit.collider.GetComponent<EbsAttachment>() != null)
                    {
                        CurrentAttachment = Hit.collider.GetComponent<EbsAttachment>();
                    }
                    else
                    {
                        CurrentAttachment = null;
                    }

                    // Move the preview
                    MovePreview(CurrentPrefab, CurrentPreview, Hit.point, CurrentPreview.transform.rotation, PreviewMovementType);

                    // Base Checks
                    if (Hit.distance <= ActionDistance)
                    {
                        // Range uses the ray's hit distance, not the distance from this object to
                        // the preview.
                        OutOfRange = false;
                    }
                    else
                    {
                        OutOfRange = true;
                    }

                    if (OutOfRange == true || CanPlace == false || BuildingCollision == true)
                    {
                        EbsUtility.ChangeAllMaterialsColorInChildren(CurrentPreview, PreviewRedColor, PreviewLerpTime, PreviewLerpColor);
                        CurrentPreview.SetActive(true);
                    }
                    else
                    {
                        EbsUtility.ChangeAllMaterialsColorInChildren(CurrentPreview, PreviewGreenColor, PreviewLerpTime, PreviewLerpColor);
                        CurrentPreview.SetActive(true);
                    }

                    // From here, CanPlace becomes true only by reaching one of the final
                    // assignments below.
                    CanPlace = false;

                    // Conditions Checks
                    if (CurrentPrefab.Condition != null)
                    {
                        // Unless FreePlacement is set, hitting any existing piece (a collider
                        // under an EbsPrefab) away from an attachment rejects placement.
                        if (CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.FreePlacement) == false)
                        {
                            if(Hit.collider.transform.root != null)
                            {
                                if(Hit.collider.transform.GetComponentInParent<EbsPrefab>() && CurrentAttachment == null)
                                {
                                    return;
                                }
                            }
                        }

                        // Area is re-read here every frame, so placement does not wait for
                        // CheckNearestArea's 0.1 s refresh.
                        if (CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAreas) == false)
                        {
                            Area = EbsManager.Instance.GetNearestArea(CurrentPreview.transform.position);

                            // With no nearest area, no area rule applies.
                            if (Area != null)
                            {
                                // With a non-empty list, placement needs an entry to equal
                                // CurrentPrefab.Type. An empty list falls back to AllowPlacement.
                                if(Area.AllowPlacementOnlyTypes.Length > 0)
                                {
                                    if(!Area.AllowPlacementOnlyTypes.Contains(CurrentPrefab.Type))
                                    {
                                        return;
                                    }
                                }
                                else if(Area.AllowPlacement == false)
                                {
                                    return;
                                }
                            }
                        }

                        //Check the detection possibility
                        if (CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.PlaceableOnlyWithDetection))
                        {
                            // With a terrain manager, a tree within TreeDetectionRadius rejects
                            // first, and the surface check (argument 1) runs only when that tree
                            // test does not reject. Without one, only the surface check runs, with
                            // argument -1.
                            if (EbsManager.Instance.Terrain != null)
                            {
                                if (CurrentPrefab.Terrain != null && CurrentPrefab.Terrain.TreeDetection == true && EbsManager.Instance.Terrain.CheckNearestTree(CurrentPreview.transform.position, CurrentPrefab.Terrain.TreeDetectionRadius, EbsManager.Instance.Terrain.ActiveTerrain) == true)
                                {
                                    return;
                                }
                                else if (CurrentPrefab.Detection != null && CurrentPrefab.Detection.DetectionShape != EasyBuildSystem.Scripts.Components.Detection.EbsDetectionShapeEnum.None && EbsManager.Instance.Detection.CheckSurface(CurrentPrefab.Detection, CurrentPreview.transform.position, 1) == false)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (CurrentPrefab.Detection != null && CurrentPrefab.Detection.DetectionShape != EasyBuildSystem.Scripts.Components.Detection.EbsDetectionShapeEnum.None && EbsManager.Instance.Detection.CheckSurface(CurrentPrefab.Detection, CurrentPreview.transform.position, -1) == false)
                                {
                                    return;
                                }
                            }
                        }

                        // Needs an attachment under the ray; one of the same Type that is already
                        // taken rejects, while one of another Type passes this check.
                        if (CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.PlaceableOnlyOnAttachments))
                        {
                            if (CurrentAttachment == null)
                            {
                                return;
                            }
                            else
                            {
                                if (CurrentAttachment.Type == CurrentPrefab.Type && CurrentAttachment.AllowPlacement == false)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    // Final Check
                    if (CurrentAttachment != null)
                    {
                        // Unless IgnoreAttachments is set, hovering an attachment of another Type
                        // or a closed one leaves CanPlace false. A matching open one pulls the
                        // preview again with the attachment's own pose, and CanPlace is set only
                        // once the preview sits on it; with Smooth this takes several frames of
                        // gliding until the 0.1-unit snap.
                        if(CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachments) == false)
                        {
                            if (CurrentAttachment.Type == CurrentPrefab.Type && CurrentAttachment.AllowPlacement == true)
                            {
                                MovePreview(CurrentPrefab, CurrentPreview, CurrentAttachment.transform.position, CurrentAttachment.transform.rotation, PreviewMovementType);

                                // Unity's Vector3 == and Quaternion != compare with a small
                                // tolerance, so exact float equality is not needed.
                                if (CurrentPreview.transform.position == CurrentAttachment.transform.position)
                                {
                                    if (CurrentPrefab.Condition.CheckConditionType(EbsCustomConditionEnum.IgnoreAttachmentRotation) == false)
                                    {
                                        if(CurrentPreview.transform.rotation != CurrentAttachment.transform.rotation)
                                        {
                                            return;
                                        }
                                    }

                                    CanPlace = true;
                                }
                            }
                        }
                        else
                        {
                            CanPlace = true;
                        }
                    }
                    else
                    {
                        // With no attachment under the ray, passing the checks above is enough.
                        CanPlace = true;
                    }
                }
                else
                {
                    // On a miss, CanPlace and the tint are left from the last hit, and the preview
                    // is moved or cancelled only when HidePreviewIfOutOfRange is set.
                    if (HidePreviewIfOutOfRange == true)
                    {
                        if (Hit.collider != null)
                        {
                            MovePreview(CurrentPrefab, CurrentPreview, Hit.point, CurrentPreview.transform.rotation, PreviewMovementType);
                        }
                        else
                        {
                            CancelPreview();
                        }
                    }

                    return;
                }
            }
            else //If no preview, create one.
            {
                // The creation frame runs no checks, so CanPlace stays false until the next frame.
                if (Physics.Raycast(Ray, out Hit, OutOfRangeDistance, RaycastLayers))
                {
                    CurrentPreview = CreatePreview(CurrentPrefab, Hit.point);
                }
            }
        }

        /// <summary>
        /// A piece is first only recorded; from the next frame on the same piece, it shows its red
        /// preview and attachments are hidden each frame. Moving to another piece restores the old
        /// one, so the new one shows only two frames later.
        /// </summary>
        void DestructionMode()
        {
            // Any non-Cursor origin, including the origin-transform type, uses the screen-centre
            // ray here.
            if (RaycastType == EbsRaycastOriginEnum.Cursor)
            {
                Ray = cam.ScreenPointToRay(Input.mousePosition + (new Vector3(0f, 0f, RaycastOffset)));
            }
            else
            {
                Ray = new Ray(cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, RaycastOffset)), transform.forward);
            }

            if (Physics.Raycast(Ray, out Hit, OutOfRangeDistance, RaycastLayers))
            {
                // Searching the parents lets any child collider of a piece select the whole piece.
                EbsPrefab piece = Hit.collider.transform.GetComponentInParent<EbsPrefab>();

                if (piece == null)
                {
                    CancelRemovePreview();
                    return;
                }

                if (CurrentRemovePreview == null)
                {
                    CurrentRemovePreview = piece;
                }
                else
                {
                    // Instance IDs tell whether the ray is still on the same piece.
                    if (CurrentRemovePreview.GetInstanceID() == piece.GetInstanceID())
                    {
                        CurrentRemovePreview.HideBuildPrefab();
                        CurrentRemovePreview.ShowPreviewPrefab();

                        EbsUtility.ChangeAllMaterialsColorInChildren(CurrentRemovePreview.PreviewPrefab, PreviewRedColor, PreviewLerpTime, PreviewLerpColor);
                        // Repeated every frame while targeting, so no attachment can show during
                        // destruction.
                        EbsManager.Instance.DisableAllAttachments();
                    }
                    else
                    {
                        CancelRemovePreview();
                    }
                }

                // Range is updated only for hits on a piece, since a non-piece hit returns first.
                if (Hit.distance <= ActionDistance)
                {
                    OutOfRange = false;
                }
                else
                {
                    OutOfRange = true;
                }
            }
            else
            {
                // A miss restores and forgets any targeted piece.
                CancelRemovePreview();
            }
        }

        /// <summary>
        /// Replaces any preview, resets the flags, spawns the prefab's PreviewPrefab at the hit
        /// with identity rotation and raises PreviewCreated; the caller stores the result in
        /// CurrentPreview.
        /// </summary>
        private GameObject CreatePreview(EbsPrefab prefab, Vector3 position)
        {
            if (CurrentPreview != null)
            {
                CancelPreview();
            }

            OutOfRange = false;
            CanPlace = false;
            // A preview destroyed inside a building never got its trigger exit.
            BuildingCollision = false;

            GameObject NewPreview = Instantiate(prefab.PreviewPrefab, position, Quaternion.identity);
            // Both flags were just reset, so CanPlace || !OutOfRange is true, and the new preview
            // always starts red, without lerp, until PlacementModeTest tints it.
            EbsUtility.ChangeAllMaterialsColorInChildren(NewPreview, CanPlace || !OutOfRange ? Color.red : Color.green, 15f, false);

            if (UsePreviewCamera == true)
            {
                // The layer is looked up by name, so a layer with exactly this name must exist in
                // the project.
                EbsUtility.SetLayerRecursively(NewPreview, LayerMask.NameToLayer("Ebs Preview Camera"));
            }

            EbsEvents.PreviewCreated();

            return NewPreview;
        }

#endregion

    } // END Class
} // END Namespace
