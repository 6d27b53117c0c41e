/*
 * Moves a 2D player sprite in response to joystick direction events and changes its sprite to
 * match. Awake subscribes to the joystick. Each direction change either stops movement, on None,
 * or starts it and records the direction. FixedUpdate then shifts the rigidbody once per physics
 * step by the vector mapped to that direction. Other code can also set and read a death flag, get
 * the rigidbody and start a short win animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
  public partial class MQPlayerController : MonoBehaviour
  {
    [Header("References")]
    [SerializeField]
    private MadQuacks_IO master;
    [SerializeField]
    private Image player;
    [SerializeField]
    private Rigidbody2D playerRigidbody;
    [SerializeField]
    private ArcadeJoyStick_IO joystick;
    [Header("Values")]
    [SerializeField]
    private Utilities.SerializableDictionary<ArcadeJoyStick_IO.StickDirection, SpriteArray> playerSpritesInDirections = new Utilities.SerializableDictionary<ArcadeJoyStick_IO.StickDirection, SpriteArray>();
    [SerializeField]
    private Utilities.SerializableDictionary<ArcadeJoyStick_IO.StickDirection, Vector2> VectorInDirections = new Utilities.SerializableDictionary<ArcadeJoyStick_IO.StickDirection, Vector2>();
    [SerializeField]
    private Sprite winSprite;
    [SerializeField]
    private float moveSpeed;
    /// <summary>
    /// Direction whose vector FixedUpdate applies; it is set to None whenever movement stops.
    /// </summary>
    private ArcadeJoyStick_IO.StickDirection currentDirection;
    private bool isMoving;
    /// <summary>
    /// Position within the current direction's walkSprites list, advanced by UpdateWalkSprite.
    /// </summary>
    private uint currentSpriteIndex;
    private bool isDead;

    private void Awake()
    {
      isDead = false;
      joystick.OnDirectionChanged += OnDirectionChanged;
    }

    private void OnEnable()
    {
      // Index 1 of the Up set is the idle pose; this throws if Up is missing or holds fewer
      // than two sprites.
      player.sprite = playerSpritesInDirections[ArcadeJoyStick_IO.StickDirection.Up].sprites[1];
    }

    private void FixedUpdate()
    {
      if (!isMoving)
      {
        return;
      }

      Vector2 movementVector;
      if (!VectorInDirections.TryGetValue(currentDirection, out movementVector))
      {
        return;
      }

      if (playerRigidbody)
      {
        // The step is not scaled by the time step, so moveSpeed is distance per physics step: a
        // unit vector with moveSpeed 0.1 moves 0.1 units each FixedUpdate.
        playerRigidbody.MovePosition(playerRigidbody.position + (movementVector * moveSpeed));
      }
    }

    public void OnRespawn()
    {
      isDead = false;
    }

    public void OnDeath()
    {
      isDead = true;
    }

    public Rigidbody2D GetRigidbody()
    {
      return playerRigidbody;
    }

    public bool IsDead()
    {
      return isDead;
    }

    private void OnDirectionChanged(ArcadeJoyStick_IO.StickDirection newDirection)
    {
      if (newDirection == ArcadeJoyStick_IO.StickDirection.None)
      {
        StopMove();
        return;
      }

      // Only a start from rest goes through StartMove, so a change of direction while already
      // moving updates the vector but keeps the current sprite.
      if (!isMoving)
      {
        StartMove(newDirection);
      }

      currentDirection = newDirection;
    }

    private void StartMove(ArcadeJoyStick_IO.StickDirection newDirection)
    {
      // A direction with no sprite set, or with fewer than three sprites, leaves isMoving false.
      // The caller still stores the direction, but FixedUpdate does nothing.
      if (!playerSpritesInDirections.TryGetValue(newDirection, out SpriteArray _sprites) ||
        _sprites.sprites.Length < 3)
      {
        return;
      }

      player.sprite = _sprites.sprites[0];

      isMoving = true;
    }

    private void StopMove()
    {
      currentDirection = ArcadeJoyStick_IO.StickDirection.None;
      isMoving = false;
    }

    private void UpdateWalkSprite()
    {
      if (!playerSpritesInDirections.TryGetValue(currentDirection, out SpriteArray _sprites) || _sprites.walkSprites.Length < 2)
      {
        return;
      }

      // walkSprites holds indices into sprites. With three entries the index goes 1, 2, then wraps
      // to 0, so the frames cycle.
      currentSpriteIndex++;

      if (currentSpriteIndex == _sprites.walkSprites.Length)
      {
        currentSpriteIndex = 0;
      }

      var sprite = _sprites.sprites[_sprites.walkSprites[currentSpriteIndex]];

      if (sprite)
      {
        player.sprite = sprite;
      }
    }

    private IEnumerator OnWinAnimation()
    {
      // Four flashes of 0.2 seconds on and 0.2 seconds off, about 1.6 seconds in all, ending on
      // the idle Up sprite.
      for (int i = 0; i < 4; i++)
      {
        player.sprite = winSprite;
        yield return new WaitForSeconds(.2f);
        player.sprite = playerSpritesInDirections[ArcadeJoyStick_IO.StickDirection.Up].sprites[1];
        yield return new WaitForSeconds(.2f);
      }
    }

    public void OnWin()
    {
      StartCoroutine(OnWinAnimation());
    }
  }
}
