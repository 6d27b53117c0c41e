/*
 * Runs a feeding round. Food prefabs are spawned at fixed positions and linked to the map rooms
 * there, where they can then be disabled or destroyed. CreateFood fills rooms from a
 * slash-separated list of prefab names. The position lookups resolve a position's room and follow
 * its foodInRoomIndex to the room holding the food. When destroyed food reaches four, a hidden
 * AppearFeedMonster is shown and this handler's GameObject is deactivated; StartRound, also run
 * from Awake, resets that count.
 */
using Managers.GameManagers;
using System;
using UnityEngine;
using Utilities;
using Schemas;
using Handlers.GameHandlers;


public partial class FeedYeeUckyHandler : Singleton<FeedYeeUckyHandler>
{
    [SerializeField] public MayanFood[] foodPrefabs;
    [SerializeField] public Transform[] foodSpawnPositions;
    public int monsterFeedCounter = 0;

    protected override void Awake()
    {
        base.Awake();

        Shuffle(ref foodSpawnPositions);
        StartRound();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void StartRound()
    {
        StartFeedGod();
    }

    public void StartFeedGod()
    {
        monsterFeedCounter = 0;
    }
    
    public void CreateFood(string foodConfiguration)
    {
        Debug.Log(foodConfiguration);
        string[] foodTypes = foodConfiguration.Split('/');

        // Names and positions pair by index and the loop stops at the shorter list: "A/B/C" with
        // two positions spawns A at 0 and B at 1 and drops C. A name with no matching prefab is
        // skipped but still uses up its position.
        for (int i = 0; i < foodSpawnPositions.Length && i < foodTypes.Length; i++)
        {
            MayanFood foodPrefab = Array.Find(foodPrefabs, x => x.name == foodTypes[i]);

            if (foodPrefab == null)
                continue;

            MayanFood spawnedFoodComponent = Instantiate(foodPrefab, foodSpawnPositions[i].position, foodSpawnPositions[i].rotation);

            spawnedFoodComponent.SetPositionIndex(i);

            // The room at the spawn position records both the food and its index, which the
            // lookups below follow.
            Room room = MapHandler.Instance.GetRoomByPosition(spawnedFoodComponent.GetPositionIndex());
            room.foodInRoom = spawnedFoodComponent;
            room.foodInRoomIndex = spawnedFoodComponent.GetPositionIndex();
        }
    }
    
    public int FoodInPosition(int positionIndex)
    {
        MapHandler mapHandler = MapHandler.Instance;

        Room foodInRoom = mapHandler.GetRoomByPosition(positionIndex);
        int foodInRoomIndex = foodInRoom.foodInRoomIndex;

        // GetLength(0) is the size of the first dimension of roomsInMap; any out-of-range index,
        // including -1, gives -1.
        if (foodInRoomIndex >= 0 && foodInRoomIndex < GameManager.Instance.currentGameMap.roomsInMap.GetLength(0)) 
        {
            Room theFoodRoom = mapHandler.GetRoomByPosition(foodInRoomIndex);
             
            if (theFoodRoom != null && theFoodRoom.foodInRoom != null) 
            {
                // Returns the position of the room holding the food, not of the room asked about.
                return theFoodRoom.GetPositionIndex();
            }
            else
            {
                return -1;
            }
        }
        else
        {
        return -1;
        }
    }
    
    public void DisableFoodInPosition(int positionIndex)
    {
        var mapHandler = MapHandler.Instance;

        Room foodInRoom = mapHandler.GetRoomByPosition(positionIndex);
        int foodInRoomIndex = foodInRoom.foodInRoomIndex;

        // A food room with no current pieces is left alone.
        if (GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].currentPieces.Length <= 0) {return;}
        
        print($"Type: {GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].foodInRoom?.foodType}");

        if (GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].foodInRoom != null)
        {
            // Swaps the food to its disabled sprite and flags it non-interactable rather than
            // removing it.
            GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].foodInRoom.objectRenderer.sprite = GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].foodInRoom.disableSprite;
            GameManager.Instance.currentGameMap.roomsInMap[foodInRoomIndex].foodInRoom.nonInteractable = true;
        }
    }
    
    public void DestroyFoodInPosition(int positionIndex)
    {
        MapHandler mapHandler = MapHandler.Instance;

        Room foodInRoom = mapHandler.GetRoomByPosition(positionIndex);
        
        Room[] roomsInMap = GameManager.Instance.currentGameMap.roomsInMap;
        if (foodInRoom.foodInRoomIndex >= 0 && foodInRoom.foodInRoomIndex < roomsInMap.Length) 
        {
            Room foodInRoomIndex = roomsInMap[foodInRoom.foodInRoomIndex];

            // Strips the VirtualPickup and Disabled addresses from each pickup in that room's
            // pieces.
            foreach (var piece in foodInRoomIndex.currentPieces)
            {
                if (piece.pickup == null) {continue;}

                piece.pickup.RemoveAddress("VirtualPickup");
                piece.pickup.RemoveAddress("Disabled");
            }

            // The counter rises only when the room holds food.
            if (foodInRoomIndex.foodInRoom != null) 
            {
                foodInRoomIndex.foodInRoom.SetDestroyed(true);
                ++monsterFeedCounter;
            }

            if (monsterFeedCounter >= 4) 
            {
                // Inactive objects are included so the monster can be found before it is switched
                // on.
                AppearFeedMonster appearFeedMonster = FindFirstObjectByType<AppearFeedMonster>(FindObjectsInactive.Include);

                appearFeedMonster.gameObject.SetActive(true);
                appearFeedMonster.GetComponent<Animator>().SetTrigger("Spawn");
                AudioManager.Instance.PlayAudio(AudioKeys.Monster, 0.8f, appearFeedMonster.transform);
                AudioManager.Instance.PlayAudio(AudioKeys.BugThud, 2.4f, appearFeedMonster.transform);

                gameObject.SetActive(false);
            }
        }
    }
    
    private void ClearFood()
    {
        MapHandler mapHandler = MapHandler.Instance;
        
        for (int i = 0; i < GameManager.Instance.currentGameMap.roomsInMap.GetLength(0); i++)
        {
            Room room = mapHandler.GetRoomByPosition(i);
            
            if (room.foodInRoom != null)
            {
                Destroy(room.foodInRoom.gameObject);
                continue;
            }
            // A room without its own food that points at another room clears that room's food
            // link.
            if (room.foodInRoomIndex != -1)
            {
                mapHandler.GetRoomByPosition(room.foodInRoomIndex).foodInRoom = null;
                mapHandler.GetRoomByPosition(room.foodInRoomIndex).foodInRoomIndex = -1;
            }
        }
    }

    public void FeedGod()
    {
        Destroy(GameObject.FindFirstObjectByType<FeedYeeUcky>().gameObject);
        
        Debug.Log("You fed god");
        // Activates the second child of this transform, which must have at least two children.
        transform.GetChild(1).gameObject.SetActive(true);
    }
}
