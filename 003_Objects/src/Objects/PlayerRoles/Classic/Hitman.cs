/*
 * Runs the hitman, a Duck role given one VIP target, chosen as the first living entry in
 * ActiveRoles other than its owner. The VIP is marked with a fading skull text above its animation
 * entity. OnPlayerDeath watches every death. When the VIP dies while the hitman is alive, it
 * announces the killer (or a generic line when the killer is unknown), sets killCount to 1, and
 * clears the VIP. A dead hitman gets the same announcement when the player who killed it turns out
 * to be the VIP and dies.
 */
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Hitman)]
    public partial class Hitman : Duck
    {
        #region Fields

        /// <summary>
        /// Null when no target is set or after the VIP has died.
        /// </summary>
        private EntityReference VIP;

        #endregion

        #region Properties

        public override string Name => Language.Instance.GetString(LocalizationKeys.HITMAN_TITLE);
        public override string SpotlightText => OverrideSpotlightText ?? Language.Instance.GetString(LocalizationKeys.HITMAN_DESCRIPTION, GetVIPNickname());

        /// <summary>
        /// Only used when the option to share only relevant information is on. It then yields no
        /// override when the hitman is winning and a fixed text otherwise; a null result lets
        /// SpotlightText show the normal description with the VIP's name.
        /// </summary>
        public override string OverrideSpotlightText
        {
            get
            {
                if (ServiceLocator.Resolve<ServicesOptions>().ShareOnlyRelevantInfo)
                {
                    return DidWin(winningRole)
                        ? null
                        : Language.Instance.GetString(LocalizationKeys.HITMAN_NO_OVERRIDE_SPOTLIGHTTEXT);
                }

                return null;
            }
        }

        public override int Difficulty => DifficultyByRole.Hitman;

        #endregion

        #region Callbacks

        /// <inheritdoc cref="Role.Start" />
        public override void Start()
        {
            base.Start();

            // The VIP is only picked when this role is the owner's current role and is spawned; in
            // the other cases VIP stays null.
            if (IsSpawned && Owner.Role == this)
            {
                EntityReference playerReference = ActiveRoles
                    .Where(p => !p.Value.IsDead)
                    .Select(p => p.Key)
                    .FirstOrDefault(p => p.Get() != Owner);
                SetVIP(playerReference);
            }
            
            InGamePanel.Instance.EnableCounterButton();
            OnPlayerDeathEvent.AddListener(OnPlayerDeath);
            
            // Sends two combined role messages: one shows the first intro unless the role is
            // unspawned or already winning, and the other shows the second intro to the local
            // player.
            Owner.SceneryEntity.BroadcastRoleMessage(SceneryUtils.RoleMessages.CombineMessage(
                                                        SceneryUtils.RoleMessages.Function(0, 1, (_) => {
                                                                if (!IsSpawned || DidWin(winningRole)) return;
                                                                InGamePanel.Instance.DisplayAnnouncement(Language.Instance.GetString(LocalizationKeys.HITMAN_INTRO)); }),
                                                        SceneryUtils.RoleMessages.OneWayExecution(5, 0,
                                                        PlayerManager.Instance.LocalPlayer, _ => InGamePanel.Instance.DisplayAnnouncement(Language.Instance.GetString(LocalizationKeys.HITMAN_INTRO_2)))));

            // When the owner is already dead at Start, the counter is hidden. If the recorded
            // killer is the VIP, the hitman is told it became weaker.
            if (Owner.Data.IsDead)
            {
                InGamePanel.Instance.EnableCounterButton().Hide();
                
                PlayableEntity killer = EntityHandler.GetEntityById(Owner.Data.KillerId);
                if (killer is not null)
                {
                    if (VIP is not null && killer == VIP.Entity)
                    {
                        Overlays.Instance.Display(Language
                           .Instance.GetString(LocalizationKeys.HITMAN_BECAME_WEAKER, killer.Data.Nickname), false);
                    }
                }
            }
        }
        
        /// <inheritdoc cref="Role.OnStartRound" />
        public override void OnStartRound()
        {
            base.OnStartRound();
            
            if (Owner.Data.IsDead) return;
            // The counter shows killCount, which OnPlayerDeath sets to 1 once the VIP is dead.
            InGamePanel.Instance.EnableCounterButton().SetCounter(killCount);
            InGamePanel.Instance.EnableCounterButton()
                                .SetText(Language.Instance.GetString(LocalizationKeys.KNOWN_PEOPLE_TEXT));
        }

        /// <inheritdoc cref="Role.OnDestroy" />
        public override void OnDestroy()
        {
            base.OnDestroy();
            OnPlayerDeathEvent.RemoveListener(OnPlayerDeath);
        }
        
        private void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
            if (IsSpawned)
            {
                if (Owner.Role == this)
                {
                    // Deaths only count for a living hitman, and only when the victim has the same
                    // player id as the VIP.
                    if (Owner.Data.IsDead) return;
                    
                    if (VIP is null || _killed.Data.PlayerId != VIP.Get().Data.PlayerId) return;
                    
                    if (_isKillerKnown)
                    {
                        InGamePanel.Instance.DisplayAnnouncement(Language
                               .Instance.GetString(LocalizationKeys.ANNOUNCE_KILLER_AND_VICTIM_INTRO__PART1_DEFAULT,
                                                   _killer.Data.Nickname));
                    }
                    else
                    {
                        InGamePanel.Instance.DisplayAnnouncement(Language
                               .Instance.GetString(LocalizationKeys.JESTER_MOJO_YOUARE_PART1___PART2_BECOMING_DEFAULT));
                    }
                    
                    killCount = 1;
                    InGamePanel.Instance.EnableCounterButton().SetCounter(killCount);
                    // The VIP is cleared after its death, so a later death cannot match it again.
                    SetVIP(null);

                    return;
                }

                // For a hitman that is not the owner's current role, the announcement needs three
                // things: the hitman is dead, the victim killed the hitman, and the victim is the
                // VIP.
                if (!Owner.Data.IsDead) return;
                if (Owner.Data.KillerId != _killed.Data.PlayerId) return;
                
                if (VIP is null || _killed.Data.PlayerId != VIP.Get().Data.PlayerId) return;
                
                if (_isKillerKnown)
                {
                    InGamePanel.Instance.DisplayAnnouncement(Language.Instance.GetString(
                                                                 LocalizationKeys
                                                                    .ANNOUNCE_KILLER_AND_VICTIM_INTRO__PART1_DEFAULT,
                                                                 _killer.Data.Nickname));
                }
                else
                {
                    InGamePanel.Instance.DisplayAnnouncement(Language
                           .Instance.GetString(LocalizationKeys.JESTER_MOJO_YOUARE_PART1___PART2_BECOMING_DEFAULT));
                }
            }
        }

        #endregion

        #region Methods

        public string GetVIPNickname()
        {
            EntityReference _VIP = VIP;
            // Without a stored VIP, this repeats Start's choice to get a name but does not store
            // the result. If no one qualifies, a random-kill text is returned.
            if (_VIP is null) _VIP = ActiveRoles.Where(p => !p.Value.IsDead).Select(p => p.Key)
                                                .FirstOrDefault(p => p.Get() != Owner);
            if (_VIP is null) return Language.Instance.GetString(LocalizationKeys.HITMAN_RANDOM_KILL);

            return _VIP.Get().Data.Nickname;
        }

        public void SetVIP(EntityReference player)
        {
            // The old marker is removed first, so changing the VIP moves the marker. Passing null
            // only removes it.
            UnSetVIP();
            VIP = player;
            
            if (VIP is null || VIP.Get() == null) return;

            TextMeshPro text = Instantiate(ObjectsManager.Instance.Hitman_CrossHair, VIP.Get().Data.AnimationEntity.transform);
            text.text = "☠";
            // The skull fades from the role colour to fully transparent over 3 s.
            StartCoroutine(AnimationsPresetsHandler.TXT.TextColorTransition(text, Color, new Color(Color.r, Color.g, Color.b, 0f), 3f));
        }

        private void UnSetVIP()
        {
            if (VIP is null) return;
            // Destroys the first TextMeshPro found under the VIP's animation entity, and does
            // nothing if there is none.
            TextMeshPro text = VIP.Get().Data.AnimationEntity.GetComponentInChildren<TextMeshPro>();
            if (text == null) return;
            
            Destroy(text.gameObject);
        }

        #endregion
    }
}
