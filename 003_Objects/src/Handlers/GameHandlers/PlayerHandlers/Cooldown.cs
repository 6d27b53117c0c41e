using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A button's countdown. On a cooldown button it is the button's own countdown; on a plain
    /// button it keeps its own time. It runs on the shared coroutine runner (so it goes on while
    /// the button is hidden), tells its subscribers as it ticks, and shows the time left (or a
    /// text put in its place) on the button's label.
    /// </summary>
    public class Cooldown
    {
        private readonly UIButton owner;
        private readonly List<(float interval, Action<Cooldown> onTick)> subscribers = new List<(float, Action<Cooldown>)>();
        private bool running;
        private string timerText;
        private float duration;
        private float remaining;

        public Cooldown(UIButton owner) => this.owner = owner;

        private UICooldownButton CooldownButton => owner as UICooldownButton;

        /// <summary>The seconds a full cooldown lasts.</summary>
        public float Duration
        {
            get => CooldownButton != null ? (float)CooldownButton.DefaultCooldown : duration;
            set
            {
                duration = value;
                if (CooldownButton != null) CooldownButton.SetTimer(value);
            }
        }

        /// <summary>The seconds left; 0 when ready.</summary>
        public float CooldownTime => CooldownButton != null ? Mathf.Max(0f, CooldownButton.CooldownTime) : remaining;

        public bool IsReady => CooldownTime <= 0f;

        /// <summary>Raised once each time the countdown reaches zero.</summary>
        public event Action OnCooldownOver;

        /// <summary>
        /// Calls onTick every interval seconds while the countdown runs (every frame for 0), and when it ends.
        /// </summary>
        public void SubscribeToTimer(float interval, Action<Cooldown> onTick) => subscribers.Add((interval, onTick));

        /// <summary>Starts the countdown from seconds (the full duration when not given).</summary>
        public void StartCooldown(float? seconds = null)
        {
            float from = Mathf.Max(0f, seconds ?? Duration);
            if (CooldownButton != null) CooldownButton.StartCooldown(from);
            else remaining = from;

            if (running) return;
            running = true;
            Utilities.CoroutineHandler.Start(Run());
        }

        public void ActivateCooldown(float? seconds = null) => StartCooldown(seconds);

        /// <summary>Starts a short countdown of the given seconds, leaving the full duration as it is.</summary>
        public void SetShortCooldown(float seconds) => StartCooldown(seconds);

        /// <summary>Ends the countdown at once.</summary>
        public void ResetCooldown()
        {
            if (CooldownButton != null) CooldownButton.ResetCooldown();
            remaining = 0f;
            Tick(true);
        }

        /// <summary>Shows text on the button's label instead of the time; null shows the time again.</summary>
        public void SetTimerText(string text = null)
        {
            timerText = text;
            ShowTime();
        }

        private IEnumerator Run()
        {
            var sinceTick = new float[subscribers.Count];
            Tick(false);

            while (CooldownTime > 0f)
            {
                yield return null;
                if (CooldownButton == null) remaining = Mathf.Max(0f, remaining - Time.deltaTime);

                if (sinceTick.Length < subscribers.Count) Array.Resize(ref sinceTick, subscribers.Count);
                for (int i = 0; i < subscribers.Count; i++)
                {
                    sinceTick[i] += Time.deltaTime;
                    if (sinceTick[i] < subscribers[i].interval) continue;
                    sinceTick[i] = 0f;
                    subscribers[i].onTick(this);
                }

                ShowTime();
            }

            running = false;
            Tick(true);
        }

        private void Tick(bool over)
        {
            foreach (var (_, onTick) in subscribers.ToArray()) onTick(this);
            ShowTime();
            if (over) OnCooldownOver?.Invoke();
        }

        private void ShowTime()
        {
            if (owner == null || !owner.ShowsTimerText) return;
            owner.SetText(timerText ?? (CooldownTime > 0f ? Mathf.CeilToInt(CooldownTime).ToString() : string.Empty));
        }
    }
}
