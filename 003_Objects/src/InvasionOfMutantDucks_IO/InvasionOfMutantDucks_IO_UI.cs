using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>The level's score counter; stopped when the level stops.</summary>
    public class Score : Singleton<Score>
    {
        public bool IsCounting { get; private set; } = true;

        public void StopLevelScore() => IsCounting = false;
    }

    /// <summary>The in-game heads-up display.</summary>
    public class HUD : Singleton<HUD>
    {
        public new static HUD instance => Instance;

        public void Hide() => gameObject.SetActive(false);
    }

    /// <summary>The desktop layout's score display.</summary>
    public class ScoreDesktopUI : Singleton<ScoreDesktopUI>
    {
        public new static ScoreDesktopUI instance => Instance;

        public void Hide() => gameObject.SetActive(false);
    }

    /// <summary>The extra-life display.</summary>
    public class HUDExtraLife : Singleton<HUDExtraLife>
    {
        public new static HUDExtraLife instance => Instance;

        public void Hide() => gameObject.SetActive(false);
    }

    /// <summary>The game's loader: whether play is paused, and whether a menu is open.</summary>
    public class InvasionOfMutantDucks_IO_Loader : Singleton<InvasionOfMutantDucks_IO_Loader>
    {
        public new static InvasionOfMutantDucks_IO_Loader instance => Instance;

        /// <summary>Set while one of the game's menus is open.</summary>
        public bool IsInMenu { get; set; }

        /// <summary>Play is paused while game time is stopped.</summary>
        public bool IsPaused() => Time.timeScale == 0f;
    }
}
