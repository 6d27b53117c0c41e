/*
 * Runs a pump task whose water display steps through numbered states, driven by NextState and by
 * timers in Update. SetWaterState ignores repeats, shows one colored water body with a sound for
 * each positive state, and hides or blackens the bodies for negative states. Update steps a
 * positive state down every 3 seconds, and at state 0 it plays a water sound every 7 seconds until
 * the counter runs out. TryTurnKnob turns every knob once, counts each turn and completes the
 * task.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class WaterPump : TaskPanel {
  [SerializeField] private Image[] waterBodies;
  [SerializeField] private Image[] waterTips;
  [SerializeField] private Color[] colors;
  [SerializeField] private Animator[] knobs;
  [SerializeField] private AnimationClip turnClip;
  [SerializeField] private AudioClip[] audioSFX;

  private bool filled;
  private int currentState;
  private bool knobTurning;
  private float nextStateTime;
  private float playWaterState;
  private int waterCount;

  protected override void OnEnable() {
    base.OnEnable();
    // The counter starts one below the clip count. For 5 clips it is 4, so state 0 blackens the
    // display after 3 water sounds.
    waterCount = audioSFX.Length - 1;
    GamepadCursorManager.instance.HideCursorWhenTimerUp();
  }

  private void Update() {
    if(currentState > 0 && Time.time - nextStateTime > 3f) {
      // Stepping down from 1 lands on 0, where the water sounds start; Max keeps the state at -1
      // or above.
      SetWaterState(Mathf.Max(-1, currentState - 1));
      nextStateTime = Time.time;
    }

    if(currentState == 0 && Time.time - playWaterState > 7f) {
      playWaterState = Time.time;
      PlayWaterSound();
      --waterCount;
      if(waterCount <= 1) {
        audioSource.Stop();
        SetWaterState(-3);
      }
    }
  }

  private void SetWaterState(int state) {
    if(state == currentState) {
      return;
    }

    if(state != 0) {
      // Any non-zero state sets the sound timer to -1, so a later state 0 plays its first sound
      // without the 7-second wait once Time.time passes 6.
      playWaterState = -1f;
    }

    currentState = state;
    nextStateTime = Time.time;

    switch(state) {
      case 1: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = i == 0;
        }

        // The clip index rises as waterCount falls: with 5 clips and waterCount 4 it is clip 0.
        PlaySFX(audioSFX[(audioSFX.Length - 1) - waterCount]);
      }
      break;
      case 2: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = i == 1;
          waterBodies[i].color = colors[1];
          waterTips[i].color = colors[1];
        }

        PlaySFX(audioSFX[(audioSFX.Length - 1) - waterCount]);
      }
      break;
      case 3: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = i == 2;
          waterBodies[i].color = colors[0];
          waterTips[i].color = colors[0];
        }

        PlaySFX(audioSFX[(audioSFX.Length - 1) - waterCount]);
      }
      break;
      case -1: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = false;
        }

        audioSource.Stop();
        PlaySFX(audioSFX[1]);
      }
      break;
      case -2: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = false;
        }

        audioSource.Stop();
      }
      break;
      case -3: {
        for(int i = 0; i < waterBodies.Length; i++) {
          waterBodies[i].enabled = true;
          waterBodies[i].color = Color.black;
          waterTips[i].color = Color.black;
        }

        audioSource.Stop();
      }
      break;
    }
  }

  public void NextState() {
    // Advances only while no knob turn has started and from a non-negative state. States past 3
    // have no case, so only the value is recorded.
    if(!knobTurning && currentState >= 0) {
      SetWaterState(currentState + 1);
    }
  }

  public void TryTurnKnob(int knobIndex) {
    if(!knobTurning) {
      knobTurning = true;

      // The other knobs are triggered first and the chosen knob last, so every knob adds one to
      // waterPumpTasksDone.
      for(int i = 0; i < knobs.Length; i++) {
        if(i != knobIndex) {
          knobs[i].SetTrigger("Turn");
          ++CommonReferences.waterPumpTasksDone;
        }
      }

      Animator knobAnim = knobs[knobIndex];
      knobAnim.SetTrigger("Turn");
      ++CommonReferences.waterPumpTasksDone;

      // For knob indices 0 to 6, the active errand's bonus is 6 minus the index, so knob 2 gives
      // 4.
      if(knobIndex >= 0 && knobIndex < 7) {
        ErrandsManager.instance.FindActiveErrand(taskName, out ErrandData errandData);
        errandData.bonusFound = 6 - knobIndex;
      }
      // The pump's knob turned: the task is done.
      CompleteTask();
    }
  }

  public void PlayWaterSound() {
    PlaySFX(audioSFX[2]);
  }
}
