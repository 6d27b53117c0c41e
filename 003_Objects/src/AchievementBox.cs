/*
 * Loads the achievement catalogue and the player's progress from a REST backend, keeps both in
 * dictionaries, mirrors unlocks to Steam and shows a fading popup for each gained achievement.
 * GetAchievementsInfo fills availableAchievements keyed by id string. GetUserUnlockables then
 * pairs each returned progress entry with its catalogue entry in usersAchievements, and the
 * progress, total and send methods read both maps. Gameplay triggers call SendAchievement or
 * CheckAndSendTaskAchievement, which raise the matching progress value and refresh the
 * achievements page. ShowAchievementGained queues an AchievementMessage, and Update shows queued
 * entries one at a time through a fade-in, hold and fade-out cycle on the container's CanvasGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Coffee.UIExtensions;
using Handlers.PrefabAttachedHandlers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Objects;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AchievementBox : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other code reaches through
    /// Instance.
    /// </summary>
    public static AchievementBox Instance;

    /// <summary>
    /// Sent as the hashedString field of the request body in GetUserUnlockables.
    /// </summary>
    public string uid;
    public string achievementId;
    public string timestamp;
    public string secret;
    public string token;
    public string hashedString;
    public string hashedTest;
    public bool loginSuccessful = false;

    // Info box vars
    [SerializeField] private float fadeTime;
    /// <summary>
    /// Seconds the popup stays at maxAlpha before fading out; fadeTime above sets the length of
    /// each fade in either direction.
    /// </summary>
    [SerializeField] private float holdTime;
    [SerializeField] private float maxAlpha;
    [SerializeField] private Image container;
    /// <summary>
    /// CanvasGroup taken from container in Start; its alpha is what Update animates.
    /// </summary>
    private CanvasGroup alphaValue;
    [SerializeField] private Image Icon;
    [SerializeField] private TextMeshProUGUI achievementText;
    [SerializeField] private TextMeshProUGUI rewardText;
    /// <summary>
    /// Time.time at which the current fade or hold phase began; it is reset at every phase change,
    /// so each phase measures from its own start.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Update tests fadingIn, then holding, then fadingOut in an if-else chain, so only the first
    /// set flag acts in a frame.
    /// </summary>
    private bool fadingIn = false;
    private bool fadingOut = false;
    private bool holding = false;
    /// <summary>
    /// Pending popups in arrival order; null until the first AddToAchievementQueue call, which
    /// Update's pattern check allows for.
    /// </summary>
    private List<AchievementMessage> achievementQueue;
    /// <summary>
    /// True from the moment TriggerAchievement starts a popup until its fade-out reaches zero;
    /// while set, Update takes nothing from the queue and TriggerAchievement returns early.
    /// </summary>
    private bool processingAchievementQueue;
    private AudioSource audioSource;

    /// <summary>
    /// Catalogue keyed by the numeric id converted to a string. GetAchievementsInfo replaces it as
    /// a whole, and the Steam sync may add entries for ids it does not contain.
    /// </summary>
    public Dictionary<String, Achievement> availableAchievements = new();
    public Dictionary<string, UserAchievement> completedAchievements = new();
    /// <summary>
    /// Progress keyed by the Achievement objects from availableAchievements; most lookups match on
    /// Key.id, while ContainsKey and the indexer use the dictionary's own key equality.
    /// </summary>
    public Dictionary<Achievement, UserAchievement> usersAchievements = new();

    public List<AchievementPrefabHandler> achievementObjs;
    public AchievementPrefabHandler achievementPrefab;
    public GameObject coin;
    public Sprite[] coinImages;
    
    
    // Page vars
    private readonly List<UserAchievement> cumulativeAchievements = new();

    
    /**
     * Info box popup functions
     */
    private void Awake()
    {

       
        // Awake runs before any Start in the scene, so other components can already use Instance
        // from their Start.
        Instance = this;
        
    }

    // When the script is initialized, grab the components for TextMeshPro and Canvas Group
    public void Start()
    {
        rewardText.GetComponent<TextMeshProUGUI>();
        achievementText.GetComponent<TextMeshProUGUI>();
        // The container must carry a CanvasGroup, since every fade goes through it.
        alphaValue = container.GetComponent<CanvasGroup>();

        // The sound source is added at runtime; TriggerAchievement plays its clip once per shown
        // popup.
        audioSource = gameObject.AddComponent<AudioSource>();

        // Without an initialised Steam session the bare file name is handed to WWW; with one, the
        // path is built under StreamingAssets.
        var path2 = "achievement_completed.mp3";
        if (SteamManager.Initialized)
            path2 = System.IO.Path.Combine(Application.streamingAssetsPath, "achievement_completed.mp3");

        // WWW loads asynchronously, so this empty loop spins on the main thread and holds up Start
        // until the file has been read.
        WWW www2 = new WWW(path2);
        while (!www2.isDone)
        {
        }
        // The clip is requested as 2D, and LoadAudioData brings its samples into memory before the
        // first Play.
        AudioClip clip2 = www2.GetAudioClip(false);
        clip2.LoadAudioData();
        audioSource.clip = clip2;
        audioSource.volume = 0.1f;
    }

    // For the fading in and out while the info box has been called
    private void Update()
    {
        // The next queued notice is shown once the last one has faded out.
        if (!processingAchievementQueue && achievementQueue is { Count: > 0 })
        {
            // Taking the head of the list keeps popups in the order they were queued.
            var next = achievementQueue[0];
            achievementQueue.RemoveAt(0);
            // If TriggerAchievement returns early for the Tree or Main Menu zone,
            // processingAchievementQueue stays false, so that entry is gone and the next one is
            // tried on the following frame.
            TriggerAchievement(next);
        }

        if (fadingIn)
        {
            // delta is the fraction of fadeTime elapsed; e.g. fadeTime 0.5 s and 0.25 s in gives
            // 0.5, so alpha is half of maxAlpha. Mathf.Lerp clamps delta to 1.
            var delta = (Time.time - startTime) / (fadeTime);
            alphaValue.alpha = Mathf.Lerp(0, maxAlpha, delta);

            // At the end of the fade the alpha is pinned and the hold phase restarts the clock.
            if (delta >= 1)
            {
                alphaValue.alpha = maxAlpha;
                startTime = Time.time;
                holding = true;
                fadingIn = false;
            }
        }
        else if (holding)
        {
            // holdTime is counted from the end of the fade-in, because startTime was reset there.
            if (Time.time - startTime >= holdTime)
            {
                startTime = Time.time;
                fadingOut = true;
                holding = false;
            }
        }
        else if (fadingOut)
        {
            // The fade-out is measured from the end of the hold phase.
            var delta = (Time.time - startTime) / fadeTime;
            alphaValue.alpha = Mathf.Lerp(maxAlpha, 0, delta);

            // Because Lerp clamps delta at 1, alpha becomes exactly 0 once fadeTime has passed, so
            // this equality is reached; clearing processingAchievementQueue then frees Update to
            // show the next entry.
            if (alphaValue.alpha == 0)
            {
                alphaValue.alpha = 0;
                startTime = Time.time;
                holding = false;
                fadingIn = false;
                fadingOut = false;

                processingAchievementQueue = false;

            }
        }
        
    }

    /// <summary>
    /// Loads the catalogue; it has to finish before GetUserUnlockables, which only keeps progress
    /// for ids found here.
    /// </summary>
    public async Task<RequestState> GetAchievementsInfo()
    {
        // No SteamManager in the object store counts as an offline session, and no request is
        // sent.
        if (ObjectStore.Instance.SteamManager == null)
        {
            LoggingManager.Log("Can't initialize achievement manager during an offline session", LogContext.General);
            return RequestState.ERROR;
        }
        
        // Authenticated GET. requestState reports the adapter's outcome and response.isSuccess the
        // backend's own verdict, so both are checked before the data is used.
        var request =  await ManagerRestAdapter.ProcessRequest<AchievementsBackendResponse>(new RequestData
        {
            endpoint = EndpointsPath.ALL_ACHIEVEMENTS,
            method = UnityWebRequest.kHttpVerbGET,
            requiresAuth = true
        });

        if (request.requestState != RequestState.SUCCESS)
        {
            LoggingManager.Log("Failed to get achievements"+request.requestState, LogContext.General);
            LoggingManager.Notify( NotificationType.AchievementInitFailure);
            
            // The adapter's failure state is passed back to the caller unchanged.
            return request.requestState;
        }

        var response = request.Object;
        LoggingManager.Log("Achievement response "+request.ToString(), LogContext.General);

        if (response.isSuccess == false)
        {
            LoggingManager.Log("Achievement response failed "+request.ToString(), LogContext.General);
            LoggingManager.Notify( NotificationType.AchievementInitFailure);
            return RequestState.ERROR;
        }
        if (response.backendAchievements != null)
            availableAchievements = response.backendAchievements.Select(x => new KeyValuePair<String, Achievement>(Convert.ToString(x.id), x)).ToDictionary(x => x.Key, x => x.Value);
        LoggingManager.Log("Storing achievements", LogContext.General);
        return RequestState.SUCCESS;
    }

    /// <summary>
    /// Adjusts the progress of the catalogue entry keyed "first_win" when the user has a MyPimp
    /// character set and that entry's progress is above 0.9.
    /// </summary>
    public void PostProcessAchievements()
    {
        // Mark first mypimp
        var achievement = availableAchievements.Select(x => x.Value).FirstOrDefault(x => x.key == "first_win");
        if (achievement == null || UserManager.CurrentUser.MyPimp == null)
            return;
        if ( GetCompletedAchievementProgress(achievement) <= 0.9f)
            return;
            
        // Case-insensitive parse of the stored character name; a name that is not a GameCharacter
        // stops here.
        var gameCharacter = Enum.TryParse<GameCharacter>(UserManager.CurrentUser.MyPimp,true, out var pimp);
        if (!gameCharacter)
            return;
        
        var userAchievement = achievement.multilevel ? usersAchievements.First(x => x.Key.id == achievement.id).Value : null;
        
            
        // max is the level span 2 * radius + 1, e.g. radius 3 gives 7.
        var max = ((MultilevelAchievementConfig) achievement.config).radius * 2 + 1;

        // For every level whose keys name the chosen character, value grows by i * value / max,
        // using the value already raised by earlier matches; e.g. value 7, max 7 and a match at i
        // 2 adds 2.
        for (int i = 0; i < ((MultilevelAchievementConfig) achievement.config).levels.Count; i++)
        {
            var lvl = ((MultilevelAchievementConfig) achievement.config).levels[i];
            if ( GameCharacter.DuckOvadya == pimp && (lvl.keys.Contains("ovadia") || lvl.keys.Contains("ovadiah")) )
            {
                userAchievement.value += (i ) * (userAchievement.value / max);
            }
            else if (GameCharacter.TaxMan == pimp && lvl.keys.Contains("taxman"))
            {
                userAchievement.value += (i ) * (userAchievement.value / max);
            }
            else if (GameCharacter.ChilyBanana == pimp && lvl.keys.Contains("chili"))
            {
                userAchievement.value += (i ) * (userAchievement.value / max);

            }
            else if (GameCharacter.Cockatiel == pimp && lvl.keys.Contains("cockatiel"))
            {
                userAchievement.value += (i ) * (userAchievement.value / max);

            }
        }
    }
    
    /// <summary>
    /// Fetches the player's progress, mirrors it to Steam, then reruns the unlockable checks.
    /// GetAchievementsInfo must run first; an id missing from the catalogue is left to the Steam
    /// sync's magic placeholders.
    /// </summary>
    public async Task<RequestState> GetUserUnlockables(bool endGame =false)
    {
        // Without a user id no request is sent.
        if (string.IsNullOrEmpty(UserManager.CurrentUser.Uid))
        {
            LoggingManager.Log("Can't initialize achievement manager. Something went wrong during account initialization. User ID not found", LogContext.General);
            return RequestState.ERROR;
        }


        // Authenticated POST whose body carries the uid field under the name hashedString.
        var request =  await ManagerRestAdapter.ProcessRequest<UserAchievementsResponse>(new RequestData
        {
            endpoint = EndpointsPath.USER_ACHIEVEMENTS,
            method = UnityWebRequest.kHttpVerbPOST,
            requiresAuth = true,
            body = new
            {
                hashedString = uid
            }
        });

        if (request.requestState != RequestState.SUCCESS)
        {
            LoggingManager.Log("Failed to get user unlockables", LogContext.General);
            LoggingManager.Notify( NotificationType.AchievementInitFailure);
            
            return request.requestState;
        }

        var response = request.Object;
        
        LoggingManager.Log("User Achievements "+response.backendAchievements, LogContext.General);

        if (response.isSuccess == false)
        {
            LoggingManager.Log("Achievement response failed "+request.ToString(), LogContext.General);
            LoggingManager.Notify( NotificationType.AchievementInitFailure);
            return RequestState.ERROR;
        }


        if (response.backendAchievements != null)
        {
            // store user achievements 
            response.backendAchievements.ToList().ForEach(x =>
            {
                // Progress entries are paired with the catalogue by id; unknown ids are skipped
                // here but still reach the Steam sync. A later entry with the same id overwrites
                // an earlier one.
                if (availableAchievements.TryGetValue(x.Value.id.ToString(), out var known))
                    usersAchievements[known] = x.Value;
            });
        }
        
        // send magic achievements to Steam cloud
        SyncAchievementsWithSteam(response.backendAchievements);
        
        // Achievements unlockables
        ObjectStore.Instance.CoreObjectPoolingManager.achievementUnlockables.ForEach(x=>
            x.CheckUnlockables(endGame)    
        );
        
        return RequestState.SUCCESS;
    }

    /// <summary>
    /// Pushes each progress entry to the Steam achievement API: a multilevel entry becomes a
    /// numbered series of Steam ids set or cleared per level, any other entry a single set.
    /// </summary>
    private void SyncAchievementsWithSteam(Dictionary<string, UserAchievement> userAchievements)
    {
        // Exceptions thrown outside the per-achievement catches are logged and swallowed here, so
        // GetUserUnlockables carries on to the unlockable checks.
        try
        {
             var steamManager = ObjectStore.Instance?.SteamManager;
             if (steamManager == null)
                 return;
             var steam = steamManager.steamStatsAndAchievements;
             if (steam == null)
                 return;
            
             // Captured by the local function and the retry callbacks; they only feed log
             // messages.
             var failedSyncs = 0;
             long failedSyncAchievements = 0;
             // The first pass skips ids missing from the catalogue; the pass queued through the
             // nested retry requests adds an entry for them and syncs them as well.
             normalAchievementLoop(userAchievements);
             
             // Magic achievements
             SteamRequestRetries.Store()?.Request("Magic achievements getUserUnlockables", 0, () =>
             {
                 // The pass that adds catalogue entries runs inside a second retry request; its
                 // failure callback counts both a failed load and a failed achievement.
                 SteamRequestRetries.Store()?.Request("Magic achievements getUserUnlockables 2", 0, () =>
                    {
                        normalAchievementLoop(userAchievements, true);
                    },() =>
                    {
                        failedSyncs += 1;
                        failedSyncAchievements += 1;
                        LoggingManager.Log($"Error while loading Steam unlockables for normal achievements; Failed loading {failedSyncs} loadings and {failedSyncAchievements} achievements", LogContext.Steam, LogType.Error);
                    }
                );
    
            },() =>
             {
                 // A failure of the outer request counts only a failed load.
                 failedSyncs+=1;
                 LoggingManager.Log($"Error while loading Steam unlockables for magic achievements; Failed {failedSyncs} loadings", LogContext.Steam, LogType.Error);

             });

             // Uses steam, the counters and availableAchievements from the enclosing method; its
             // parameter hides the outer one of the same name.
             void normalAchievementLoop(Dictionary<string, UserAchievement> userAchievements, bool isMagic = false)
             {
                 userAchievements.ToList().ForEach(achievement =>
                     {
                        if (availableAchievements.ContainsKey(achievement.Key) == false)
                        {
                            // With isMagic set, an id unknown to the catalogue is added as a magic
                            // multilevel entry with the fixed key and steamId shown and no config,
                            // so later lookups by that id find it.
                            if (isMagic == false) return;
                            availableAchievements.Add(achievement.Key,new Achievement()
                            {
                                id = (int)achievement.Value.id,
                                magic = true,
                                acceptsMagic = false,
                                key = "simba_minibos",
                                multilevel = true,
                                rewardId = null,
                                steamId = "LEVEL_CRAZY_SIMBA_MINIBOS",
                                subRewardId = null,
                                wrongAnswerToRewardId = null,
                            });
                        }

                        var a = availableAchievements[achievement.Key];

                         // Entries whose Steam id is null, empty or a single space are not sent.
                         if (a == null || a.steamId is " " or "" or null)
                             return;
                         
                         if ( a.multilevel )
                         {
                             // def is the number of configured levels and max the span 2 * radius
                             // + 1; left centres the levels in that span, e.g. radius 3 (max 7)
                             // with 5 levels gives left 1.
                             var def = ((MultilevelAchievementConfig) a.config).levels.Count;
                             var max = ((MultilevelAchievementConfig) a.config).radius * 2 + 1;
                             
                             var left =  Mathf.Max( (max-def)/ 2,0);

                             for (var i = 0; i < def; i++)
                             {
                                 var storeValue = i + left;
                                 // Steam ids are the base steamId followed by a 1-based level
                                 // number, e.g. steamId1 through steamId5 for five levels.
                                 var name = $"{a.steamId}{(i+1)}";
                                 try
                                 {
                                     // Levels whose storeValue is at or above the player's value
                                     // are cleared and lower ones set; e.g. value 3 with left 1
                                     // sets levels 1 and 2 and clears the rest.
                                     if (storeValue >= achievement.Value.value)
                                         steam?.ClearAchievement(name);
                                     else
                                         steam?.SetAchievement(name);
                                     
                                 }
                                 catch (Exception e)
                                 {
                                     // A failure on one level is counted and logged as a warning,
                                     // and the loop moves on to the next level.
                                     failedSyncAchievements++;
                                     failedSyncs++;
                                     LoggingManager.Log(e.ToString()+" achieve error (maybe just async unlock)", LogContext.Steam, LogType.Warning);
                                 }
                             }
                         }
                         else
                         {
                             try
                             {
                                 // Entries that are not multilevel are set whatever their value.
                                 steam?.SetAchievement(a.steamId);
                             }
                             catch (Exception e)
                             {
                                 failedSyncAchievements++;
                                 failedSyncs++;
                                 LoggingManager.Log(e.ToString()+" achieve error (maybe just async unlock)", LogContext.Steam, LogType.Warning);
                             }
                         }
                     }
                 );
             }
        }
        catch (Exception e)
        {
            LoggingManager.Log( "Crucial error while syncing with steam", LogContext.Steam, LogType.Exception);
            LoggingManager.Log(e, LogContext.Achievements);
        }

    }

    /* Our magical triggers */
    public void GameCompleted()
    {
        // 3 - Win the game
        SendAchievement(3, "");
    }

    /// <summary>
    /// These triggers pass a fixed catalogue id straight to SendAchievement with an empty task id,
    /// without the completed check that CheckAndSendTaskAchievement makes.
    /// </summary>
    public void TaskCompleted()
    {
        // 16
        SendAchievement(16, "");
    }
    public void GooseKilled()
    {
        // 17
        SendAchievement(17, "");
    }
    public void Sabotaged() {
        // 26 - Sabotage
        SendAchievement(26, "");
    }
    public void GameWon() {
        // 28 - Win 10 games
        SendAchievement(28, "");
    }

    public void IntercomUsed() {
        // 30
        SendAchievement(30, "");
    }

    /* Our achievement progress utilities */
    public bool IsAchievementCompleted(Achievement achievement)
    {
        // Completion means a positive value for single-level achievements and a positive
        // achievedTimestamp for multilevel ones; with no progress entry the result is false.
        return usersAchievements.Any(x => achievement.id == x.Key.id && ((achievement.multilevel == false && x.Value.value > 0) || (achievement.multilevel == true && x.Value.achievedTimestamp > 0) ));
    }

    public float GetCompletedAchievementProgress(Achievement achievement)
    {
        // This overload drops the current value.
        int current = 0;
        return GetCompletedAchievementProgress(achievement, out current);
    }

    
    public float GetCompletedAchievementProgress(Achievement achievement, out int currentValue)
    {
        // FirstOrDefault on a dictionary yields a default pair with a null Key when nothing
        // matches, which is how a missing entry is detected.
        var userAchievement = usersAchievements.FirstOrDefault(x => x.Key.id == achievement.id);
        if (userAchievement.Key == null)
        {
            currentValue = 0;
            return 0;
        }
        if (achievement.multilevel)
        {
            // For multilevel achievements progress is the config's level for the value over 2 *
            // radius + 1, clamped to 0..1; e.g. level 3 with radius 3 gives 3/7, about 0.43.
            var max = ((MultilevelAchievementConfig) achievement.config).radius * 2 + 1;
            var left = ((MultilevelAchievementConfig) achievement.config).getLevel(
                userAchievement.Value.value);

            currentValue = userAchievement.Value.value;

            return Mathf.Min(Mathf.Max(left, 0f) / max, 1);
        }
        
        currentValue = Mathf.Max(userAchievement.Value.value, 0);

        // Otherwise progress is value over the target config.value, clamped; e.g. 4 of 10 gives
        // 0.4, and a negative value reports 0.
        return Mathf.Min(Mathf.Max(userAchievement.Value.value, 0f) / achievement.config.value, 1);
    }

    
    
    /// <summary>
    /// Sums achieved and possible units over every progress entry, then adds a share for each magic
    /// catalogue entry whether or not it is also in the progress map, and returns "current/maximum"
    /// with current capped at the maximum.
    /// </summary>
    public string GetTotalAchievementProgressText()
    {
        // Multilevel entries add their level from getLevel, others their value capped at the
        // target, e.g. value 12 against target 10 adds 10.
        var totalUserAchievements = usersAchievements.Sum(x => x.Key.multilevel ? ((MultilevelAchievementConfig) x.Key.config).getLevel(x.Value.value)  : Math.Min(x.Key.config.value,x.Value.value));
        // The matching maximum is 2 * radius + 1 for multilevel entries and the target value
        // otherwise.
        var totalAchievements = usersAchievements.Sum(x => x.Key.multilevel ?  ((MultilevelAchievementConfig) x.Key.config).radius*2 + 1 : x.Key.config.value);

        var magicAchievements = availableAchievements.Where(x => x.Value.magic);
        var magicAchievementsCurrent = magicAchievements.Sum(x =>
        {
            // Magic entries without progress add nothing to the current sum but still count toward
            // the maximum below.
            if(usersAchievements.ContainsKey(x.Value) ==false)
                return 0;
            
            var userAchievement = usersAchievements[x.Value];
            if (x.Value.multilevel)
            {
                return Math.Min(((MultilevelAchievementConfig) x.Value.config).getLevel(
                    userAchievement.value), ((MultilevelAchievementConfig) x.Value.config).radius * 2 + 1);
                
            }
            return Math.Min(x.Value.config.value, userAchievement.value);
        });
        var magicAchievementsMax = magicAchievements.Sum(x =>
        {
            if (x.Value.multilevel)
            {
                // A magic multilevel maximum is getLevel(radius) capped at 2 * radius + 1; a
                // missing config contributes 0.
                return Math.Min(((MultilevelAchievementConfig) x.Value?.config)?.getLevel(((MultilevelAchievementConfig) x.Value?.config)?.radius ?? 0) ?? 0, ((MultilevelAchievementConfig) x.Value?.config)?.radius * 2 + 1 ?? 0);
            }
            
            return x.Value.config.value;
        });
        var magic = totalUserAchievements + magicAchievementsCurrent;
        var magicAll = totalAchievements + magicAchievementsMax;
                        
        return (Mathf.Min(magic,magicAll)+"/"+magicAll);
    }

    /// <summary>
    /// Same sums as GetTotalAchievementProgressText, returned as a fraction, e.g. 30 of 60 gives
    /// 0.5.
    /// </summary>
    public float GetTotalAchievementProgress()
    {
        var totalUserAchievements = usersAchievements.Sum(x => x.Key.multilevel ? ((MultilevelAchievementConfig) x.Key.config).getLevel(x.Value.value)  : Math.Min(x.Key.config.value,x.Value.value));
        var totalAchievements = usersAchievements.Sum(x => x.Key.multilevel ?  ((MultilevelAchievementConfig) x.Key.config).radius*2 + 1 : x.Key.config.value);

        var magicAchievements = availableAchievements.Where(x => x.Value.magic);
        var magicAchievementsCurrent = magicAchievements.Sum(x =>
        {
            if(usersAchievements.ContainsKey(x.Value) ==false)
                return 0;
            
            var userAchievement = usersAchievements[x.Value];
            if (x.Value.multilevel)
            {
                return Math.Min(((MultilevelAchievementConfig) x.Value.config).getLevel(
                    userAchievement.value), ((MultilevelAchievementConfig) x.Value.config).radius * 2 + 1);
                
            }
            return Math.Min(x.Value.config.value, userAchievement.value);
        });
        var magicAchievementsMax = magicAchievements.Sum(x =>
        {
            if (x.Value.multilevel)
            {
                return Math.Min(((MultilevelAchievementConfig) x.Value?.config)?.getLevel(((MultilevelAchievementConfig) x.Value?.config)?.radius ?? 0) ?? 0, ((MultilevelAchievementConfig) x.Value?.config)?.radius * 2 + 1 ?? 0);
            }
            
            return x.Value.config.value;
        });
        var magic = totalUserAchievements + magicAchievementsCurrent;
        var magicAll = totalAchievements + magicAchievementsMax;
                        
        // Adding 0f makes the division floating-point rather than integer.
        return Mathf.Max(Mathf.Min(magic,magicAll+0f)/(magicAll+0f),0) ;
    }
    
    /* Awarding achievements */
    private void CheckAndSendTaskAchievement(int achievementIndex, string taskId)
    {
        // achievementIndex selects among catalogue entries whose key equals taskId, ordered by id
        // string, so "10" sorts before "9"; an index past the end gives a default pair with a null
        // Key.
        var achievementId = availableAchievements.Where(y => y.Value.key == taskId).OrderBy(x=> x.Key).ElementAtOrDefault(achievementIndex).Key;
        if (achievementId == null)
        {
            LoggingManager.Log("Check and send failed, no achievement id was found", LogContext.Achievements, LogType.Warning);
            return;
        }
        
        // A uid of "-1" marks a profile that cannot store achievements.
        if (UserManager.CurrentUser.Uid == "-1")
        {
            LoggingManager.Log("Can't store achievement during invalid profile", LogContext.Achievements, LogType.Warning);
            return;
        }
        
        var currentAchievement = availableAchievements.First(x => x.Key == achievementId).Value;

        // Achievements already completed are not sent again.
        if (IsAchievementCompleted(currentAchievement))
        {
            LoggingManager.Log("User already completed the achievement "+achievementId, LogContext.Achievements);
            return;
        }
        
        SendAchievement(int.Parse(achievementId), taskId);
    }

    /// <summary>
    /// Each of these wrappers picks a fixed index among the entries for the given task id;
    /// RailAnimator instead takes the index from its caller and uses a fixed task key.
    /// </summary>
    public void CleanupCrew(string taskId)
        => CheckAndSendTaskAchievement(0, taskId);

    public void Warp9(string taskId)
        => CheckAndSendTaskAchievement(1, taskId);
    
    public void HotWater(string taskId)
        => CheckAndSendTaskAchievement(4, taskId);

    public void DiamondRing(string taskId)
        => CheckAndSendTaskAchievement(5, taskId);

    public void FailScan(string taskId)
        => CheckAndSendTaskAchievement(8, taskId);
    public void LemonPledge(string taskId)
        => CheckAndSendTaskAchievement(12, taskId);
    public void TalkToCourtesan(string taskId)
        => CheckAndSendTaskAchievement(18, taskId);
    public void StampMoney(string taskId)
        => CheckAndSendTaskAchievement(19, taskId);
    public void DiedWhileWaitingVent(string taskId)
        => CheckAndSendTaskAchievement(21, taskId);
    public void MouseTaskComplete(string taskId)
        => CheckAndSendTaskAchievement(22, taskId);

    public void NoMissedAnts(string taskId)
        => CheckAndSendTaskAchievement(23, taskId);
    
    public void RacistColor(string taskId)
        => CheckAndSendTaskAchievement(29, taskId);
    
    public void BodyCheck(string taskId)
        => CheckAndSendTaskAchievement(32, taskId);
    
    public void ChandelierClose(string taskId)
        => CheckAndSendTaskAchievement(34,taskId);
    
    public void BeamMeUp(string taskId)
        => CheckAndSendTaskAchievement(35,taskId);
    
    public void RailAnimator(int id)
        => CheckAndSendTaskAchievement(id,"RAIL-ANIMATOR");
    
    /// <summary>
    /// Raises the local progress value for a catalogue id and refreshes the achievements page;
    /// nothing is sent from here. Both lookups use First, so an id without a catalogue or progress
    /// entry throws.
    /// </summary>
    public void SendAchievement(int achievementId, string taskId)
    {
        
        Debug.Log("Achievement id is "+achievementId);
        
        if (UserManager.CurrentUser.Uid == "-1") return;

        var currentAchievement = availableAchievements.First(x => x.Value.id == achievementId).Value;
        
        var userAchievement = usersAchievements.First(x => x.Key.id == achievementId).Value;

        if (currentAchievement.magic == false) {

            // A non-magic single-level achievement goes from below 1 up by one and then ignores
            // further calls.
            if (currentAchievement.multilevel ==false)
            {
                if( userAchievement.value <1)
                    userAchievement.value += 1;
                else
                    return;
            } else if (userAchievement.achievedTimestamp < 0)
            {
                if (userAchievement.achievedTimestamp == -2)
                    userAchievement.achievedTimestamp = -1;
                ++userAchievement.value;
            }
            else
                return;
        }
        else
        {
            // Magic achievements are raised on every call, with no upper limit here.
            ++userAchievement.value;
        }

        AchievementsPage.Instance.UpdateAchievementView();
    }
    
    /// <summary>
    /// Looks up the achievement by its id string, asks Steam to unlock it through the retry helper,
    /// computes rewards from the current progress value and queues a popup. long.Parse throws on a
    /// non-numeric id.
    /// </summary>
    public void ShowAchievementGained(string achievementId, bool remote = true)
    {

        if (UserManager.CurrentUser.Uid == "-1") return;

        var currentAchievement = availableAchievements.First(x => x.Value.id == long.Parse(achievementId)).Value;

        // Update Coin ui
        var currentRewards = usersAchievements.FirstOrDefault(f =>
            f.Key == currentAchievement);
        
        // steam edits
        var steamManager = ObjectStore.Instance?.SteamManager;
        // Handed to the retry helper with no failure callback; any exception inside is only
        // logged.
        SteamRequestRetries.Store()?.Request("Unlocking steam achievements", 0, () =>
        {
            try
            {
                if (currentRewards.Key.multilevel)
                {
                    var userAchievement = usersAchievements.First(x => x.Key.id == currentAchievement.id);
                    // Sets numbered ids from config.value - value + 1 down to 1; e.g. config.value
                    // 5 and value 2 sets suffixes 4, 3, 2 and 1.
                    for (var i = userAchievement.Key.config.value - userAchievement.Value.value ; i >=0 ; i--)
                        steamManager.steamStatsAndAchievements.SetAchievement(currentAchievement.steamId+(i+1));
                }
                else
                    steamManager.steamStatsAndAchievements.SetAchievement(currentAchievement.steamId);


                steamManager.steamStatsAndAchievements.StoreStats();

            }
            catch (Exception e)
            {
                LoggingManager.Log("Failed to update steam ");
                LoggingManager.Log(e, LogContext.Achievements);
            }},
            null);
        
        // Generate Reward

        var rewards = currentRewards.Key.GetAchievementRewards(currentRewards.Value.value);
        
        // Add notifyTray
        AddToAchievementQueue(currentAchievement.name, currentAchievement.description, (int) currentAchievement.id,
            Resources.Load<Sprite>("SeenOnTV/" + currentAchievement.seenOnTv), rewards);

    }

    /// <summary>
    /// The queue is created lazily. Entries are appended here and taken off by Update as each is shown.
    /// </summary>
    public void AddToAchievementQueue(string achievementName, string achievementDescription, int achievementId, Sprite achievementSprite, AchievementRewards achievementRewards) {
        // Any number of entries may be queued, and duplicates are not filtered.
        if (this.achievementQueue == null)
        {
            this.achievementQueue = new List<AchievementMessage>();
        }
        this.achievementQueue.Add(new AchievementMessage(achievementName, achievementDescription, achievementId, achievementSprite, achievementRewards));
    }

    private void TriggerAchievement(AchievementMessage achievementMessage) {

        // In the Tree or Main Menu zone the message is dropped without being shown, and the queue
        // flag stays clear.
        if (LOCATION.IsActiveLocation("Tree", StorageManager.Store(StorageKeys.ZoneLocation), out var _) ||
            LOCATION.IsActiveLocation("Main Menu", StorageManager.Store(StorageKeys.ZoneLocation), out var _))
        {
            LoggingManager.Log("No Achievement should be shown on first log in or in the main menu");
            return;
        }
            

        // Ensure that multiple achievements can't be triggered while one is already occurring.
        if (processingAchievementQueue) {
            return;
        }
        else {
            // Setting the clock and flags here hands the fade over to Update.
            startTime = Time.time;
            processingAchievementQueue = true;
            fadingIn = true;
        }

   
        // The achievement name goes into rewardText and the description into achievementText.
        rewardText.text = achievementMessage.achievementName;
        achievementText.text = achievementMessage.descriptionText;
        if (achievementMessage.achievementSprite != null) {
            Icon.sprite = achievementMessage.achievementSprite;
        }
        else {
            // Without a sprite in the message, a fallback icon is loaded from Resources.
            Icon.sprite = Resources.Load<Sprite>("icon_achieved");
        }


        audioSource.Play();
    }

    
    /* Utilities */
    public static string SHA512(string input)
    {
        // Hashes the UTF-8 bytes of input and returns the 64-byte digest as 128 hex characters.
        var bytes = System.Text.Encoding.UTF8.GetBytes(input);
        using var hash = System.Security.Cryptography.SHA512.Create();
        var hashedInputBytes = hash.ComputeHash(bytes);

        // Convert to text
        // StringBuilder Capacity is 128, because 512 bits / 8 bits in byte * 2 symbols for byte 
        var hashedInputStringBuilder = new System.Text.StringBuilder(128);
        foreach (var b in hashedInputBytes)
            hashedInputStringBuilder.Append(b.ToString("X2"));
        // X2 writes uppercase pairs, so ToLower gives lowercase hex.
        return hashedInputStringBuilder.ToString().ToLower();
    }

}
