/*
 * Places a level's collectables on its grid in two forms: standalone collectable GameObjects drawn
 * from per-type pools, and pellets drawn as particles of one particle system, with each pellet
 * also tracked by a CollectablePoint holding a UI Image. Load stores the level references and then
 * copies the navmesh's node dictionary; standalone placement removes cells from that copy before
 * pellet placement reads it, so those cells get no pellet. Pellet collisions are matched against
 * the tracked points, reported to the level, removed, and the particles are rebuilt from what
 * remains. A coroutine resets particle lifetimes every frame so pellets never expire, and Unload
 * deactivates pooled objects and clears both cell maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Coffee.UIExtensions;
using UnityEngine.UI;
using UnityEngine;
using Utilities;
using Random = UnityEngine.Random;

namespace SolnoNia
{
    public partial class SolnoNia_Collectables : MonoBehaviour
    {
        /// <summary>
        /// One pool per standalone type. GetStandaloneCollectableInPool reuses the first inactive
        /// item and grows the array by one instantiated item when every item is active.
        /// </summary>
        [SerializeField, Separator("Refs", true)] private SerializableDictionary<ECollectableType, CollectablePool> standaloneCollectablesPool;
        /// <summary>
        /// Holds every pellet as a live particle. Its shape module is switched off on unload and
        /// reload and switched back on when pellets are rebuilt.
        /// </summary>
        [SerializeField] private ParticleSystem collectablesParticleSystem;
        /// <summary>
        /// Its transform's first child becomes the parent of every pellet container created in
        /// LoadPellets.
        /// </summary>
        [SerializeField] private UIParticle collectablesParticleSystemUI;
        /// <summary>
        /// Applied as startSize to each pellet particle when particles are built or rebuilt.
        /// </summary>
        [SerializeField, Separator("Tweaks", true), Range(0.1f, 200f)] private float particleSize;
        /// <summary>
        /// The pickup radius is this value times 0.51; for example, 0.5 gives a radius of 0.255
        /// world units around the colliding object.
        /// </summary>
        [SerializeField, Range(0.01f, 1f)] private float particleSizeColliders;
        /// <summary>
        /// A struct, so reading it from the dictionary gives a copy, and growing a pool means
        /// writing a new value back under its key.
        /// </summary>
        [Serializable] private struct CollectablePool { public GameObject[] items; }
        
        private SolnoNia_Level master;
        private SolnoNia_Navmesh navmesh;
        private SpawnConfiguration spawn;
        private SolnoNia_LevelBalancing balancing;
        /// <summary>
        /// Cells that never receive a pellet. It is replaced only when Load gets a non-null list,
        /// so a previous list carries over to later loads.
        /// </summary>
        private List<Vector2Int> occupiedKeys;
        /// <summary>
        /// Pellet points keyed by cell. It is rebuilt in LoadPellets, shrinks on each pickup, and
        /// is the only source ReloadPellets_Partial uses to rebuild particles.
        /// </summary>
        private Dictionary<Vector2Int, CollectablePoint> collectablesPerGridPos = new Dictionary<Vector2Int, CollectablePoint>();
        /// <summary>
        /// Active standalones keyed by cell. Dictionary.Add throws on a duplicate key, so a cell
        /// can hold one standalone until this map is cleared.
        /// </summary>
        private Dictionary<Vector2Int, SolnoNia_StandaloneCollectable> standaloneCollectablesPerGridPos = new Dictionary<Vector2Int, SolnoNia_StandaloneCollectable>();
        /// <summary>
        /// Reused buffer that GetCollisionEvents fills on every particle collision.
        /// </summary>
        private List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>(); 
        /// <summary>
        /// Containers created for pellet Images. All of them are destroyed at the start of each
        /// LoadPellets.
        /// </summary>
        private List<GameObject> collectableContainers = new List<GameObject>();
        
        /// <summary>
        /// Makes Load unload first when called twice, and makes Unload and
        /// LoadStandaloneCollectable do nothing when nothing is loaded.
        /// </summary>
        private bool isLoaded;
        //-----------------------------------------------------------------------
        private class CollectablePoint
        {
            public Vector2Int gridPosition;
            public ECollectableType type;
            public ParticleSystem master;
            public Image visual;
            public CollectablePoint(Vector2Int _gridPosition, ParticleSystem _master, ECollectableType _type, Image _visual)
            {
                gridPosition = _gridPosition;
                type = _type;
                master = _master;
                visual = _visual;
            }
        }
        //-----------------------------------------------------------------------
        private void Awake()
        {
            // Sets the texture sheet tile grid to the level's collectable atlas size before any
            // Load. Module structs write straight through to the particle system.
            ParticleSystem.TextureSheetAnimationModule _TSAM;
            _TSAM = collectablesParticleSystem.textureSheetAnimation;
            _TSAM.numTilesX = SolnoNia_Level.ATLAS_COLLECTABLE_COLU;
            _TSAM.numTilesY = SolnoNia_Level.ATLAS_COLLECTABLE_ROW;
        }
        /// <summary>
        /// Calling Load again first unloads the previous state. _occupiedKeys is optional and lists
        /// cells excluded from pellets.
        /// </summary>
        public void Load(SolnoNia_Level _master, SolnoNia_Navmesh _navmesh, SpawnConfiguration _spawn, SolnoNia_LevelBalancing _balancing, List<Vector2Int> _occupiedKeys = null)
        {
            if(isLoaded) Unload();
            
            master = _master;
            navmesh = _navmesh; 
            spawn = _spawn;
            balancing = _balancing;
            isLoaded = true;
            
            // A null argument keeps the previous occupiedKeys instead of clearing it.
            if(_occupiedKeys != null) occupiedKeys = _occupiedKeys;
            
            // LoadStuff reads navmesh, spawn and balancing, so these must be assigned first.
            LoadStuff();
        }
        public void Unload()
        {
            if(!isLoaded) return;
            
            UnloadStuff();
            
            master = null;
            navmesh = null;
            // After this, spawn.collectablesSpawns is null, so nothing may place collectables
            // until Load assigns a real configuration.
            spawn = SpawnConfiguration.None();
            balancing = null;
            isLoaded = false;
        }
        //-----------------------------------------------------------------------
        private void LoadStuff()
        {
            // NAVMESH
            Dictionary<Vector2Int, Node> _navmeshGridQueue;
            // The copy constructor lets placement remove cells without altering the navmesh's own
            // dictionary. Standalones are placed first so that the cells they remove are already
            // gone when pellets read the queue.
            _navmeshGridQueue = new Dictionary<Vector2Int, Node>(navmesh.GetNavmeshQueuePerGridPosition());
            
            // STANDALONE COLLECTABLES
            LoadStandaloneCollectables(ref _navmeshGridQueue);
            
            // PELLETS
            LoadPellets(ref _navmeshGridQueue);
        }
        private void UnloadStuff()
        {
            // PARTICLES
            ParticleSystem.ShapeModule _SM;
            _SM = collectablesParticleSystem.shape;
            _SM.enabled = false;
            
            // STANDALONE COLLECTABLES
            Transform _collectableParent;
            // Every pooled object, including any added by pool growth, is detached from its
            // parent, deactivated and reattached to the same parent.
            foreach(KeyValuePair<ECollectableType, CollectablePool> _pool in standaloneCollectablesPool)
            {
                for(int i = 0; i < _pool.Value.items.Length; i++)
                {
                    GameObject _collectableObj = _pool.Value.items[i];
                    _collectableParent = _collectableObj.transform.parent;
                    _collectableObj.transform.parent = null;
                    _collectableObj.SetActive(false);
                    _collectableObj.transform.parent = _collectableParent;
                }
            }
            
            collectablesParticleSystemUI.enabled = false;
            // The coroutine is started by its string name, so it can also be stopped by that name.
            StopCoroutine("C_InfiniteLifeTimeParticles");
            
            if(standaloneCollectablesPerGridPos != null) standaloneCollectablesPerGridPos.Clear();
            if(collectablesPerGridPos != null) collectablesPerGridPos.Clear();
        }
        /// <summary>
        /// Keeps the standalones and the pellet map. It disables the shape module, and
        /// ReloadPellets_Partial then rebuilds the particles from collectablesPerGridPos and
        /// enables the module again.
        /// </summary>
        private void ReloadStuff_Partial()
        {
            // PARTICLES
            ParticleSystem.ShapeModule _SM;
            _SM = collectablesParticleSystem.shape;
            _SM.enabled = false;
            
            // PELLETS
            ReloadPellets_Partial();
        }
        /// <summary>
        /// Repeats LoadStuff with the shape module disabled first, starting again from a fresh copy
        /// of the navmesh queue.
        /// </summary>
        private void ReloadStuff_Hard()
        {
            // PARTICLES
            ParticleSystem.ShapeModule _SM;
            _SM = collectablesParticleSystem.shape;
            _SM.enabled = false;
            
            //NAVMESH
            Dictionary<Vector2Int, Node> _navmeshGridQueue;
            _navmeshGridQueue = new Dictionary<Vector2Int, Node>(navmesh.GetNavmeshQueuePerGridPosition());
            
            // STANDALONE COLLECTABLES
            LoadStandaloneCollectables(ref _navmeshGridQueue);
            
            // PELLETS
            LoadPellets(ref _navmeshGridQueue);
        }
        //-----------------------------------------------------------------------
        private void LoadStandaloneCollectables(ref Dictionary<Vector2Int, Node> _navmeshGridQueue)
        {
            // Places one standalone per configured type at a random candidate cell. It then runs
            // extra rounds, each of which may place one more random non-pellet standalone away
            // from every configured spawn cell.
            int i;
            int _randomIndex;
            List<Vector2Int> _availableKeys;
            SolnoNia_Ghosthouse _ghostHouse;
            Dictionary<ECollectableType, Vector2Int[]> _collectablesSpawns;
            
            // With no pools, nothing is placed and the navmesh queue stays whole, so every navmesh
            // cell stays open to pellets.
            if(standaloneCollectablesPool == null || standaloneCollectablesPool.Count <= 0) return;
            
            // Candidate cells for the extra rounds. Cells used by base spawns and extra placements
            // are removed from this list as they are taken.
            _availableKeys = spawn.collectablesSpawns.GetPositions();
            // The ghost house is chosen by balancing.isPowerPlant and is used to keep base spawn
            // cells inside it in the queue.
            _ghostHouse = SolnoNia_Level.GetGhosthouse(balancing.isPowerPlant);
            
            // SPAWNS DE BASE --------------------
            _collectablesSpawns = new Dictionary<ECollectableType, Vector2Int[]>();
            _collectablesSpawns = spawn.collectablesSpawns.GetValues();
            i = 0;
            foreach(KeyValuePair<ECollectableType, Vector2Int[]> _pair in _collectablesSpawns)
            {
                // A standalone is placed at the chosen candidate whatever the checks below decide.
                _randomIndex = Random.Range(0, _pair.Value.Length);
                LoadStandaloneCollectable(_pair.Key, _pair.Value[_randomIndex], ref _navmeshGridQueue);
                // The cell is taken out of the queue only if it is in the queue, is not an exit
                // and is not inside the ghost house. Otherwise it stays in the queue and pellet
                // loading can still consider it.
                if(!_navmeshGridQueue.ContainsKey(_pair.Value[_randomIndex])
                   || _navmeshGridQueue[_pair.Value[_randomIndex]].IsExit
                   || _ghostHouse.IsInside(_pair.Value[_randomIndex])) 
                    continue;
                _navmeshGridQueue.Remove(_pair.Value[_randomIndex]);
                if(_availableKeys.Contains((_pair.Value[_randomIndex]))) _availableKeys.Remove(_pair.Value[_randomIndex]);
            }
            
            // SPAWNS SUPPLÉMENAIRES -------------
            for(i = 0; i < balancing.supplementStandalonesPerType; i++)
            {
                int _count;
                _count = 0;
                float _minDistanceFromSpawn;
                _minDistanceFromSpawn = 5;
                List<Vector2Int> _consumableKeys;
                // A snapshot of the candidates at the start of the round. Draws are random with
                // replacement, so the same cell can come up again, and a round can end with
                // nothing placed once it has used as many attempts as there are candidates.
                _consumableKeys = new List<Vector2Int>(_availableKeys);
                while(_count < _consumableKeys.Count)
                {
                    _count++;
                    ECollectableType _collectableType;
                    do
                    {
                        int[] _availableCollectables;
                        // The cast to int[] relies on ECollectableType having int as its
                        // underlying type. A Pellet draw is rolled again.
                        _availableCollectables = (int[])Enum.GetValues(typeof (ECollectableType));
                        _randomIndex = Random.Range(0, _availableCollectables.Length);
                        _collectableType = (ECollectableType) _availableCollectables[_randomIndex];
                    } while (_collectableType == ECollectableType.Pellet);
                    
                    _randomIndex = Random.Range(0, _consumableKeys.Count);
                    Vector2Int _key;
                    _key = _consumableKeys[_randomIndex];
                    bool _hasSpawnedAnotherCollectableTooClose;
                    _hasSpawnedAnotherCollectableTooClose = false;
                    // The key is compared against every configured candidate of every type, not
                    // just the chosen ones. For example, a key at (3,3) is 4.24 from a spawn at
                    // (0,0) and is rejected, while (3,4) is exactly 5 away and passes.
                    foreach(KeyValuePair<ECollectableType, Vector2Int[]> _collectableSpawn in _collectablesSpawns)
                    {
                        for(int j = 0; j < _collectableSpawn.Value.Length; j++)
                        {
                            if(Vector2Int.Distance(_collectableSpawn.Value[j], _key) >= _minDistanceFromSpawn) continue;

                            _hasSpawnedAnotherCollectableTooClose = true;
                        }
                    }
                    
                    if(_hasSpawnedAnotherCollectableTooClose) continue;
                    
                    // A cell missing from the queue leads to another try before anything is
                    // placed on it.
                    if(!_navmeshGridQueue.ContainsKey(_key)) continue;
                    LoadStandaloneCollectable(_collectableType, _key, ref _navmeshGridQueue);
                    _navmeshGridQueue.Remove(_key);
                    _availableKeys.Remove(_key);
                    
                    // Ends the round after one successful placement.
                    break;
                }
            }
        }
        /// <summary>
        /// Takes an inactive object from the pool, which may instantiate a new one, and places it
        /// with one world unit per cell: cell (4,7) goes to position (4,7,0).
        /// </summary>
        private void LoadStandaloneCollectable(ECollectableType _collectableType, Vector2Int _gridPos, ref Dictionary<Vector2Int, Node> _navmeshGridQueue)
        {
            GameObject _collectableObj;
            _collectableObj = GetStandaloneCollectableInPool(_collectableType);
            
            if(isLoaded == false) return;
            
            Vector3 _gridPos3;
            _gridPos3 = new Vector3(_gridPos.x, _gridPos.y, 0);

            _collectableObj.transform.position = _gridPos3;
            _collectableObj.SetActive(true);
            // The cell is also registered, which lets GetClosestStandaloneCollectableFrom find it
            // and OnStandaloneCollectableCollision remove it.
            standaloneCollectablesPerGridPos.Add(_gridPos, _collectableObj.GetComponent<SolnoNia_StandaloneCollectable>());
            _collectableObj.GetComponent<SolnoNia_StandaloneCollectable>().OnCollision += OnStandaloneCollectableCollision;
        }
        private void LoadPellets(ref Dictionary<Vector2Int, Node> navmeshGridQueue)
        {
            // Rebuilds pellets from scratch. It destroys the old containers, works out which ghost
            // house surface cells to exclude, and then writes one particle plus one
            // CollectablePoint and Image for each remaining queue cell, up to the particle cap.
            Vector2Int _centerGhosthouse;
            SolnoNia_Ghosthouse _ghosthouse;
            _ghosthouse = SolnoNia_Level.GetGhosthouse(balancing.isPowerPlant);
            
            _centerGhosthouse = _ghosthouse.GetCenterGridPosition();
            // Subtracting one here cancels the plus one added per tile below, so tile (j,k) maps
            // to center+(j,k). For example, with center (13,14), tile (0,0) becomes (12,13)+(1,1)
            // = (13,14).
            _centerGhosthouse -= Vector2Int.one;

            ParticleSystem.EmissionModule _emitter;
            _emitter = collectablesParticleSystem.emission;
            _emitter.enabled = true;
            
            ParticleSystem.ShapeModule _shapeModule;
            _shapeModule = collectablesParticleSystem.shape;
            _shapeModule.enabled = true;
            
            ParticleSystem.MainModule _main;
            _main = collectablesParticleSystem.main;
            // Caps pellets at 2048; queue cells beyond that get no particle because of the break
            // below.
            _main.maxParticles = 2048;
            
            ParticleSystem.Particle[] _particles;
            // The buffer is sized to the cap, and only its first j entries are handed back to the
            // system.
            _particles = new ParticleSystem.Particle[collectablesParticleSystem.main.maxParticles];
            collectablesParticleSystem.GetParticles(_particles);
            
            int i;
            Dictionary<ECollectableType, Vector2Int[]> _collectablesSpawns;
            _collectablesSpawns = new Dictionary<ECollectableType, Vector2Int[]>();
            _collectablesSpawns = spawn.collectablesSpawns.GetValues();
            
            int j;
            int k;
            List<Vector2Int> _collectablesPositionQueue;
            _collectablesPositionQueue = new List<Vector2Int>();
            
            Vector2Int _gridPos;
            
            collectablesParticleSystemUI.enabled = false;
            collectablesParticleSystemUI.enabled = true;
            StopCoroutine("C_InfiniteLifeTimeParticles");
            
            // Clears the previous pellet visuals and the pellet map so that a reload does not
            // stack new points on old ones.
            foreach(GameObject _container in collectableContainers) if(_container != null) Destroy(_container);
            collectableContainers.Clear();
            collectablesPerGridPos.Clear();
            
            // POSITION QUEUE EMPLACEMENTS SPAWNS DE BASE
            _collectablesPositionQueue.Clear();
            // At this point the list holds every ghost house surface cell, and all of them are
            // excluded from pellets until removed below.
            for(j = 0; j < _ghosthouse.SurfaceTiles.GetLength(0); j++)
            {
                for(k = 0; k < _ghosthouse.SurfaceTiles.GetLength(1); k++)
                {
                    if(!_ghosthouse.SurfaceTiles[j, k]) continue;
                    Vector2Int _cur;
                    _cur = new Vector2Int(j, k);
                    _cur += Vector2Int.one;
                    _cur += _centerGhosthouse;
                    _collectablesPositionQueue.Add(_cur);
                }
            }
            // Configured spawn candidate cells are taken off the exclusion list, so those surface
            // cells can still get pellets.
            foreach(KeyValuePair<ECollectableType, Vector2Int[]> _pair in _collectablesSpawns)
            {
                for(i = 0; i < _pair.Value.Length; i++)
                {
                    _gridPos = _pair.Value[i];
                    if(_collectablesPositionQueue.Contains(_gridPos)) _collectablesPositionQueue.Remove(_gridPos);
                }
            }
            
            // POSITION QUEUE EMPLACEMENTS SPAWNS SUPPLÉMENTAIRES
            foreach(KeyValuePair<Vector2Int, SolnoNia_StandaloneCollectable> _pair in standaloneCollectablesPerGridPos)
            {
                _gridPos = _pair.Key;
                if(_collectablesPositionQueue.Contains(_gridPos)) _collectablesPositionQueue.Remove(_gridPos);
            }

            // PARTICLES
            j = 0;
            foreach(KeyValuePair<Vector2Int, Node> _pair in navmeshGridQueue)
            {
                _gridPos = _pair.Key;
                
                bool _skip = false;
                // Cells listed as ghost house insiders never get a pellet.
                foreach(Vector2Int _c in _ghosthouse.InsidersTiles)
                {
                    if(_gridPos != _c) continue;
                    
                    _skip = true;
                    break;
                }
                
                if(_skip) continue;
                // Cell (0,0) never gets a pellet, which matches the zero checks in both collision
                // handlers.
                if(_gridPos == Vector2Int.zero) continue;
                if(!navmeshGridQueue.ContainsKey(_gridPos)) continue;
                // Cells passed to Load as occupied are left empty.
                if(occupiedKeys != null && occupiedKeys.Contains(_gridPos)) continue;
                if(_collectablesPositionQueue.Contains(_gridPos)) continue;
                if(j >= _main.maxParticles) break;
                
                Vector3 _pos3Within;
                Vector4 _tileIndex;
                Vector4 _offset;
                _pos3Within = new Vector3(_gridPos.x, _gridPos.y, 0);
                _tileIndex = new Vector4(0, 0, 0, 0);
                // The Vector3 widens to a Vector4 with w = 0, so startColor becomes (0.5, 0.5, 0,
                // 0).
                _offset = new Vector3(0.5f, 0.5f, 0);

                _particles[j].position = _pos3Within;
                _particles[j].startSize = particleSize;
                // Lifetimes start at float.MaxValue, and C_InfiniteLifeTimeParticles keeps
                // resetting them every frame.
                _particles[j].remainingLifetime = float.MaxValue;
                _particles[j].startLifetime = float.MaxValue;
                _particles[j].axisOfRotation = _tileIndex;
                _particles[j].startColor = (Color)_offset;
                // j is both the next buffer slot and the particle count passed to SetParticles.
                j++;
                
                if(collectablesPerGridPos.ContainsKey(_gridPos)) continue;

                GameObject _collectableParent;
                // Requires the UI particle's transform to have at least one child.
                _collectableParent = collectablesParticleSystemUI.transform.GetChild(0).gameObject;
                _collectableParent.SetActive(true);
                
                GameObject _collectableContainer;
                // Each pellet gets a container at its cell, holding a half-scale child that
                // carries the Image recorded in the CollectablePoint.
                _collectableContainer = new GameObject();
                _collectableContainer.transform.parent = _collectableParent.transform;
                _collectableContainer.transform.position = _pos3Within;
                collectableContainers.Add(_collectableContainer);
                
                GameObject _collectableObject;
                _collectableObject = new GameObject();
                _collectableObject.transform.parent = _collectableContainer.transform;
                _collectableObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                _collectableObject.transform.position = _pos3Within;
                
                CollectablePoint _h;
                _h = new CollectablePoint(_gridPos, collectablesParticleSystem, ECollectableType.Pellet, _collectableObject.AddComponent<Image>());
                collectablesPerGridPos.Add(_gridPos, _h);
            }
            
            // Replaces the system's particles with exactly the j particles written above.
            collectablesParticleSystem.SetParticles(_particles, j);
            // Restarted after the stop earlier in this method, so only one copy of the coroutine
            // runs.
            StartCoroutine("C_InfiniteLifeTimeParticles");
            collectablesParticleSystem.Play();
        }
        private void ReloadPellets_Partial()
        {
            // Rebuilds particles only from collectablesPerGridPos. Unlike LoadPellets, it creates
            // and destroys no containers and does not read the navmesh.
            collectablesParticleSystemUI.enabled = false;
            collectablesParticleSystemUI.enabled = true;
            StopCoroutine("C_InfiniteLifeTimeParticles");
            
            Vector2Int _centerGhosthouse;
            SolnoNia_Ghosthouse _ghosthouse;
            _ghosthouse = SolnoNia_Level.GetGhosthouse(balancing.isPowerPlant);
            
            _centerGhosthouse = _ghosthouse.GetCenterGridPosition();
            _centerGhosthouse -= Vector2Int.one;
            
            ParticleSystem.EmissionModule _emitter;
            _emitter = collectablesParticleSystem.emission;
            _emitter.enabled = true;
            
            ParticleSystem.ShapeModule _shapeModule;
            _shapeModule = collectablesParticleSystem.shape;
            _shapeModule.enabled = true;
            
            ParticleSystem.MainModule _main;
            _main = collectablesParticleSystem.main;
            _main.maxParticles = 2048;
            
            ParticleSystem.Particle[] _particles5 = new ParticleSystem.Particle[collectablesParticleSystem.main.maxParticles];
            collectablesParticleSystem.GetParticles(_particles5);
            int _count;
            _count = 0;
            foreach(KeyValuePair<Vector2Int, CollectablePoint> _pair in collectablesPerGridPos)
            {
                // The same 2048 cap as LoadPellets.
                if(_count >= _main.maxParticles) break;
                
                Vector2Int _key;
                _key = _pair.Key;
                
                bool _skip;
                _skip = false;
                foreach(Vector2Int _c in _ghosthouse.InsidersTiles)
                {
                    if(_key != _c) continue;
                    
                    _skip = true;
                    break;
                }
                if(_skip) continue;
                // Skips cell (0,0) and ghost house insiders, the same as LoadPellets.
                if(_key == Vector2Int.zero) continue;
                    
                Vector3 _pos3Within;
                Vector4 _tileIndex;
                Vector4 _offset;
                _pos3Within = new Vector3(_key.x, _key.y, 0);
                _tileIndex = new Vector4(0, 0, 0, 0);
                _offset = new Vector3(0.5f, 0.5f, 0);

				_particles5[_count].position = _pos3Within;
                _particles5[_count].startSize = particleSize;
                _particles5[_count].remainingLifetime = float.MaxValue;
                _particles5[_count].startLifetime = float.MaxValue;
                _particles5[_count].axisOfRotation = _tileIndex;
                _particles5[_count].startColor = (Color)_offset;
                _count++;
            }
            
            // Called without a count, so the whole buffer length is passed. Entries after _count
            // keep whatever GetParticles wrote or default values.
            collectablesParticleSystem.SetParticles(_particles5);
            StartCoroutine("C_InfiniteLifeTimeParticles");
            collectablesParticleSystem.Play();
        }
        
        /// <summary>
        /// Runs until it is stopped by name. Every frame it reads the live particles and sets both
        /// lifetimes back to float.MaxValue.
        /// </summary>
        private IEnumerator C_InfiniteLifeTimeParticles()
        {
            while(true)
            {
                ParticleSystem.Particle[] _particles;
                _particles = new ParticleSystem.Particle[collectablesParticleSystem.main.maxParticles];
                int _count;
                _count = collectablesParticleSystem.GetParticles(_particles);
                for(int i = 0; i < _count; i++)
                {
                    _particles[i].remainingLifetime = float.MaxValue;
                    _particles[i].startLifetime = float.MaxValue;
                }
                collectablesParticleSystem.SetParticles(_particles, _count);
                yield return null;
            }
        }
        /// <summary>
        /// Returns the first item whose activeSelf is false. When all items are active, for example
        /// 3 of 3, it builds an array of 4, instantiates the level's prefab for that type at index
        /// 3 and returns it.
        /// </summary>
        private GameObject GetStandaloneCollectableInPool(ECollectableType _collectableType)
        {
            CollectablePool _pool;
            _pool = standaloneCollectablesPool[_collectableType];
            
            for(int i = 0; i < _pool.items.Length; i++)
            {
                GameObject _collectableObj;
                _collectableObj = _pool.items[i];
                
                if(_collectableObj.activeSelf) continue;
                 
                return _collectableObj;
            }
            
            CollectablePool _newPool;
            _newPool = new CollectablePool();
            
            _newPool.items = new GameObject[_pool.items.Length + 1];
            for(int i = 0; i < _pool.items.Length; i++)
            {
                GameObject _collectable;
                _collectable = _pool.items[i];
                
                _newPool.items[i] = _collectable;
            }
            GameObject _standalone;
            _standalone = SolnoNia_Level.Instance.Retrieve.standaloneCollectables[_collectableType];
            _newPool.items[_pool.items.Length] = Instantiate(_standalone);
            
            // _pool is a copy of the struct, so the grown array has to be stored back under the
            // key or the next call would grow from the old array again.
            standaloneCollectablesPool[_collectableType] = new CollectablePool{items = _newPool.items};
            
            return _newPool.items[_pool.items.Length];
        }
        //-----------------------------------------------------------------------
        private void OnParticleCollision(GameObject _other)
        {
            // Collisions with objects tagged "Hole" are ignored.
            if(_other.CompareTag("Hole")) return;
            
            int _numCollisionEvents;
            _numCollisionEvents = collectablesParticleSystem.GetCollisionEvents(_other, collisionEvents);
            if(_numCollisionEvents <= 0) return;
            
            Vector3 _particleWorldPosition;
            _particleWorldPosition = new Vector3(0, 0, 999);
            Vector2Int _gridPos;
            _gridPos = new Vector2Int(-1, 1);
            CollectablePoint _collectableFound;
            _collectableFound = null;
            ECollectableType _collectableType;
            float _minDistance;
            // Every pellet point within this radius of the other object's position counts as
            // collected, so one call can collect several pellets.
            _minDistance = particleSizeColliders * 0.51f;
            List<Vector2Int> _keysCollected;
            _keysCollected = new List<Vector2Int>();
            
            foreach(KeyValuePair<Vector2Int, CollectablePoint> _pair in collectablesPerGridPos)
            {
                // Stops scanning as soon as the level reports that the game is not running.
                if(!master.IsGameRunning) break;
                
                _gridPos = _pair.Key;
                
                _particleWorldPosition.x = _gridPos.x;
                _particleWorldPosition.y = _gridPos.y;
                
                // The conversion to Vector2 drops the z of 999, so only x and y are compared.
                if(Vector2.Distance(_other.transform.position, _particleWorldPosition) < _minDistance) _collectableFound = _pair.Value;
                else continue;
                
                _collectableType = _collectableFound.type;
                _gridPos = _collectableFound.gridPosition;
                // Only pellet keys are queued for removal. Points of any other type are reported
                // but stay in the map.
                switch(_collectableType)
                {
                    case ECollectableType.Pellet:
                        _keysCollected.Add(_gridPos);
                        break;
                }
                
                if(_gridPos != Vector2Int.zero) master.OnCollectableCollected(_other, _collectableType, _gridPos);
            }
            
            // Removal waits until after the enumeration, because changing a Dictionary during
            // foreach throws.
            foreach(Vector2Int _key in _keysCollected) collectablesPerGridPos.Remove(_key);
            
            // _collectableFound is the last match, and _gridPos is the cell of the last entry
            // examined, which is the one the zero check below looks at.
            if(_collectableFound == null) return;
            if(_gridPos == Vector2Int.zero) return;
            
            // REMOVE COLLISION
            ParticleSystem.CollisionModule _CM;
            _CM = collectablesParticleSystem.collision;
            _CM.mode = ParticleSystemCollisionMode.Collision2D;
            
            ParticleSystem.Particle[] _particles2;
            _particles2 = new ParticleSystem.Particle[collectablesParticleSystem.main.maxParticles];
            collectablesParticleSystem.GetParticles(_particles2);
            // Walks the whole buffer and expires every particle within the pickup radius by
            // setting negative lifetimes, a zero tile vector and a clear colour.
            for(int i = 0; i < _particles2.Length; i++)
            {
                if(!master.IsGameRunning) break;
                
                Vector2 _p;
                _p = new Vector2(_particles2[i].position.x, _particles2[i].position.y);
                
                if(Vector2.Distance(_other.transform.position, _p) >= particleSizeColliders * 0.51f) continue;
                
                _particles2[i].remainingLifetime = -1f;
                _particles2[i].startLifetime = -1f;
                _particles2[i].axisOfRotation = Vector4.zero;
                _particles2[i].startColor = Color.clear;
            }
            collectablesParticleSystem.SetParticles(_particles2);
            
            // Rebuilds the particles from the remaining points, so the collected cells disappear
            // from the system.
            ReloadStuff_Partial();
        }
        /// <summary>
        /// Uses the component's own gridPosition rather than a dictionary key, reports it to the
        /// level unless it is (0,0), and drops it from the cell map.
        /// </summary>
        private void OnStandaloneCollectableCollision(ECollectableType _collectableType, SolnoNia_StandaloneCollectable _component)
        {
            Vector2Int _gridPos;
            _gridPos = _component.gridPosition;
            
            if(_gridPos != Vector2Int.zero) master.OnStandaloneCollided(_collectableType, _gridPos);
            if(standaloneCollectablesPerGridPos.ContainsKey(_gridPos)) standaloneCollectablesPerGridPos.Remove(_gridPos);
        }

        /// <summary>
        /// Only active standalones of the requested type are considered. Cell keys are compared
        /// directly with the world position because standalones are placed one unit per cell.
        /// </summary>
        public SolnoNia_StandaloneCollectable GetClosestStandaloneCollectableFrom(ECollectableType _type, Vector2 _worldPos)
        {
            SolnoNia_StandaloneCollectable _standalone;
            _standalone = null;
            
            float _closestDistance;
            // Candidates 999999 or more away are ignored, and null is returned when nothing
            // matches.
            _closestDistance = 999999f;
            foreach(KeyValuePair<Vector2Int, SolnoNia_StandaloneCollectable> _pair in standaloneCollectablesPerGridPos)
            {
                if(!_pair.Value.gameObject.activeSelf) continue;
                if(_pair.Value.GetCollectableType() != _type) continue;
                
                float _distance;
                _distance = Vector2.Distance(_pair.Key, _worldPos);
                if(_distance >= _closestDistance) continue;

                _closestDistance = _distance;
                _standalone = _pair.Value;
            }
            
            if(_standalone == null) return null;
            return _standalone;
        }
    }
}
