using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    /// <summary>
    /// The collectables as the level drives them: tied to the level, laid out for a round, counted,
    /// shown debuffed during frenzy, made collectable or not, cleared.
    /// </summary>
    public partial class SolnoNia_Collectables
    {
        private static readonly Color DebuffedColor = new Color(1f, 1f, 1f, 0.5f);

        public void Init(SolnoNia_Level _master, SolnoNia_Navmesh _navmesh)
        {
            master = _master;
            navmesh = _navmesh;
        }

        /// <summary>Lays out the round's collectables for the level's current spawn.</summary>
        public void Setup(SolnoNia_LevelBalancing _balancing) => Load(master, navmesh, master.CurrentSpawn, _balancing);

        public void ClearAllCollectables() => Unload();

        /// <summary>The cells still holding a collectable.</summary>
        public List<Vector2Int> GetCollectableRefs() => collectablesPerGridPos.Keys.Concat(standaloneCollectablesPerGridPos.Keys).ToList();

        /// <summary>Puts the remaining collectables back as they were laid out.</summary>
        public void ResetAllCollectables()
        {
            if (isLoaded) ReloadStuff_Partial();
        }

        /// <summary>Shows every collectable faded while debuffed, in full otherwise.</summary>
        public void ChangeAllCollectablesAppearance(bool _isDebuffed)
        {
            foreach (CollectablePoint _point in collectablesPerGridPos.Values)
                if (_point.visual != null) _point.visual.color = _isDebuffed ? DebuffedColor : Color.white;
            foreach (SolnoNia_StandaloneCollectable _standalone in standaloneCollectablesPerGridPos.Values)
                foreach (Image _image in _standalone.GetComponentsInChildren<Image>(true))
                    _image.color = _isDebuffed ? DebuffedColor : Color.white;
        }

        /// <summary>Pellets can be eaten or not: their particles collide or not.</summary>
        public void ToggleNormalCollectablesAvailability(bool _isAvailable)
        {
            ParticleSystem.CollisionModule _collision = collectablesParticleSystem.collision;
            _collision.enabled = _isAvailable;
        }

        /// <summary>The big pellets are shown (and can be eaten) or not.</summary>
        public void ToggleSpecialCollectablesAvailability(bool _isAvailable)
        {
            foreach (CollectablePoint _point in collectablesPerGridPos.Values.Where(_p => _p.type == ECollectableType.BigPellet))
                if (_point.visual != null) _point.visual.enabled = _isAvailable;
        }

        /// <summary>The standalone items can be picked up or not: their colliders are on or off.</summary>
        public void ToggleStandaloneCollectablesAvailability(bool _isAvailable)
        {
            foreach (SolnoNia_StandaloneCollectable _standalone in standaloneCollectablesPerGridPos.Values)
                foreach (Collider2D _collider in _standalone.GetComponentsInChildren<Collider2D>(true))
                    _collider.enabled = _isAvailable;
        }
    }
}
