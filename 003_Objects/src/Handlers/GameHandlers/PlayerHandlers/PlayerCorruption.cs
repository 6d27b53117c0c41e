/*
 * Tracks one entity's corruption state and level and shows them. A state change applies at once or
 * after a 0.5 s coroutine run on the master entity. When the state flips, it plays a random beam
 * or corruption sound, sets the master's mass, raises OnCorruptionChanged and toggles the master's
 * corrupt label. The pending state and sound choice are kept so ApplyDelayedVisualCorruption can
 * stop a waiting coroutine and apply its result right away. Levels apply only to PlayerController
 * masters in the Explorer role unless ignoreRole is set; they change mass, the shadow length and
 * the light cone shrink, and a rising level raises OnUserArtifactPickup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    [System.Serializable]
    public class PlayerCorruption
    {
        /// <summary>
        /// The master entity runs this object's coroutines and supplies the character, label and
        /// mass.
        /// </summary>
        private PlayableEntity master;

        private bool isCorrupted;
        private int corruptionLevel;

        // Coroutine used to delay the change in visual corruption
        private Coroutine delayedCorruptionChange;
        /// <summary>
        /// Stored beside the coroutine handle so ApplyDelayedVisualCorruption can apply the same
        /// result early.
        /// </summary>
        private bool pendingCorruptionState;
        private bool pendingPlaySound = true;

        private Action onUserArtifactPickup;
        private Action<bool> onCorruptionChanged;

        /// <summary>
        /// Custom add and remove over the private delegates; each handler is invoked only when the
        /// delegate is not null.
        /// </summary>
        public event Action OnUserArtifactPickup
        {
            add { onUserArtifactPickup += value; }
            remove { onUserArtifactPickup -= value; }
        }

        public event Action<bool> OnCorruptionChanged
        {
            add { onCorruptionChanged += value; }
            remove { onCorruptionChanged -= value; }
        }

        /// <summary>
        /// The corruption's visible part: the master's corrupt label.
        /// </summary>
        public GameObject gameObject => master.GetCorruptLabelObject();

        public PlayerCorruption(PlayableEntity _master)
        {
            master = _master;
        }

        /// <summary>
        /// Clears corruption through the normal path, so sound, mass, event and label all update.
        /// </summary>
        public void End()
        {
            UpdateVisualCorruption(false);
        }

        [Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        public void CorruptionStateChange(bool _newCorruptionState, ECorruptionReasonChange _reason, bool _isDelayed = false, bool playSound = true)
        {
            Debug.Log($"Player {master.name} Turning Corrupt: {_newCorruptionState}, Reason: {_reason}");
            
            // A new delayed change replaces the stored handle and pending values, but a coroutine
            // that is already waiting still runs to its end.
            if (_isDelayed)
            {
                pendingCorruptionState = _newCorruptionState;
                pendingPlaySound = playSound;
                delayedCorruptionChange = master.StartCoroutine(C_UpdateVisualCorruptionWithDelay(_newCorruptionState, 0.5f, playSound));
                return;
            }
            
            UpdateVisualCorruption(_newCorruptionState, playSound);
        }

        private void UpdateVisualCorruption(bool _newCorruptionState, bool playSound = true)
        {
            // Sound plays only on a real flip. A random slot from 0 to 9 of the character's sfx
            // sources plays the matching beam at 0.2 volume when corruption clears, or the
            // corruption select clip at 0.1 otherwise. Both arrays need at least 10 entries.
            if (playSound && isCorrupted != _newCorruptionState)
            {
                int index = UnityEngine.Random.Range(0, 10);
                
                if (master.GetCharacter() != null) 
                    if (isCorrupted && !_newCorruptionState)
                    {
                        master.GetCharacter().sfx[index].clip = AudioClipHandler.Instance.SoundEffectBeams[index];
                        master.GetCharacter().sfx[index].PlayOneShot(AudioClipHandler.Instance.SoundEffectBeams[index],
                            .2f);
                    }
                    else
                    {
                        master.GetCharacter().sfx[index].clip = AudioClipHandler.Instance.CorruptionSelect;
                        master.GetCharacter().sfx[index].PlayOneShot(AudioClipHandler.Instance.CorruptionSelect, 0.1f);
                    }
            }

            // Mass is 0.5 when corrupted and 0.9 when not, and the event fires only on a real
            // change. SetCorruptionLevel also writes mass, so whichever runs last decides it.
            if (isCorrupted != _newCorruptionState)
            {
                master.mass = _newCorruptionState ? 0.5f : 0.9f;
                
                isCorrupted = _newCorruptionState;

                if (onCorruptionChanged != null)
                {
                    onCorruptionChanged(_newCorruptionState);
                }
            }

            // The label is synced on every call, even when nothing changed, so it always ends up
            // matching isCorrupted.
            if (master.GetCorruptLabelObject() != null)
            {
                master.GetCorruptLabelObject().SetActive(isCorrupted);
            }
        }

        private IEnumerator C_UpdateVisualCorruptionWithDelay(bool _newCorruptionState, float _delay, bool playSound = true)
        {
            yield return new WaitForSeconds(_delay);
            
            UpdateVisualCorruption(_newCorruptionState, playSound);
            // The handle is cleared only after the change is applied.
            delayedCorruptionChange = null;
        }

        // Stop current coroutine used to delay the change in visual corruption
        public bool StopDelayedVisualCorruptionCoroutine()
        {
            // Once a delayed change has finished, the handle is null and this returns false.
            if (delayedCorruptionChange == null)
            {
                return false;
            }

            // The stored handle is not cleared here.
            master.StopCoroutine(delayedCorruptionChange);

            return true;
        }

        public void ApplyDelayedVisualCorruption()
        {
            // Nothing happens unless a delayed change was waiting. In that case the stopped
            // coroutine's handle is cleared here.
            bool corruptionStopped = StopDelayedVisualCorruptionCoroutine();

            if (!corruptionStopped)
            {
                return;
            }

            delayedCorruptionChange = null;

            // This applies the pending state at once and refreshes the visuals and label.
            UpdateVisualCorruption(pendingCorruptionState, pendingPlaySound);
        }

        public bool IsCorrupted()
        {
            return isCorrupted;
        }

        public int GetCorruptionLevel()
        {
            return corruptionLevel;
        }

        public void SetCorrupted(bool _newCorruptionState, ECorruptionReasonChange _reason)
        {
            // Sets the flag directly, with no sound, mass, event or label update; the reason is
            // not read.
            isCorrupted = _newCorruptionState;
        }

        public void SetCorruptionLevel(int _corruptionLevel, bool _instant, bool ignoreRole = false)
        {
            if (master is not PlayerController)
            {
                Debug.LogError("Cannot apply corruption to something that isn't a player");
                return;
            }
            
            PlayerController controller = (PlayerController) master;
            Debug.Log($"[CORRUPTION] <{controller.CurrentRole}> ({master.name}), prev = {corruptionLevel}, new = {_corruptionLevel}");
            // Only an Explorer takes levels, unless ignoreRole is set.
            if (((PlayerController)master).CurrentRole != ERole.Explorer && !ignoreRole)
            {
                Debug.LogError("Cannot set corruption levels for a non-explorer");
                return;
            }

            if (corruptionLevel != _corruptionLevel)
            {
                // Mass is 0.25 plus 0.15 per level, and shadow length is 5 per level, capped at
                // 30. Level 2 gives mass 0.55 and shadow 10; level 6 or higher caps the shadow at
                // 30. This runs only when the level changes.
                master.mass = 0.25f + _corruptionLevel * 0.15f;
                ShadowCast2D.Instance.shadowLength = Mathf.Clamp(0 + _corruptionLevel * 5f, 0, 30);

                // The pickup event fires only when the level rises. The comparison happens before
                // corruptionLevel is overwritten below.
                if (onUserArtifactPickup != null && _corruptionLevel > corruptionLevel)
                {
                    onUserArtifactPickup();
                }

                corruptionLevel = _corruptionLevel;

                // _Shrink grows by 0.25 per level, so level 3 gives 0.75.
                master.Character.GetLightCone().lightCone.material.SetFloat("_Shrink", corruptionLevel * 0.25f);
            }
        }
    }
}
