/*
 * Runs the main menu's audio: it builds a two-slot list of menu music themes and a flat list of
 * background themes, then hands them to the theme and background cycle handlers. The second music
 * slot comes from an asset bundle on the initial hub load and from Resources otherwise. Player
 * volume choices are stored in PlayerPrefs on a 0-100 scale and passed to the mixer through Remap
 * onto -80..20. Theme playback runs in a coroutine kept in introLoopCoroutine, which
 * ChangeMenuTheme, RestartAudio and StopCurrentTheme share. InitializeThemeCycleHandler must run
 * before InitializeBackgroundCycleHandler and OnDestroy, because both read arrays it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace Handlers.MenuSceneHandlers
{
  public class MenuSoundHandler : MonoBehaviour
  {
    /// <summary>
    /// These values match the literals compared against AssetBundlesHandler's chosen theme and
    /// background, and they double as bundle package names.
    /// </summary>
    public const string CHOSEN_MENU_THEME = "menu_theme";

    public const string CHOSEN_MENU_THEME_FIRST = "menu_theme_first";

    public const string CHOSEN_MENU_BACKGROUND = "menu_art";

    public const string CHOSEN_MENU_BACKGROUND_FIRST = "menu_art_first";

    private const int maximum = 100;

    private const int minimum = 0;

    public AudioSource musicSource;

    [SerializeField]
    private ThemeCycleHandler themeCycleHandler;

    [SerializeField]
    private BackgroundCycleHandler backgroundCycleHandler;

    /// <summary>
    /// Slot 0 is always the forest loop, and slot 1 may be filled later by an asset bundle
    /// callback.
    /// </summary>
    private MenuThemes.MenuTheme[] menuAudioThemes;

    private MenuThemes.MenuTheme[] menuBackgroundThemes;

    private int currentMenuThemeIndex;

    [SerializeField]
    private AudioSource sfxSource;

    [SerializeField]
    private AudioMixer globalAudioMixer;

    [SerializeField]
    private AudioClip birdHonk;

    /// <summary>
    /// This holds the single running playback coroutine, so starting a new one stops or replaces it
    /// first.
    /// </summary>
    private Coroutine introLoopCoroutine;

    public AudioSource SfxSource
    {
      get
      {
        return this.sfxSource;
      }
    }

    private void Start()
    {
      this.musicSource.volume = 1f;
      this.sfxSource.volume = 1f;
    }

    private void OnDestroy()
    {
      // The music is stopped only when the current clip is the loop of a theme that has a lead-in
      // name.
      foreach (MenuThemes.MenuTheme menuTheme in this.menuAudioThemes)
      {
        if (menuTheme.leadInName != null && this.musicSource.clip == menuTheme.loop)
        {
          this.StopCurrentTheme();
          break;
        }
      }
    }

    public void InitializeThemeCycleHandler()
    {
      this.menuAudioThemes = new MenuThemes.MenuTheme[2];
      this.menuAudioThemes[0] = new MenuThemes.MenuTheme
      {
        leadInName = null,
        loopName = "LOOP_FOREST_Long",
        loop = Resources.Load<AudioClip>("Sounds/MainMenu/LOOP_Forest_Long")
      };
      // On the initial hub load the second theme comes from the chosen bundle, and
      // themeCycleHandler is initialized only after those clips finish loading.
      if (SceneLoader.InitialHubLoad)
      {
        string chosenMenuTheme = AssetBundlesHandler.GetChosenMenuTheme();
        // leadInName is never set in this branch, so the leadIn lookup below only matches a clip
        // whose name equals null.
        string leadInName = null;
        string loopName = null;
        // If the chosen theme matches neither string, loopName stays null and the loop lookup
        // yields no clip.
        if (string.Equals(chosenMenuTheme, "menu_theme_first"))
        {
          loopName = "JOURNEY_MUS_JourneyHubTheme_v16_COMPLETE_M-8_SS_LOOP_Short";
        }
        else if (string.Equals(chosenMenuTheme, "menu_theme"))
        {
          loopName = "WIND_LOOP_Short";
        }
        AssetBundlesHandler.LoadAssetBundlePackage(chosenMenuTheme, delegate (AssetBundlesHandler.AssetPackageToLoad assets)
        {
          assets.LoadAllAssetsAsync<AudioClip>().completed += delegate (AssetBundlesHandler.Asset asset)
          {
            MenuThemes.MenuTheme menuTheme = new MenuThemes.MenuTheme
            {
              leadInName = leadInName,
              leadIn = asset.GetAllAssetsLoaded<AudioClip>().FirstOrDefault((AudioClip clip) => clip.name == leadInName),
              loopName = loopName,
              loop = asset.GetAllAssetsLoaded<AudioClip>().FirstOrDefault((AudioClip clip) => clip.name == loopName)
            };
            this.menuAudioThemes[1] = menuTheme;
            this.themeCycleHandler.Initialize(this.menuAudioThemes, new Action(InitializeAudioPrefs));
            // The bundle's game object is destroyed once the clips have been copied into the
            // theme.
            UnityEngine.Object.Destroy(asset.GetGameObject());
          };
        });
      }
      else
      {
        // This takes the first theme across every MenuThemes asset under Resources/Audio whose
        // loopName differs from the forest loop.
        this.menuAudioThemes[1] = Resources.LoadAll<MenuThemes>("Audio").SelectMany((MenuThemes audioThemes) => audioThemes.themes).FirstOrDefault((MenuThemes.MenuTheme m) => m.loopName != this.menuAudioThemes[0].loopName);
        this.themeCycleHandler.Initialize(this.menuAudioThemes, new Action(InitializeAudioPrefs));
      }
      // Every theme from every background set is flattened in load order into one array.
      MenuThemes[] backgroundThemeSets = Resources.LoadAll<MenuThemes>("Backgrounds");
      List<MenuThemes.MenuTheme> backgroundThemes = new List<MenuThemes.MenuTheme>();
      for (int i = 0; i < backgroundThemeSets.Length; i++)
      {
        foreach (MenuThemes.MenuTheme menuTheme in backgroundThemeSets[i].themes)
        {
          backgroundThemes.Add(menuTheme);
        }
      }
      this.menuBackgroundThemes = backgroundThemes.ToArray<MenuThemes.MenuTheme>();
      this.backgroundCycleHandler.Initialize(this.menuBackgroundThemes);
    }

    public void InitializeBackgroundCycleHandler()
    {
      string chosenMenuBackground = AssetBundlesHandler.GetChosenMenuBackground();
      // Any chosen background other than the two bundle names leaves the Resources backgrounds
      // untouched.
      if (!string.Equals(chosenMenuBackground, "menu_art_first") && !string.Equals(chosenMenuBackground, "menu_art"))
      {
        return;
      }
      string fileName = chosenMenuBackground;
      AssetBundlesHandler.LoadAssetBundlePackage(chosenMenuBackground, delegate (AssetBundlesHandler.AssetPackageToLoad assets)
      {
        assets.LoadAllAssetsAsync<Texture2D>().completed += delegate (AssetBundlesHandler.Asset asset)
        {
          // When the load completes, slot 0 is overwritten with the first texture in the bundle,
          // so menuBackgroundThemes must already exist by then.
          this.menuBackgroundThemes[0] = new MenuThemes.MenuTheme
          {
            themeName = fileName,
            texture = asset.GetAllAssetsLoaded<Texture2D>().FirstOrDefault<Texture2D>()
          };
        };
      });
    }

    private void SetAvailableThemes(CycleSettingHandler cycleSettingHandler, MenuThemes.MenuTheme[] themesData, ref MenuThemes.MenuTheme[] themes)
    {
      List<MenuThemes.MenuTheme> availableThemes = new List<MenuThemes.MenuTheme>();
      // Audio themes are filtered only for null slots, such as slot 1 before its bundle arrives.
      // Other themes are kept when CosmeticsDatabase reports the cosmetic named by their
      // consequence's string form.
      if (cycleSettingHandler == this.themeCycleHandler)
      {
        for (int i = 0; i < themesData.Length; i++)
        {
          if (themesData[i] != null)
          {
            availableThemes.Add(themesData[i]);
          }
        }
      }
      else
      {
        int j = 0;
        while (j < themesData.Length)
        {
          if (SVSingleton<CosmeticsDatabase>.Instance.HasCosmetic(themesData[j].consequence.ToString()))
          {
            availableThemes.Add(themesData[j]);
          }
          j++;
        }
      }
      themes = availableThemes.ToArray();
    }

    private void SetAudioLevels()
    {
      // A missing key sets the mixer group to 0 dB. A stored value maps 0 to -80 and 100 to 20 and
      // is then floored.
      if (PlayerPrefs.HasKey("masterVolume"))
      {
        int masterVolume = PlayerPrefs.GetInt("masterVolume");
        this.globalAudioMixer.SetFloat("MasterVol", (float)Mathf.FloorToInt(masterVolume.Remap(0f, 100f, -80f, 20f)));
      }
      else
      {
        this.globalAudioMixer.SetFloat("MasterVol", 0f);
      }
      if (PlayerPrefs.HasKey("sfxVolume"))
      {
        int sfxVolume = PlayerPrefs.GetInt("sfxVolume");
        // One saved sfx value drives both the SFX and Voice groups.
        this.globalAudioMixer.SetFloat("SfxVol", (float)Mathf.FloorToInt(sfxVolume.Remap(0f, 100f, -80f, 20f)));
        this.globalAudioMixer.SetFloat("VoiceVol", (float)Mathf.FloorToInt(sfxVolume.Remap(0f, 100f, -80f, 20f)));
      }
      else
      {
        this.globalAudioMixer.SetFloat("SfxVol", 0f);
        this.globalAudioMixer.SetFloat("VoiceVol", 0f);
      }
      if (PlayerPrefs.HasKey("musicVolume"))
      {
        int musicVolume = PlayerPrefs.GetInt("musicVolume");
        this.globalAudioMixer.SetFloat("MusicVol", (float)Mathf.FloorToInt(((float)musicVolume).Remap(0f, 100f, -80f, 20f)));
        // Music is scaled twice: once by the mixer group and once by the source volume, so 75
        // gives 0.75.
        this.musicSource.volume = (float)musicVolume / 100f;
      }
      else
      {
        this.globalAudioMixer.SetFloat("MusicVol", 0f);
        this.musicSource.volume = 1f;
      }
      if (PlayerPrefs.HasKey("uiVolume"))
      {
        int uiVolume = PlayerPrefs.GetInt("uiVolume");
        // Unlike the other groups, the UI level is passed on without flooring.
        this.globalAudioMixer.SetFloat("UIVol", uiVolume.Remap(0f, 100f, -80f, 20f));
      }
      else
      {
        this.globalAudioMixer.SetFloat("UIVol", 0f);
      }
    }

    public static void InitializeAudioPrefs()
    {
      // Later checks take precedence: Monarch mode overrides Cipher, which overrides the Wind or
      // Forest choice. The result is saved under the same "menu_theme" key.
      string text = AssetBundlesHandler.GetChosenMenuTheme().Equals("menu_theme") ? "Wind" : "Forest";
      if (SVSingleton<PlayerVariableDatabase>.Instance.GetBool(VariableName.HaveDismountedTheirMotorbike))
      {
        text = "Cipher";
      }
      if (SVSingleton<MonarchDatabase>.Instance.GetBool(VariableName.IsInMonarchMode))
      {
        text = "Monarch";
      }
      PlayerPrefs.SetString("menu_theme", text);
    }

    public void SetMasterVolume(int volume)
    {
      this.globalAudioMixer.SetFloat("MasterVol", volume.Remap(0f, 100f, -80f, 20f));
      PlayerPrefs.SetInt("masterVolume", volume);
    }

    public void SetSFXVolume(int volume)
    {
      this.globalAudioMixer.SetFloat("SfxVol", volume.Remap(0f, 100f, -80f, 20f));
      PlayerPrefs.SetInt("sfxVolume", volume);
    }

    public void SetVoiceVolume(int volume)
    {
      // This changes the mixer only and stores nothing, so SetAudioLevels later derives VoiceVol
      // from sfxVolume.
      this.globalAudioMixer.SetFloat("VoiceVol", volume.Remap(0f, 100f, -80f, 20f));
    }

    public void SetMusicVolume(int volume)
    {
      this.globalAudioMixer.SetFloat("MusicVol", volume.Remap(0f, 100f, -80f, 20f));
      this.musicSource.volume = (float)volume / 100f;
      PlayerPrefs.SetInt("musicVolume", volume);
    }

    public void SetUIVolume(int volume)
    {
      this.globalAudioMixer.SetFloat("UIVol", volume.Remap(0f, 100f, -80f, 20f));
      PlayerPrefs.SetInt("uiVolume", volume);
    }

    public void RestartAudio()
    {
      // Music that is already playing restarts after a 2.15-second gap, while stopped music
      // restarts at once.
      this.introLoopCoroutine = base.StartCoroutine(this.RestartAudioCor(this.musicSource.isPlaying ? 2.15f : 0f));
    }

    public IEnumerator RestartAudioCor(float time)
    {
      this.musicSource.Stop();
      yield return new WaitForSeconds(time);
      this.musicSource.Play();
      yield break;
    }

    public void ChangeMenuTheme()
    {
      // The theme's consequence runs first, and any playback coroutine still waiting on a lead-in
      // is then cancelled before the new one starts.
      this.menuAudioThemes[this.currentMenuThemeIndex].consequence();
      if (this.introLoopCoroutine != null)
      {
        base.StopCoroutine(this.introLoopCoroutine);
      }
      this.introLoopCoroutine = base.StartCoroutine(this.StartTheme(this.menuAudioThemes[this.currentMenuThemeIndex].leadIn, this.menuAudioThemes[this.currentMenuThemeIndex].loop));
    }

    private void StopCurrentTheme()
    {
      foreach (MenuThemes.MenuTheme menuTheme in this.menuAudioThemes)
      {
        // Music is stopped only when the current clip is one of the theme loops, which also clears
        // the stored coroutine.
        if (this.musicSource.clip == menuTheme.loop)
        {
          this.musicSource.Stop();
          if (this.introLoopCoroutine != null)
          {
            base.StopCoroutine(this.introLoopCoroutine);
            this.introLoopCoroutine = null;
            break;
          }
          break;
        }
      }
    }

    private IEnumerator StartTheme(AudioClip leadIn, AudioClip loop)
    {
      if (leadIn != null)
      {
        // Clip length in seconds is samples divided by frequency, so 441000 samples at 44100 Hz is
        // 10 s.
        double introDuration = (double)leadIn.samples / (double)leadIn.frequency;
        // The lead-in is scheduled 0.5 s ahead on the DSP clock, so the wait adds the same 0.5 s
        // before switching to the looping clip.
        double startTime = AudioSettings.dspTime + 0.5;
        this.musicSource.clip = leadIn;
        this.musicSource.loop = false;
        this.musicSource.PlayScheduled(startTime);
        yield return new WaitForSeconds((float)(introDuration + 0.5));
        this.musicSource.clip = loop;
        this.musicSource.Play();
        this.musicSource.loop = true;
      }
      else
      {
        this.musicSource.clip = loop;
        this.musicSource.Play();
        this.musicSource.loop = true;
      }
      yield break;
    }

    public void ChangeBackgroundTheme()
    {
      // The background consequence is indexed with the same currentMenuThemeIndex used for audio
      // themes.
      this.menuBackgroundThemes[this.currentMenuThemeIndex].consequence();
    }

    public void PlayBirdHonk()
    {
      // PlayOneShot layers the honk over whatever sfxSource is already playing instead of
      // replacing its clip.
      this.sfxSource.PlayOneShot(this.birdHonk);
    }
  }
}
