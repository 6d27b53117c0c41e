/*
 * Runs a side panel showing a countdown drawn with digit sprites, a needle that steps through
 * preset stages, a score that falls over time and a row of collected bonus items. Enabling the
 * panel resets all of it, and every FixedUpdate then runs the timer followed by the score decay.
 * When the needle passes its last stage the panel raises TimerEnded. Each pickup reported by the
 * bonus item component fills the next slot and adds 25 points.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
  public partial class MQSidePanel : MonoBehaviour
  {
    public delegate void MQTimerEvent(MQTimerEvents timerEvent);

    public enum MQTimerEvents
    {
      TimerEnded,
    }

    [Serializable]
    private struct TimerNeedleStage
    {
      public Sprite sprite;
      public float rotationZ;
      public bool xFlip;
    }

    [Header("General")]
    [SerializeField]
    private MadQuacks_IO master;
    [SerializeField]
    private Utilities.SerializableDictionary<char, Sprite> timerFont;
    [SerializeField]
    private MQBonusItems bonusItems;
    [Header("Score Refs")]
    [SerializeField]
    private Image[] scoreSlots;
    [SerializeField]
    private Image[] bounsItemSlots;
    [Header("Score Settings")]
    [SerializeField]
    private uint startingScore;
    [SerializeField]
    private uint numberOfSecondsBetweenScoreDecrease;
    [Header("Timer Refs")]
    [SerializeField]
    private Image[] timerSlots;
    [SerializeField]
    private TimerNeedleStage[] timerNeedleStages;
    [SerializeField]
    private Image timerNeedle;
    [Header("Timer Settings")]
    [SerializeField]
    private uint timerLength;
    /// <summary>
    /// Backing delegate for OnMQTimerEvent; the null-conditional invoke lets the timer end with no
    /// subscriber.
    /// </summary>
    private MQTimerEvent onMQTimerEvent;
    private float timerCurrentTime;
    /// <summary>
    /// Remaining time truncated to whole seconds. The digits are redrawn only when it changes, and
    /// GetRemainingTime returns it.
    /// </summary>
    private uint uintCurrentTime;
    private bool timerActive;
    private float needleStageLength;
    private float needleNextUpdateTime;
    private byte needleStageIndex;
    private uint score;
    private uint currentBonusItemIndex;
    private float scoreNextUpdateTime;

    public event MQTimerEvent OnMQTimerEvent
    {
      add
      {
        onMQTimerEvent += value;
      }
      remove
      {
        onMQTimerEvent -= value;
      }
    }

    private void Awake()
    {
      bonusItems.OnMQBonusItemEvent += OnBonusItemEvent;
    }

    private void OnEnable()
    {
      OnReset();
    }

    private void FixedUpdate()
    {
      UpdateTimer();

      CheckForScoreUpdate();
    }

    private void OnReset()
    {
      score = startingScore;
      uintCurrentTime = timerLength;
      timerCurrentTime = timerLength;
      currentBonusItemIndex = 0;
      timerActive = true;

      scoreNextUpdateTime = numberOfSecondsBetweenScoreDecrease;

      // The needle advances one stage each time this countdown runs down to zero.
      needleStageLength = (float)timerLength / timerNeedleStages.Length;
      // Example: timerLength 60 with 4 stages gives 15 seconds per stage, so stages 1, 2 and 3 are
      // applied at about 15, 30 and 45 seconds, and the timer ends at about 60.
      needleNextUpdateTime = needleStageLength;
      needleStageIndex = 0;
    }

    private void UpdateTimer()
    {
      needleNextUpdateTime = Mathf.Clamp(needleNextUpdateTime - Time.fixedDeltaTime, 0, timerLength);
      timerCurrentTime = Mathf.Clamp(timerCurrentTime - Time.fixedDeltaTime, 0, timerLength);

      // The cast truncates, so 59.98 counts as 59 and the digits change on the first step.
      uint currentTime = (uint)timerCurrentTime;
      if (currentTime != uintCurrentTime)
      {
        uintCurrentTime = currentTime;
        SetVisualNumber(uintCurrentTime, ref timerSlots);
      }

      // timerActive gates only the needle. The digit countdown keeps running after StopTimer or
      // TimerEnded until it clamps at zero.
      if (timerActive)
      {
        UpdateTimerNeedle();
      }
    }

    private void SetVisualNumber(uint time, ref Image[] images)
    {
      // Pads with zeros to the slot count, so 7 in three slots becomes 007. A longer number shows
      // only its leading digits: 1234 in three slots shows 123.
      char[] timeString = time.ToString().PadLeft(images.Length, '0').ToCharArray();

      for (int i = 0; i < timeString.Length && i < images.Length; i++)
      {
        // A character with no font sprite leaves its slot unchanged.
        if (timerFont.TryGetValue(timeString[i], out Sprite sprite))
        {
          images[i].sprite = sprite;
          images[i].enabled = true;
        }
      }
    }

    private void UpdateTimerNeedle()
    {
      // Once the countdown has run down a stage advances and the countdown restarts for the next
      // stage.
      if (needleNextUpdateTime <= 0)
      {
        needleStageIndex++;
        needleNextUpdateTime = needleStageLength;

        if (timerNeedleStages.Length <= needleStageIndex)
        {
          timerActive = false;
          // Steps back to the last valid stage so the index never points past the array.
          needleStageIndex--;
          onMQTimerEvent?.Invoke(MQTimerEvents.TimerEnded);

          return;
        }

        ApplyNeedleStage(timerNeedleStages[needleStageIndex]);
      }
    }

    private void ApplyNeedleStage(TimerNeedleStage needleStage)
    {
      if (needleStage.sprite)
      {
        timerNeedle.sprite = needleStage.sprite;
      }

      timerNeedle.transform.localEulerAngles = new Vector3(0, 0, needleStage.rotationZ);
    }

    private void CheckForScoreUpdate()
    {
      // Lowers the score by one each time numberOfSecondsBetweenScoreDecrease has passed.
      scoreNextUpdateTime -= Time.fixedDeltaTime;
      if (scoreNextUpdateTime <= 0)
      {
        // Adding the interval instead of resetting to it keeps any overshoot, so the average stays
        // one point per interval. An interval of zero lowers the score every step.
        scoreNextUpdateTime += numberOfSecondsBetweenScoreDecrease;
        UpdateScore(-1);
      }
    }

    private void OnBonusItemEvent(MQBonusItems.MQTBonusItemEvents bonusItemEvent, Sprite itemSprite)
    {
      switch (bonusItemEvent)
      {
        case MQBonusItems.MQTBonusItemEvents.Pickup:

          // Once every slot is full, further pickups are ignored and add no points.
          if (currentBonusItemIndex == bounsItemSlots.Length)
          {
            return;
          }

          AddBonusItem(itemSprite);
          UpdateScore(25);
          break;
      }
    }

    private void AddBonusItem(Sprite itemSprite)
    {
      bounsItemSlots[currentBonusItemIndex].sprite = itemSprite;

      currentBonusItemIndex++;
    }

    public bool DidPickUpAllBonusItems()
    {
      // With no slots this is true from the start.
      return bounsItemSlots.Length == currentBonusItemIndex;
    }

    private void UpdateScore(int change)
    {
      // The sum is clamped before the cast, so the score never goes below zero: a score of 0 with
      // a change of -1 stays 0.
      score = (uint)Mathf.Clamp(score + change, 0, int.MaxValue);

      SetVisualNumber(score, ref scoreSlots);
    }

    public void StopTimer()
    {
      timerActive = false;
    }

    public uint GetRemainingTime()
    {
      return uintCurrentTime;
    }
  }
}
