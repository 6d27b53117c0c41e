/*
 * Runs a drag-to-furnace task in which the player moves a body image with the pointer or with the
 * right gamepad stick. Pointer dragging runs every frame through a DraggableItem whose two
 * constructor callbacks are both GrabBody, so the flame animator's grabbed flag follows the value
 * it is given. Gamepad motion arrives through the input-system listener added in OnEnable. When
 * HitTarget is called, a ray is cast from the body's screen point. Over a collider tagged UI_Burn
 * the body stops taking raycasts, a random clip plays, and a fade coroutine completes the task.
 * Every check, hit or miss, puts the body back at the anchored position recorded in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem;
using Prefabs.UI.Task_Panels.Common;

public class BurnBody_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    #region REFERENCES
    [Header("Refs")]
    [SerializeField] private Image body;
    [SerializeField] private Animator furnaceFlame;
    [Header("Sound")]
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioClip[] sfxList;

    /// <summary>
    /// Anchored position captured in Awake; CheckToBurnBody writes it back after every check, so a
    /// missed drop starts again from the same place.
    /// </summary>
    private Vector3 bodyLocalPosition;

    #endregion
    #region ENCAPSULATED
    private DraggableItem bodyItem;
    #endregion

    #region UNITY_CALLS
    protected override void Awake()
    {
        base.Awake();
        this.bodyLocalPosition = this.body.rectTransform.anchoredPosition;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        BriveriaGame.OnGamepadConnected += this.OnGamepadConnected;
        BriveriaGame.OnGamepadDisconnected += this.OnGamepadDisconnected;
        this.bodyItem = new DraggableItem(this.GrabBody, this.GrabBody);
        this.addInputSystemListener(this.OnGamepadUpdate);

        if (BriveriaGame.instance.IsGamepadConnected())
        {
            moveForGamePad = true;
            base.MovementControlsContainer.SetActive(true);
            base.playableInputArea.SetActive(false);
            base.movementCursor.SetActive(true);
        }
        else
        {
            base.MovementControlsContainer.SetActive(false);
            base.playableInputArea.SetActive(true);
            base.movementCursor.SetActive(false);
        }
    }

    private void OnDisable()
    {
        BriveriaGame.OnGamepadConnected -= this.OnGamepadConnected;
        BriveriaGame.OnGamepadDisconnected -= this.OnGamepadDisconnected;
        this.removeInputSystemListener(this.OnGamepadUpdate);
    }

    private void Update() => this.bodyItem.Dragging(this.body.rectTransform, this.mouseIntensity);
    #endregion

    #region METHODS
    public void HitTarget()
    {
        this.CheckToBurnBody();
    }

    private void CheckToBurnBody()
    {
        // A null camera converts the world position as for a Screen Space Overlay canvas; the
        // screen point then becomes a ray through this.Camera, tested against 2D colliders up to
        // 2000 units along it.
        var point = RectTransformUtility.WorldToScreenPoint(null, this.body.rectTransform.position);
        Ray ray = this.Camera.ScreenPointToRay(point);

        RaycastHit2D hitInfo = Physics2D.GetRayIntersection(ray, 2000);
        if (hitInfo.collider != null)
        {
            if (hitInfo.collider.CompareTag("UI_Burn"))
            {
                this.furnaceFlame.SetTrigger("grab");
                // Turning off raycastTarget keeps the burning body from being picked up again
                // while it fades.
                this.body.raycastTarget = false;
                if (this.soundSource != null) this.PlayBurnSound();
                this.StartCoroutine(this.FadeOutBody());
            }
        }
        // Runs on hit and miss alike, so the body always snaps back to its starting anchored
        // position.
        this.body.rectTransform.anchoredPosition = this.bodyLocalPosition;
    }

    public void GrabBody(bool grabbed) => this.furnaceFlame.SetBool("grabbed", grabbed);
    #endregion

    #region GAMEPAD_INPUT
    public void OnGamepadConnected()
    {
        moveForGamePad = true;
        base.MovementControlsContainer.SetActive(true);
    }

    public void OnGamepadDisconnected(bool closingPanel) { }
	
	public void OnGamepadUpdate()
	{
		if (moveForGamePad)
        {
			// Each stick component is also scaled by the stick magnitude, so speed grows roughly
			// with the square of deflection: with movementIntensityGamepad 10, a half push (0.5,
			// 0) moves 2.5 units along the body's own right axis per update, and a full push moves
			// 10.
			float intensity = Gamepad.current.rightStick.ReadValue().magnitude;

            var position = this.body.rectTransform.localPosition;
            var right = this.body.rectTransform.right;
            var up = this.body.rectTransform.up;

			position += intensity * BriveriaGame.instance.movementIntensityGamepad * Gamepad.current.rightStick.ReadValue().x * right;
            position += intensity * BriveriaGame.instance.movementIntensityGamepad * Gamepad.current.rightStick.ReadValue().y * up;
			this.body.rectTransform.localPosition = this.ClampPosition(position);
		}
    }
	#endregion

	/// <summary>
	/// Keeps the body inside its parent: each limit is half the parent size minus half the body
	/// size, e.g. a parent 800 wide and a body 100 wide give x in [-350, 350]. Taking a Vector2
	/// drops z, so the written-back localPosition has z 0.
	/// </summary>
	private Vector2 ClampPosition(Vector2 position)
	{
		var layout = (RectTransform)body.transform.parent;
		float xLimit = (layout.sizeDelta.x * .5f) - (this.body.rectTransform.sizeDelta.x * .5f);
		float yLimit = (layout.sizeDelta.y * .5f) - (this.body.rectTransform.sizeDelta.y * .5f);

		position.x = Mathf.Clamp(position.x, xLimit * -1, xLimit);
		position.y = Mathf.Clamp(position.y, yLimit * -1, yLimit);
        return position;
	}

    private IEnumerator FadeOutBody()
    {
        // t advances by the fraction of destroyObjectTime elapsed each frame, so alpha falls from
        // 1 toward 0 over about that many seconds.
        for (float t = 0; t < 1; t += Time.deltaTime / BriveriaGame.instance.destroyObjectTime)
        {
            var color = this.body.color;
            color.a = Mathf.Lerp(1, 0, t);
            this.body.color = color;
            yield return null;
        }
        yield return null;
        // The body burnt away, the task is done.
        this.CompleteTask();
    }


    private void PlayBurnSound()
    {
        // The integer Random.Range excludes its upper bound, so any clip in sfxList can be picked;
        // the array needs at least one clip.
        int index = Random.Range(0, this.sfxList.Length);
        this.soundSource.PlayOneShot(this.sfxList[index]);
    }

}
