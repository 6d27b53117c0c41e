/*
 * Runs a sweeping task in which the player drags a broom across dirt patches and a dust ball.
 * Releasing the broom, or a gamepad disconnect, deactivates every patch the broom head touches,
 * while mere contact with the dust ball destroys it with a poof; once the ball is gone and no dirt
 * is active, the task completes. FixedUpdate hands the broom item to the base panel each physics
 * step and returns an idle broom home, and resetBroom, stamped by each clean, delays that return.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

public class DustCarpet : DraggableTaskPanel, GamepadCursor.IGamepadCursor {
    /// <summary>
    /// Each entry needs a BoxCollider2D, cached once in Awake; the carpet counts as swept when all
    /// of them are inactive.
    /// </summary>
    [SerializeField] public GameObject[] dirts;

    [SerializeField] GameObject broom;
    [SerializeField] Collider2D broomHead;

    [SerializeField] SfxGroup sfx;

    [SerializeField] Sprite[] broomSprites;
    [SerializeField] GameObject dustBall;
    [SerializeField] GameObject poofPrefab;
    DraggableItem broomDrag;
    Vector2 broomPos;

    BoxCollider2D[] dirtColliders;

    /// <summary>
    /// Unscaled time of the last clean; the broom is sent home only more than two seconds after it,
    /// and starting from 0 that means once unscaled time passes 2.
    /// </summary>
    float resetBroom = 0f;
    float broomUsable = 0f;

    bool dustBallGone = false;

    protected override void Awake()
    {
        base.Awake();

        dirtColliders = new BoxCollider2D[dirts.Length];
        for (int i = 0; i < dirts.Length; i++)
        {
            dirtColliders[i] = dirts[i].GetComponent<BoxCollider2D>();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // An unassigned dust ball counts as already gone, so completion then rests on the dirt
        // alone.
        dustBallGone = dustBall == null;

        resetBroom = 0f;
        broomUsable = 0f;

        broomDrag = new DraggableItem(broom, true, broomSprites);

        broomPos = broom.transform.position;

        // The same method groups are removed in OnDisable, so enabling the panel again does not
        // add a second pair of listeners.
        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadConnect.AddListener(OnGamepadConnected);
        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadDisconnect.AddListener(OnGamepadDisconnected);
    }

    void OnDisable()
    {
        broomDrag = null;

        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadConnect.RemoveListener(OnGamepadConnected);
        GlobalController.Instance.GetComponentInChildren<GamepadCursor>().onGamepadDisconnect.RemoveListener(OnGamepadDisconnected);
    }

    void FixedUpdate() {

        DraggableItem[] items = new DraggableItem[1];
        items[0] = broomDrag;

        Do(items);

        broomUsable += Time.fixedDeltaTime;

        // Two seconds of unscaled time after the last clean (or at any time if nothing was cleaned
        // yet), the broom, once let go, snaps back home every physics step.
        if (UnscaledTime.time > resetBroom + 2f && broomDrag != null && !broomDrag.isDragging)
        {
            if (broom.transform.position != (Vector3)broomPos)
                broom.transform.position = broomPos;
            ResetDirt();
        }

        // Child 0 of the broom holds the head collider used for every contact test, so it is
        // switched back on here, in Clean and in ResetDirt.
        if (broom.transform.GetChild(0).gameObject.activeSelf == false)
        {
            broom.transform.GetChild(0).gameObject.SetActive(true);
        }

        Collider2D broomCollider = broom.transform.GetChild(0).GetComponent<Collider2D>();

        // Counts active Dirt components anywhere in the scene; with three or more, the last child
        // of the panel's first child is shown, and nothing here hides it again.
        Dirt[] dirtCleaned = GameObject.FindObjectsOfType<Dirt>();

        Transform spawnPoint = this.gameObject.transform.GetChild(0).GetChild(this.gameObject.transform.GetChild(0).childCount - 1);

        if (dirtCleaned.Length >= 3 && !spawnPoint.gameObject.activeSelf)
        {
            spawnPoint.gameObject.SetActive(true);
        }

        if (!dustBallGone && broomCollider.IsTouching(dustBall.GetComponent<BoxCollider2D>())) { //create magic dust poofs
            GameObject.Instantiate(this.poofPrefab, broom.transform.position, new Quaternion(0, 0, 0, 0));
        }

        if (!dustBallGone && broomCollider.IsTouching(dustBall.GetComponent<BoxCollider2D>()))
        {
            DestroyDustBall();
        }
    }

    void DestroyDustBall()
    {
        GameObject.Destroy(dustBall);
        // Destroy takes effect at the end of the frame, so the ball's transform can still be read
        // for the poof position.
        Instantiate(poofPrefab, dustBall.transform.position, new Quaternion());
        // Set before the check so CheckCarpetClean sees the ball as gone, and so FixedUpdate stops
        // testing contact with it.
        dustBallGone = true;
        CheckCarpetClean();
    }

    /// <summary>With every dirt swept and the dust ball gone, the carpet is clean: the task completes.</summary>
    void CheckCarpetClean()
    {
        // TrueForAll is true for an empty array, so with no dirt assigned the dust ball alone
        // finishes the task.
        if (dustBallGone && System.Array.TrueForAll(dirts, dirt => !dirt.activeSelf))
            CompleteTask();
    }

    public void PickUpBroom(GameObject item)
    {
        DraggableItem di = broomDrag;
        PickUpObject(di);
        sfx.PlaySfx("grab_broom");
    }

    public void ReleaseMouseButton()
    {
        if (broomDrag.Obj != null)
        {
            Collider2D broomCollider = broom.transform.GetChild(0).GetComponent<Collider2D>();

            // One release can sweep several patches; each one calls Clean, and each Clean runs the
            // completion check.
            foreach (Collider2D dirt in dirtColliders) {
                if (broomCollider.IsTouching(dirt))
                {
                    Clean(dirt.gameObject);
                }
            }

            DraggableItem di = broomDrag;
            ReleaseObject(di);
            ResetDirt();
        }
    }

    public void Clean(GameObject dirt)
    {
        if (broom.transform.GetChild(0).gameObject.activeSelf == false)
        {
            broom.transform.GetChild(0).gameObject.SetActive(true);
        }
        resetBroom = UnscaledTime.time;
        // The dirt under the broom is swept away.
        dirt.SetActive(false);
        sfx.PlaySfx();
        CheckCarpetClean();
    }

    void ResetDirt()
    {
        if (broom.transform.GetChild(0).gameObject.activeSelf == false)
        {
            broom.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    #region Gamepad support

    /// <summary>
    /// If the focused grab zone includes any of the eight edge or corner flags, the current drag is
    /// stopped; a focus with none of them leaves it alone.
    /// </summary>
    public void OnGamepadConnected() {
        DraggableItem di = broomDrag;
        if (di != null) {
            DraggableTaskPanel.GrabZones brFocus = di.GetFocusedGrabZone();
            if ((brFocus & (DraggableTaskPanel.GrabZones.TopLeft | DraggableTaskPanel.GrabZones.TopRight | DraggableTaskPanel.GrabZones.BottomRight | DraggableTaskPanel.GrabZones.BottomLeft | DraggableTaskPanel.GrabZones.Top | DraggableTaskPanel.GrabZones.Bottom | DraggableTaskPanel.GrabZones.Left | DraggableTaskPanel.GrabZones.Right)) != 0) {
                // The broom isn't being gamepad focused
                di.StopDragging();
            }
        }
    }
    public void OnGamepadDisconnected(bool closingPanel) {
        // Closing the panel skips sweeping; otherwise a disconnect sweeps and releases like a
        // mouse release, without ResetDirt.
        if (closingPanel) return;

        DraggableItem di = broomDrag;
        if (di != null) {
            // Sweep any dirt under the broom
            Collider2D broomCollider = broom.transform.GetChild(0).GetComponent<Collider2D>();
            foreach (Collider2D dirt in dirtColliders) {
                if (broomCollider.IsTouching(dirt))
                {
                    Clean(dirt.gameObject);
                }
            }
            ReleaseObject(di);
        }
    }

    #endregion
}
