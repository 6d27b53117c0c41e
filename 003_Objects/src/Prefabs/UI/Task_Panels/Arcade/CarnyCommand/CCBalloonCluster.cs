using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand;

//
//  Manages a balloon bunch
//
public partial class CCBalloonCluster : MonoBehaviour
{
	/// <summary>
	/// The order sets the enum values, and those values are what the serialized inspector data
	/// stores.
	/// </summary>
	public enum BalloonColours
	{
		Green,
		Pink,
		Orange,
		Purple,
	}
	
	[Serializable]
	public struct BalloonInfo
	{
		public Vector2 position;
		public bool active;
		public BalloonColours newColour;
	}
	
	/// <summary>
	/// Serializable, and a class rather than a bare array, so it can be stored as a dictionary
	/// value in the inspector.
	/// </summary>
	[Serializable]    //So it shows in the inspector
	public partial class BalloonInfoArray
	{
		public BalloonInfo[] info;

		public BalloonInfoArray(BalloonInfo[] info)
		{
			this.info = info;
		}
	}
	
	[Serializable]
	private struct Balloon
	{
		public Image balloonString;
		public Image balloonTop;
		[SerializeField] private BalloonColours colour;

		/// <summary>
		/// Reading this getter has side effects: it enables both images and tints them for the
		/// stored colour. The setter discards its value, so the colour can only be set through the
		/// serialized field.
		/// </summary>
		public BalloonColours Colour
		{
			get  { 
				// With no top image assigned, this returns the stored colour and leaves every
				// image untouched.
				if (!balloonTop) {
					return colour;
				}
				balloonTop.enabled = true;
				balloonString.enabled = true;
				// In each pair the string is a darker shade of the balloon top's colour.
				switch (colour)   //Change colour
				{
					case BalloonColours.Green:
						balloonTop.color = new Color(33 / 255f, 168 / 255f, 75 / 255f);
						balloonString.color = new Color(21 / 255f, 108 / 255f, 48 / 255f);
						break;
					case BalloonColours.Pink:
						balloonTop.color = new Color(220 / 255f, 63 / 255f, 119 / 255f);
						balloonString.color = new Color(142 / 255f, 41 / 255f, 77 / 255f);
						break;
				}
				return colour; 
			}
			set {}
		}
	}
	
	//
	//  Handles the balloon node movement states
	//
	private abstract class BalloonState
	{
		protected CCBalloonCluster balloonObject;
		protected Balloon[] balloons;
		
		//
		//  Constructor
		//
		public BalloonState(CCBalloonCluster balloonObject_, Balloon[] balloons_)
		{
			balloonObject = balloonObject_;
			balloons = balloons_;
		}
	
		//
		//  Update the movement of the balloons
		//
		public virtual void RunMovement()
		{
			CheckToDespawn();
		}
		
		//
		//  Check to despawn balloons that are outside the screen
		//
		private void CheckToDespawn()
		{
			// Off the game's frame, the cluster is put away.
			RectTransform frame = balloonObject.master != null ? balloonObject.master.transform as RectTransform : null;
			if (frame != null && !frame.rect.Contains(frame.InverseTransformPoint(balloonObject.transform.position)))
				balloonObject.gameObject.SetActive(false);
		}

		//
		//  Update the sprite animation for the balloons
		//
		public abstract void OnUpdateSpriteCycle();
	}
	
	//
	//  When the clown goes to the front of the cart.
	//
	private class LossState : BalloonState
	{
		private byte currentSpriteIndex;

		public LossState(CCBalloonCluster balloonObject_, Balloon[] balloons_) : base(balloonObject_, balloons_)
		{
		}
		
		public override void OnUpdateSpriteCycle()
		{
			// The lost balloons sway twice, then their strings go and they float off.
			currentSpriteIndex++;
			for (int i = 0; i < balloons.Length; i++)
			{
				if (balloons[i].balloonString == null)
					continue;
				if (currentSpriteIndex <= LOSS_SWAY_CYCLES)
				{
					Vector3 scale = balloons[i].balloonString.transform.localScale;
					balloons[i].balloonString.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
				}
				else
				{
					balloons[i].balloonString.enabled = false;
					balloons[i].balloonString = null;
				}
			}
		}
	
		//
		//  Move balloons
		//
		public override void RunMovement()
		{
			base.RunMovement();
			//If after the sway run
			bool isBlasted = false;
			// Any balloon that still has both its top and string images holds the whole cluster in
			// place. Balloon is a struct, so this loop reads copies, which is fine because it only
			// reads.
			foreach (Balloon balloon in balloons)
			{
				if (balloon.balloonTop && balloon.balloonString)
				{
					isBlasted = true;
				}
			}
			// This moves the cluster along loseBalloonMovement at fallSpeed units per second. For
			// example, a fallSpeed of 2 with a 0.02 s step moves it 0.04 units.
			if (!isBlasted)
			{
				//Only start moving until after the sway
				balloonObject.transform.Translate( balloonObject.loseBalloonMovement * ( Time.deltaTime * balloonObject.fallSpeed) );
			}
		}
	}

	//
	//  Move through the states as the clown is shot
	//
	private class KillState : BalloonState
	{
		private byte ropeSpriteIndex;
		private byte balloonPoppedAnimationIndex;
		private float currentKillFallingPoint;

		public KillState(CCBalloonCluster balloonObject_, Balloon[] balloons_) : base(balloonObject_, balloons_)
		{
		}
		
		//
		//  Start each game state sequence
		//
		public override void OnUpdateSpriteCycle()
		{
			// The shot pops the balloons first, then their strings drop.
			if (balloonPoppedAnimationIndex == 0)
			{
				balloonPoppedAnimationIndex++;
				foreach (Balloon balloon in balloons)
					if (balloon.balloonTop) balloon.balloonTop.enabled = false;
				currentKillFallingPoint = 1f;
				return;
			}
			ropeSpriteIndex++;
			foreach (Balloon balloon in balloons)
				if (balloon.balloonString) balloon.balloonString.enabled = ropeSpriteIndex % 2 == 1;
		}
	
		//
		//  Move balloons
		//
		public override void RunMovement()
		{
			base.RunMovement();
			// The timer only counts down while positive, so it stops at or just below zero.
			if (currentKillFallingPoint > 0f) {
				currentKillFallingPoint -= Time.deltaTime;
			}
			//Only start moving mid blast
			balloonObject.transform.Translate( Vector2.down * (Time.deltaTime * balloonObject.fallSpeed) );
		}
	}

	private BalloonState balloonState;

	/// <summary>Sprite cycles the lost balloons sway before they float off.</summary>
	private const byte LOSS_SWAY_CYCLES = 2;

	/// <summary>Units a second the lost balloons rise and the shot ones fall.</summary>
	private const float LOSE_RISE_SPEED = 150f;
	private const float KILL_FALL_SPEED = 200f;
	
	private Vector2 loseBalloonMovement;
	private float fallSpeed;
	
	[Header("References")]
	[SerializeField] private CarnyCommand_IO master;
	[SerializeField] private Balloon[] balloons;
	
	[SerializeField] private Utilities.SerializableDictionary<CCClown.ClownType, BalloonInfoArray> balloonClusterInfo;
	
	
	
	//
	//  About to start the next game
	//
	private void Awake()
	{
		// Until the clown is lost or shot, the cluster holds still: its balloons keep it in place.
		balloonState = new LossState(this, balloons);
		if (master != null)
			master.OnUpdateSpriteCycle += OnUpdateSpriteCycle;
	}
	
	//
	//  Fire off the cycle of sprite animating, called by this and on each of this's child balloons
	//
	private void OnUpdateSpriteCycle()
	{
		// balloonState must be assigned before this runs.
		balloonState.OnUpdateSpriteCycle();
	}

	//
	//
	//
	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so movement speed does
		// not depend on frame rate.
		balloonState.RunMovement();
	}
	
	//
	//  Generate the cluster info
	//
	public void GenerateCluster(CCClown.ClownType clownType)
	{
		// The clown type's layout: each balloon shown at its place and in its colour, or hidden.
		BalloonInfo[] info = GetBalloonClusterInfo(clownType).info;
		for (int i = 0; i < balloons.Length; i++)
		{
			bool active = i < info.Length && info[i].active;
			if (balloons[i].balloonTop) balloons[i].balloonTop.enabled = active;
			if (balloons[i].balloonString) balloons[i].balloonString.enabled = active;
			if (!active || !balloons[i].balloonTop)
				continue;
			balloons[i].balloonTop.rectTransform.anchoredPosition = info[i].position;
			// Reading the colour tints the balloon's images for it.
			_ = balloons[i].Colour;
		}
		balloonState = new LossState(this, balloons);
	}
	

	//
	//  Handle the cluster when the game is lost
	//
	public void OnLose(CCClown.ClownType clownType)
	{
		// The lost clown's balloons drift up and away, slanted at random.
		loseBalloonMovement = new Vector2(Random.Range(-0.5f, 0.5f), 1f).normalized;
		fallSpeed = LOSE_RISE_SPEED;
		balloonState = new LossState(this, balloons);
	}
	
	//
	//  Cannon hit a balloon at once stage of this cluster, invoke blast animations and validation
	//
	public void OnKill(CCClown.ClownType clownType)
	{
		fallSpeed = KILL_FALL_SPEED;
		balloonState = new KillState(this, balloons);
	}
	
	//
	//  Get the direction a balloon will travel after losing
	//
	public Vector3 GetLoseBalloonMovement()
	{
		return loseBalloonMovement;	
	}
	
	//
	//  Get the falling speed after the balloon being blasted or the scroll upwards of rising balloons being lost
	//
	public float GetFallSpeed()
	{
		return fallSpeed;
	}

	//
	//  If a cluster is successfully generated, return structure, else return null
	//
	public BalloonInfoArray GetBalloonClusterInfo(CCClown.ClownType clownType)
	{
		// This is a plain lookup by clown type, so each type used needs an entry in the serialized
		// dictionary.
		return balloonClusterInfo[clownType];
	}
}
