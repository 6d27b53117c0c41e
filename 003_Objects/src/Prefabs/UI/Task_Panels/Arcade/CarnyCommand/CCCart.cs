using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand;

public partial class CCCart : MonoBehaviour
{
	public enum CartSections
	{
		Middle,
		Green,
		Pink,
		Front,
		Back,
		Bullet,
		Red,
		Yellow,
		Blue
	}
	
	public delegate void ShootCannon(byte numberOfGreenBombs, byte numberOfPinkBombs);
	public event ShootCannon OnShootCannon;
	public delegate void LoadCannon(byte numberOfGreenBombs, byte numberOfPinkBombs);
	public event LoadCannon OnLoadCannon;
	public delegate void MoveCart(CartPositions position);
	public event MoveCart OnMoveCart;

	[Header("References")]
	[SerializeField] private CarnyCommand_IO master;
	[SerializeField] private ArcadeJoyStick_IO joystick;
	
	[SerializeField] private Utilities.SerializableDictionary<CartSections, Image> cartParts;
	
	[SerializeField] private Utilities.SerializableDictionary<CartSections, SpriteArray> cartIdleSprites;
	[SerializeField] private Utilities.SerializableDictionary<CartSections, SpriteArray> alternateCartSprites;
	
	[SerializeField] private Utilities.SerializableDictionary<CartSections, Image> bombCounters;
	[SerializeField] private Utilities.SerializableDictionary<CartSections, SpriteArray> bombCounterSprites;
	
	[Header("Settings")]
	[SerializeField] private float[] cartPositionsX;
	[SerializeField] private AnimationCurve cartMovementCurve;
	[SerializeField] private byte maxBombsPerColour;
	
	private Dictionary<CartSections, byte> currentSpriteIndices;
	private HashSet<CartSections> currentAlternateCartSections;


	/// <summary>
	/// This is an index into cartPositionsX, and it is cast to CartPositions when the move event
	/// fires.
	/// </summary>
	private sbyte currentCartPosition;
	
	private bool isMoving;
	private bool isFiring;
	
	private Dictionary<CartSections, byte> numberOfBombsLoaded;
	
	//
	//  Setup
	//
	private void Awake()
	{
		currentSpriteIndices = new Dictionary<CartSections, byte>();
		currentAlternateCartSections = new HashSet<CartSections>();
		numberOfBombsLoaded = new Dictionary<CartSections, byte> { [CartSections.Green] = 0, [CartSections.Pink] = 0 };
	}

	private void OnEnable() {
		// The stick moves the cart; the game's reset and sprite cycle reach it. Unsubscribing first
		// keeps repeated enables from adding the handlers twice.
		if (joystick != null) {
			joystick.OnDirectionChanged -= OnDirectionChanged;
			joystick.OnDirectionChanged += OnDirectionChanged;
		}
		if (master != null) {
			master.OnResetGame -= OnReset;
			master.OnResetGame += OnReset;
			master.OnUpdateSpriteCycle -= UpdateCartAnimations;
			master.OnUpdateSpriteCycle += UpdateCartAnimations;
		}
	}

	//
	//  Game start
	//
	private void Update()
	{
	}

	//
	//  Game reset
	//
	private void OnReset()
	{
		StopAllCoroutines();
		isMoving = false;
		isFiring = false;
		// Back to the middle of the rail with an empty cannon.
		currentCartPosition = (sbyte)(cartPositionsX.Length / 2);
		numberOfBombsLoaded[CartSections.Green] = 0;
		numberOfBombsLoaded[CartSections.Pink] = 0;
		currentAlternateCartSections.Clear();
		currentSpriteIndices.Clear();
		Animator animator = GetComponent<Animator>();
		animator.SetBool("moving", false);
		animator.SetBool("cannonFfiring", false);
		animator.SetInteger("greenOut", 0);
		animator.SetInteger("pinkOut", 0);
	}

	//
	//  Detect L/R directions from the unity new input system
	//
	private void OnDirectionChanged(ArcadeJoyStick_IO.StickDirection newDirection)
	{
		// None (the stick released) is a deliberate no-op, so releasing the stick never moves the cart.
		switch (newDirection) {
			case ArcadeJoyStick_IO.StickDirection.Left:
				Move(-1);
				break;
			case ArcadeJoyStick_IO.StickDirection.Right:
				Move(1);
				break;
			case ArcadeJoyStick_IO.StickDirection.None:
				break;
		}
	}

	//
	//  Move the animator into the right position in the animation timeline which will then move the cart to that position on the rail
	//
	public void Move(sbyte direction)
	{
		//If nothing is changing
		if (direction == 0) return;
		//If the cart will be in the right position by moving on
		int newCartPosition = currentCartPosition + direction;
		// A move past either end of the rail is ignored; there is no wrap-around.
		if (newCartPosition >= cartPositionsX.Length || newCartPosition < 0) return;
		// The logical position changes at once, but listeners only hear about it after the
		// one-second animation.
		currentCartPosition = (sbyte) newCartPosition;
		isMoving = true;
		//Tell animator to move the animation
		GetComponent<Animator>().SetBool("moving", true);
		// Calls that overlap each start their own coroutine. The first one to finish clears
		// isMoving and fires the event.
		StartCoroutine(MovingAnimation());
	}
	
	private IEnumerator MovingAnimation()
	{
		yield return new WaitForSeconds(1);
		isMoving = false;
		GetComponent<Animator>().SetBool("moving", false);
		OnMoveCart?.Invoke((CartPositions) currentCartPosition);
	}

	//
	//  Load a bomb into a chamber to fire, called by the moulds after a bomb has been puled through, clamp to the maximum
	//
	public void LoadBomb(int intColor)
	{
		// Any value other than 0 is treated as pink.
		CartSections bombColour = intColor == 0 ? CartSections.Green : CartSections.Pink;
		// A full chamber wraps back to zero before the new bomb is added, so the count cycles
		// through 1..max.
		if (numberOfBombsLoaded[bombColour] >= maxBombsPerColour) {
			//If we are at the maximum, reset the counter to 0
			numberOfBombsLoaded[bombColour] = 0;
			// Zero is written as an absolute count, so the next increment shows 1.
			UpdateBombCounter(bombColour, 0);
		}
		//Update values and CC_PUSHBOMB
		if (bombColour == CartSections.Green) {
			GetComponent<Animator>().SetBool("greenIn", true);
			++numberOfBombsLoaded[CartSections.Green];
		} else if (bombColour == CartSections.Pink) {
			GetComponent<Animator>().SetBool("pinkIn", true);
			++numberOfBombsLoaded[CartSections.Pink];
		}
		//Update the front counter
		byte numberToSend = 1;
		// Reaching the max sends a negative max instead of +1, which the animator uses as the
		// "full" state.
		if (numberOfBombsLoaded[bombColour] >= maxBombsPerColour) {
			numberToSend = (byte) -maxBombsPerColour;
		}
		UpdateBombCounter(bombColour, numberToSend);
	}

	//
	//  Update the bomb counter on the front of the cart
	//
	private void UpdateBombCounter(CartSections bombColour, byte numberToAdd)
	{
		if (bombColour == CartSections.Green) {
			// A value of exactly 1 means increment. Any other value is written as an absolute
			// count after the sbyte cast.
			if (numberToAdd == 1) {
				GetComponent<Animator>().SetInteger("greenOut", GetComponent<Animator>().GetInteger("greenOut") + 1);
			} else {
				GetComponent<Animator>().SetInteger("greenOut", (sbyte) numberToAdd);
			}
		} else {
			if (numberToAdd == 1) {
				GetComponent<Animator>().SetInteger("pinkOut", GetComponent<Animator>().GetInteger("pinkOut") + 1);
			} else {
				GetComponent<Animator>().SetInteger("pinkOut", (sbyte) numberToAdd);
			}
		}
	}
	
	//
	//  Fire the cannon
	//
	public void ActivateCannon()
	{
		GetComponent<Animator>().SetBool("cannonLoaded", false);
		//Set animator params for the counters
		GetComponent<Animator>().SetInteger("greenOut", numberOfBombsLoaded[CartSections.Green] >= maxBombsPerColour ? -maxBombsPerColour : numberOfBombsLoaded[CartSections.Green]);
		GetComponent<Animator>().SetInteger("pinkOut", numberOfBombsLoaded[CartSections.Pink] >= maxBombsPerColour ? -maxBombsPerColour : numberOfBombsLoaded[CartSections.Pink]);
		// Listeners get the counts before they are cleared; the reset only happens once the firing
		// delay ends.
		OnShootCannon?.Invoke(numberOfBombsLoaded[CartSections.Green], numberOfBombsLoaded[CartSections.Pink]);
		//Start the animation events up
		StartCoroutine(FiringAnimation());
	}
	
	//
	//  Delay the firing for the pew pew animation
	//
	private IEnumerator FiringAnimation()
	{
		GetComponent<Animator>().SetBool("cannonFfiring", true);
		//Start of the cannon firing animation
		//Shouldnt be able to move when firing obv
		isFiring = true;
		yield return new WaitForSeconds(CCConsts.FIRING_ANIMATION_LENGTH);
		isFiring = false;
		// Bombs loaded during the firing delay are counted and then wiped here.
		numberOfBombsLoaded[CartSections.Pink] = 0;
		numberOfBombsLoaded[CartSections.Green] = 0;
		GetComponent<Animator>().SetBool("cannonFfiring", false);
	}

	//
	//  Update the cart sprite animations
	//
	private void UpdateCartAnimations()
	{
		// While firing, the bullet animation replaces the bomb animations entirely.
		if (isFiring) {
			UpdateBulletAnimation();
			return;
		}
		UpdateBombAnimations();
	}

	//
	//  Update the actual cart sprite animations
	//
	private void UpdateBulletAnimation()
	{
		// The bullet's frames run through while the cannon fires.
		NextSprite(CartSections.Bullet, cartIdleSprites);
	}

	//
	//  Update the sprites from the alternate frames
	//
	private void UpdateBombAnimations()
	{
		// A chamber with bombs shows its loaded frames; an empty one its idle frames.
		foreach (CartSections section in new[] { CartSections.Green, CartSections.Pink })
		{
			if (numberOfBombsLoaded[section] > 0)
			{
				currentAlternateCartSections.Add(section);
				UpdateAlternateSprite(section);
			}
			else
			{
				currentAlternateCartSections.Remove(section);
				NextSprite(section, cartIdleSprites);
			}
		}
	}

	//
	//  Update only the needed alt frames
	//
	private void UpdateAlternateSprite(CartSections section)
	{
		if (currentAlternateCartSections.Contains(section))
			NextSprite(section, alternateCartSprites);
	}

	/// <summary>The section's part shows the next of its frames from the set.</summary>
	private void NextSprite(CartSections section, Utilities.SerializableDictionary<CartSections, SpriteArray> frames)
	{
		if (cartParts == null || frames == null || !cartParts.TryGetValue(section, out Image part) || !frames.TryGetValue(section, out SpriteArray sprites) || sprites.sprites == null || sprites.sprites.Length == 0)
			return;
		currentSpriteIndices.TryGetValue(section, out byte index);
		index = (byte)((index + 1) % sprites.sprites.Length);
		currentSpriteIndices[section] = index;
		part.sprite = sprites.sprites[index];
	}

	//
	//  Simple check in cart
	//
	public bool IsMoving()
	{
		return isMoving;
	}
	
	//
	//  Get the current cart position
	//
	public sbyte GetCurrentPosition()
	{
		return currentCartPosition;
	}
	
	//
	//  Return joystick for the acc joystick
	//
	public ArcadeJoyStick_IO GetJoyStick()
	{
		return joystick;
	}
}
