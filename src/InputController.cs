/*
 * Turns taps into game commands every frame. Outside menus, a single new touch is raycast from the
 * camera and dispatched by the tag of what it hits: buildings, friendly or enemy citizens, mounts,
 * chests, and anything else, which is treated as floor. citizenOrders holds a two-step order flow:
 * while it is set, the next tap gives the selected citizen an order instead of changing the
 * selection, and most successful orders clear it. While menus are active, held presses aim the
 * camera's Cannon at the floor instead. ActivateMenu switches between the two modes and hides HUD
 * parts and the touch camera controls.
 */
using UnityEngine;
using CnControls;

public class InputController : MonoBehaviour {

    /// <summary>
    /// Shared by both raycast branches and read only right after a successful cast.
    /// </summary>
    RaycastHit hit = new RaycastHit();
    
    private bool menusActive;
    private SensitiveJoystick joystic;

    /// <summary>
    /// When true, the next tap is an order for the selected citizen rather than a new selection.
    /// </summary>
    private bool citizenOrders;

    private Vector3 fingerPosition;

    private float xmoved;
    private float ymoved;
    private float distance;

    /// <summary>
    /// Records whether the minimap was shown when a menu opened, so closing the menu restores the
    /// minimap only if it was visible.
    /// </summary>
    private bool minimapstateBeforeActiveMenus;

    /// <summary>
    /// Clearing through this property also resets the orders button sprite. CitizenComand and
    /// ChangeCitizenOrdersState write the field directly and skip that reset.
    /// </summary>
    private bool CitizenOrders
    {
        get
        {
            return citizenOrders;
        }

        set
        {
            citizenOrders = value;
            
            if(!value)
            {
                GameController.Instance.uIC.SetCitizenOrdersDefaultSprite();
            }
        }
    }

    void Start () {
        joystic = GameObject.FindObjectOfType<SensitiveJoystick>();
    }
	
	// Update is called once per frame
	void Update () {
        TheRaycastFunction();    
    }

    public void TheRaycastFunction()
    {
        if (!menusActive)
        {
            if (Input.touchCount == 1)
            {
                // Ignores touches at the right edge. On a 1080-wide screen the cutoff is 1080 /
                // 1.12 ≈ 964 px.
                if (Input.GetTouch(0).position.x < Screen.width / 1.12f)
                {
                    // While the mini icon bar is shown, taps in the lower right are ignored: x
                    // beyond two thirds of the width and y below a quarter of the height. This
                    // check reads Input.mousePosition rather than the touch position.
                    if (GameController.Instance.uIC.MiniIconsBackground.activeSelf)
                    {
                        if (Input.mousePosition.x > Screen.width / 1.5f)
                        {
                            if (Input.mousePosition.y < Screen.height / 4f)
                            {
                                return;
                            }
                        }
                    }

                    // Only the frame in which a touch begins is handled, so a drag or hold issues
                    // at most one command.
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        Ray ray = GameController.Instance.camControl.Cam.ScreenPointToRay(Input.GetTouch(0).position);
                        hit = new RaycastHit();

                        if (Physics.Raycast(ray, out hit))
                        {
                            // Building functions

                            if (hit.collider.gameObject.CompareTag("Building"))
                            {
                                // Without pending orders, a tap selects the building. Its stats
                                // load into the UI, it becomes the selected building and is
                                // outlined, and the building panel opens. Citizen selection
                                // particles are hidden and camera following stops.
                                if (!CitizenOrders)
                                {

                                    GameController.Instance.uIC.LoadBuildingStats(hit.collider.gameObject.GetComponent<BuildingStats>());
                                    GameController.Instance.buildingControl.SelectedBuilding = hit.collider.gameObject.GetComponent<BuildingStats>();
                                    GameController.Instance.buildingControl.GetComponentInChildren<Outliner>().OutlineBuilding(hit.collider.gameObject);
                                    GameController.Instance.uIC.BuildingSelected();
                                    GameController.Instance.citizControl.SelectionParticles.SetActive(false);
                                    GameController.Instance.camControl.followingCitizen = false;
                                }

                                else if(!hit.collider.gameObject.GetComponent<BuildingStats>().UnderConstruction && (!GameController.Instance.citizControl.SelectedCitizen.Mounted) && (hit.collider.gameObject.GetComponent<BuildingStats>().entrance != null))
                                {
                                    // With orders pending, the citizen is sent to work only at a
                                    // finished building that has an entrance, and only while
                                    // unmounted. If any of these conditions fails, the orders stay
                                    // pending.
                                    GameController.Instance.citizControl.CitizenGoToWork(hit.collider.gameObject, GameController.Instance.citizControl.SelectedCitizen);
                                    GameController.Instance.buildingControl.GetComponentInChildren<Outliner>().CitizenInBuilding(hit.collider.gameObject);
                                    CitizenOrders = false;
                                }

                            }

                            // Citizen functions
                            else if (hit.collider.gameObject.CompareTag("Citizen"))
                            {
                                // Friendly citizens are selected or ordered to interact; enemy
                                // citizens become attack targets.
                                if (!hit.collider.gameObject.GetComponent<CitizenStats>().isEnemy)
                                {
                                    // Without pending orders, the tapped citizen becomes the
                                    // selection and camera following stops.
                                    if (!CitizenOrders && hit.collider.gameObject != GameController.Instance.citizControl.SelectedCitizen)
                                    {
                                        GameController.Instance.uIC.LoadCitizenStats(hit.collider.gameObject.GetComponent<CitizenStats>());
                                        GameController.Instance.citizControl.SelectedCitizen = hit.collider.gameObject.GetComponent<CitizenStats>();
                                        GameController.Instance.uIC.CitizenSelected();

                                        if (GameController.Instance.camControl.followingCitizen)
                                        {
                                            GameController.Instance.camControl.followingCitizen = false;
                                        }
                                    }

                                    else if(!GameController.Instance.citizControl.SelectedCitizen.Mounted  && hit.collider.gameObject != GameController.Instance.citizControl.SelectedCitizen.gameObject && CitizenOrders && !GameController.Instance.enemyControl.kingdomUnderAttack)
                                    {
                                        // An interaction is ordered only when the selected citizen
                                        // is unmounted, the target is another citizen and the
                                        // kingdom is not under attack. Otherwise the orders stay
                                        // pending.
                                        GameController.Instance.citizControl.PlayerControlCitizen(); // Para quitar cualquier orden previa si es que tiene
                                        GameController.Instance.citizControl.InteractionCwC(hit.collider.gameObject); // Le ordena el interactuar con spesifico aldeano
                                        CitizenOrders = false;
                                    }
                                }
                                else
                                {
                                    // Tapping an enemy always ends order mode, but a target is set
                                    // only when the selected citizen has combatAttitude.
                                    if (CitizenOrders && GameController.Instance.citizControl.SelectedCitizen.combatAttitude)
                                    {
                                        GameController.Instance.citizControl.SelectedCitizen.combat_target = hit.collider.gameObject.GetComponent<CitizenStats>();
                                        // Target particles are spawned at the enemy and set to
                                        // follow its transform.
                                        GameObject go = GameController.Instance.citizControl.AttackParticle.InstantiateAPS("TargetParticles", hit.collider.gameObject.transform.position, Quaternion.Euler(Vector3.zero));
                                        go.GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = hit.collider.gameObject.transform;
                                        GameController.Instance.citizControl.PlayerControlCitizen(); // Para quitar cualquier orden previa si es que tiene
                                        GameController.Instance.citizControl.SelectedCitizen.playerControl = false;
                                    }

                                    CitizenOrders = false;

                                }
                            }

                            else if (hit.collider.gameObject.CompareTag("Mount"))
                            {
                                // A mount order needs pending orders and an unmounted citizen. The
                                // citizen's current path is dropped, it walks to the mount's third
                                // child and Mount is called, so the mount needs at least three
                                // children.
                                if (CitizenOrders && (!GameController.Instance.citizControl.SelectedCitizen.Mounted))
                                {
                                    GameController.Instance.citizControl.SelectedCitizen.GetComponent<UnityEngine.AI.NavMeshAgent>().ResetPath();
                                    GameController.Instance.citizControl.MoveCitizentoDestination(hit.collider.transform.GetChild(2).position);
                                    GameController.Instance.citizControl.SelectedCitizen.Mount(hit.collider.gameObject);
                                    CitizenOrders = false;
                                }
                                
                            }
                            else if (hit.collider.gameObject.CompareTag("Chest"))
                            {
                                // Chests open on any tap, whether or not orders are pending, and
                                // pending orders are left unchanged.
                                hit.collider.GetComponent<Chest>().OpenChest();
                            }

                            // Floor functions
                            else
                            {
                                // Any other collider counts as floor. With orders pending, the
                                // selected citizen walks to the hit point.
                                if (CitizenOrders)
                                {
                                    GameController.Instance.citizControl.PlayerControlCitizen(); // Para quitar cualquier orden previa si es que tiene
                                    GameController.Instance.citizControl.MoveCitizentoDestination(hit.point);
                                    CitizenOrders = false;
                                }
                                

                                else
                                {
                                    // Without orders, a floor tap clears the selection UI, the
                                    // outline and the particles, unless the camera is following a
                                    // citizen.
                                    if (!GameController.Instance.camControl.followingCitizen)
                                    {
                                        GameController.Instance.uIC.HideCitizenBuildingButtons();
                                        GameController.Instance.buildingControl.GetComponentInChildren<Outliner>().HideOutline();
                                        GameController.Instance.citizControl.SelectionParticles.SetActive(false);
                                    }
                                        
                                }
                                
                            }
                                
                        }
                        

                    }
                }

            }
        }
        else
        {
            if (Input.GetMouseButton(0)) // Controla la mibiraa dentro del castillo si se esta en modo de disparo
            {

                // Presses in the leftmost seventh of the screen are ignored, e.g. below x ≈ 274 on
                // a 1920-wide screen. Unlike the touch branch, this runs on every frame the button
                // is held, so the target follows a drag.
                if (Input.mousePosition.x > Screen.width / 7f)
                {
                    if (GameController.Instance.camControl.Cam.GetComponent<Cannon>().fireMode)
                    {
                        Ray ray = GameController.Instance.camControl.Cam.ScreenPointToRay(Input.mousePosition);
                        hit = new RaycastHit();

                        if (Physics.Raycast(ray, out hit))
                        {
                            // Only floor hits move the cannon target, and the particle marker is
                            // placed 2 units above the hit point.
                            if (hit.collider.gameObject.CompareTag("Floor"))
                            {
                                GameController.Instance.camControl.Cam.GetComponent<Cannon>().SetTarget(hit.point);
                                GameController.Instance.camControl.Cam.GetComponent<Cannon>().targetParticles.transform.position = hit.point + (Vector3.up * 2f);
                                GameController.Instance.camControl.Cam.GetComponent<Cannon>().targetParticles.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Entering a menu (true) hides the minimap if it is shown, and also the main buttons,
    /// resources and mini icons; leaving (false) restores them. In both cases the two touch camera
    /// components are set to the opposite of state, so they are disabled while a menu is active.
    /// </summary>
    public void ActivateMenu(bool state)
    {
        menusActive = state;
        if (state)
        {
            // The minimap counts as visible when the second child of MiniMapIconsBackground is
            // active.
            if (GameController.Instance.uIC.MiniMapIconsBackground.transform.GetChild(1).gameObject.activeSelf)
            {
                minimapstateBeforeActiveMenus = true;
                GameController.Instance.uIC.HideMinimap(true);
            }
            else
            {
                minimapstateBeforeActiveMenus = false;
            }
                
            GameController.Instance.uIC.MainButtonSection.SetActive(false);
            GameController.Instance.uIC.ResourcesSection.SetActive(false);
            GameController.Instance.uIC.MiniIconsBackground.SetActive(false);

        }
        else
        {
            if (minimapstateBeforeActiveMenus)
            {
                GameController.Instance.uIC.HideMinimap(false);
            }

            GameController.Instance.uIC.MainButtonSection.SetActive(true);
            GameController.Instance.uIC.ResourcesSection.SetActive(true);

            // The mini icons come back only if the selection particles are still active.
            if(GameController.Instance.citizControl.SelectionParticles.activeSelf)
            {
                GameController.Instance.uIC.MiniIconsBackground.SetActive(true);
            }
        }


        GameController.Instance.camControl.Cam.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = !state;
        GameController.Instance.camControl.Cam.GetComponent<BitBenderGames.TouchInputController>().enabled = !state;

    }

    public bool GetMenusState()
    {
        return menusActive;
    }

    /// <summary>
    /// Writes the field directly, so turning orders off here keeps the current sprite.
    /// </summary>
    public void CitizenComand(bool state)
    {
        this.citizenOrders = state;
    }

    public void ChangeCitizenOrdersState()
    {
        // Toggles without the property setter, so the sprite is not reset here.
        citizenOrders = !citizenOrders;
    }

    public bool GetCitizenComand()
    {
        // Reads through the property, whose getter has no side effects.
        return CitizenOrders;
    }
}
