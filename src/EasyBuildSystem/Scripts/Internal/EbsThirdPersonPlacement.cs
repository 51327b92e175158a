/*
 * Adds keyboard and mouse control on top of EbsPlacement. With UseCreativeMode, releasing the mode
 * keys enters placement or destruction, the scroll wheel cycles through EbsManager's prefab
 * collection while not placing, and the validate and cancel keys place, remove or leave the mode.
 * Without it, only validate and cancel act, on a mode entered elsewhere. Input is read before
 * base.Update, so an action uses the flags from the previous frame's checks, and Awake publishes
 * the component as a static Instance.
 */
using UnityEngine;
using EasyBuildSystem.Scripts.Internal.Managers;

namespace EasyBuildSystem.Scripts.Internal
{
    public class EbsThirdPersonPlacement : EbsPlacement
    {
        #region Settings

        public KeyCode PlacementModeActionKey = KeyCode.E;
        public KeyCode DestructionModeActionKey = KeyCode.R;

        public bool UseCreativeMode = true;

        #endregion

        #region Methods

        public override void Update()
        {
            if (UseCreativeMode == true)
            {
                // GetKeyUp fires on release; the placement key wins if both are released in the
                // same frame.
                if (Input.GetKeyUp(PlacementModeActionKey))
                {
                    ChangeMode(EbsModeEnum.Placement);
                }
                else if (Input.GetKeyUp(DestructionModeActionKey))
                {
                    ChangeMode(EbsModeEnum.Destruction);
                }

                // Keeps CurrentPrefab equal to Collection.Prefabs[Index] on every frame outside
                // placement, which ChangeMode reads when placement is entered.
                if (CurrentMode != EbsModeEnum.Placement)
                {
                    // An empty collection returns from Update entirely, so base.Update and the
                    // destruction keys are skipped as well.
                    if (EbsManager.Instance.Collection.Prefabs.Count <= 0) { return; }

                    float mouseWheel = Input.GetAxis("Mouse ScrollWheel");

                    // Scrolling wraps: with 4 prefabs, up from Index 3 gives 0 and down from 0
                    // gives 3.
                    if (mouseWheel > 0)
                    {
                        if (Index < EbsManager.Instance.Collection.Prefabs.Count - 1)
                        {
                            Index += 1;
                        }
                        else
                        {
                            Index = 0;
                        }
                    }
                    else if (mouseWheel < 0)
                    {
                        if (Index > 0)
                        {
                            Index -= 1;
                        }
                        else
                        {
                            Index = EbsManager.Instance.Collection.Prefabs.Count - 1;
                        }
                    }

                    SelectPrefab(EbsManager.Instance.Collection.Prefabs[Index]);
                }

                if (CurrentMode == EbsModeEnum.Placement)
                {
                    if (Input.GetKeyUp(ValidateActionKey)) { PlacePrefab(); }
                    // Cancel leaves to None; that ChangeMode already destroys the preview and
                    // hides the attachments.
                    if (Input.GetKeyUp(CancelActionKey)) { ChangeMode(EbsModeEnum.None); CancelPreview(); }
                }
                else if (CurrentMode == EbsModeEnum.Destruction)
                {
                    if (Input.GetKeyUp(ValidateActionKey)) { RemovePrefab(); }
                    if (Input.GetKeyUp(CancelActionKey)) { ChangeMode(EbsModeEnum.None); CancelRemovePreview(); }
                }
            }
            else
            {
                if (CurrentMode == EbsModeEnum.Placement)
                {
                    if (Input.GetKeyUp(ValidateActionKey)) { PlacePrefab(); }
                    if (Input.GetKeyUp(CancelActionKey)) { ChangeMode(EbsModeEnum.None); CancelPreview(); }
                }
                else if (CurrentMode == EbsModeEnum.Destruction)
                {
                    if (Input.GetKeyUp(ValidateActionKey)) { RemovePrefab(); }
                    if (Input.GetKeyUp(CancelActionKey)) { ChangeMode(EbsModeEnum.None); CancelRemovePreview(); }
                }
            }

            // Runs after input, so a mode entered this frame runs its first frame at once.
            base.Update();
        }

        /// <summary>
        /// Position in Collection.Prefabs, starting at 0.
        /// </summary>
        private int Index;

        /// <summary>
        /// Each Awake overwrites Instance, so with several components the last one awoken is
        /// referenced.
        /// </summary>
        private void Awake() { Instance = this; }

        public static EbsThirdPersonPlacement Instance;

#endregion
    }
}
