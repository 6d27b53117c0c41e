/*
 * Applies Carnival map events on each client; each arrives as an object array whose payload starts
 * at index 1. The rollercoaster handlers copy synced state, cart and speed indices and seat
 * assignments into a RollercoasterMapFeature and start its moves. The litter handlers reuse or
 * create pooled litter objects at generation points and apply pick-up state, and the slot machine
 * handlers pass on ticket data and spin order. The remaining handlers play local effects for the
 * rabbit transform, concussion, speed boost, party overlay and teleport, and the concussion pair
 * expects its start event before its end event.
 */
namespace Managers.GameManagers;

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.PrefabAttachedHandlers;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;
using UnityEngine.U2D.Animation;
using Random = UnityEngine.Random;

public partial class CarnivalEvents: MapEvents<CarnivalManager, ECarnivalEvent>
{
    /// <summary>
    /// Every state is stored first. Idle, TakingOff and InMotion also copy the cart index, and
    /// TakingOff and InMotion set it before starting, so the move begins from the synced cart. Any
    /// other state changes only the state field.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterSync(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var state = (ERollercoasterState)_eventData[2];
        var currentCartIndex = (int)_eventData[3];
        var currentWaveI = (int)_eventData[4];

        rollercoaster.state = state;

        switch (rollercoaster.state)
        {
            case ERollercoasterState.Idle:
                rollercoaster.currentCartIndex = currentCartIndex;
                break;

            case ERollercoasterState.GatheringLevers:
                // Marks this wave's slot with EMapFeature.Any and hides the lever by scaling it to
                // zero. currentWaveI must be a valid index into wavesI.
                rollercoaster.wavesI[currentWaveI] = EMapFeature.Any;
                rollercoaster.sourcesLever.transform.localScale = Vector3.zero;
                break;

            case ERollercoasterState.TakingOff:
                rollercoaster.currentCartIndex = currentCartIndex;
                rollercoaster.TakeOff();
                break;

            case ERollercoasterState.InMotion:
                rollercoaster.currentCartIndex = currentCartIndex;
                rollercoaster.StartMotion();
                break;
        }
    }

    /// <summary>
    /// The cart index is written before MoveBetweenNodes, so the move over durationSeconds starts
    /// from the received cart.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterTriggerMove(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var cartIndex = (int)_eventData[2];
        var durationSeconds = (float)_eventData[3];

        rollercoaster.cartIndex = cartIndex;
        rollercoaster.MoveBetweenNodes(durationSeconds);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterIdle(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var newSpeedIndex = (int)_eventData[2];
        var cartIndex = (int)_eventData[3];

        //Set feature states
        rollercoaster.speedIndex = newSpeedIndex;

        rollercoaster.cartIndex = cartIndex;
        // Snaps the coaster to the chosen cart's transform plus its current offset. For example,
        // cart index 2 places it at cartTransforms[2] plus currentOffset, and an index outside
        // cartTransforms throws.
        rollercoaster.PathTransform = rollercoaster.cartTransforms[rollercoaster.cartIndex];
        rollercoaster.transform.position = rollercoaster.PathTransform.position + rollercoaster.currentOffset;

        rollercoaster.state = ERollercoasterState.Idle;
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterAssignSeating(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var viewEntityPool = (PhotonView[])_eventData[2];
        var nextPivotIndexes = (int[])_eventData[3];

        //Set feature states
        List<MonsterData> monsters = new List<MonsterData>();
        // Entities are matched to seats by list position: entity i gets seat nextPivotIndexes[i].
        // nextPivotIndexes therefore needs at least as many entries as entities found.
        List<PlayableEntity> monsterEntities = EntityManager.Instance.GetPlayableEntities(viewEntityPool);
        for (var i = 0; i < monsterEntities.Count; i++)
        {
            monsters.Add(new MonsterData
            {
                viewEntity = monsterEntities[i],
                seatIndex = nextPivotIndexes[i],
            });
        }

        rollercoaster.state = ERollercoasterState.TakingOff;
        rollercoaster.pendingMonsterGreps.Clear();

        // The new array replaces the old seating entirely rather than merging with it.
        rollercoaster.monsters = monsters.ToArray();
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterLeave(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var viewEntityPool = (PhotonView[])_eventData[2];

        // Only seats whose entity's view is in the pool are emptied. Empty seats and entities
        // outside the pool are left as they are.
        for (var i = 0; i < rollercoaster.monsters.Length; i++)
        {
            var viewEntity = rollercoaster.monsters[i].viewEntity;

            if (viewEntity == null)
                continue;

            if (!viewEntityPool.Contains(viewEntity.PhotonView))
                continue;

            // Seat index -1 marks an empty seat, and the All check below relies on that value.
            rollercoaster.monsters[i].viewEntity = null;
            rollercoaster.monsters[i].wasLocallyOnboarded = false;
            rollercoaster.monsters[i].seatIndex = -1;

            // The link is cleared before the player event fires, so the change handler runs
            // against the unlinked state.
            viewEntity.LinkToMapProp(null);
            viewEntity.GamePlayerEventHandler.OnPlayerMapLinkedChanged();
        }

        // All is also true on an empty array, so a coaster with no seats at all returns to Idle.
        if (rollercoaster.monsters.All(m => m.seatIndex == -1))
            rollercoaster.state = ERollercoasterState.Idle;
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RollercoasterSpeedUp(object[] _eventData)
    {
        var rollercoaster = (RollercoasterMapFeature)_eventData[1];
        var newSpeedIndex = (int)_eventData[2];

        rollercoaster.speedIndex = newSpeedIndex;
    }

    /// <summary>
    /// Places one litter item of a wave. If slot spawningIndex already exists in the pending lists,
    /// that item is reused; otherwise a new item is created and appended. Either way,
    /// pendingLitterWaves and pendingGenerationPositionI stay aligned index for index.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_SpawnLitter(object[] _eventData)
    {
        var litterWaveGenerator = (LitterWaveGenerator)_eventData[1];
        var spawningIndex = (int)_eventData[2];
        var globalWaveCountTotal = (int)_eventData[3];
        var currentSpawnI = (int)_eventData[4];


        // Random.Range with int bounds excludes the upper bound, so any generation position can be
        // drawn.
        var generationPositionI = Random.Range(0, litterWaveGenerator.litterGenerationPositions.Length);
        // The integer division is 0 only while spawningIndex is below the position count. During
        // that first pass over the positions, the draw repeats until it differs from every
        // position stored at earlier slots. For example, with 4 positions and spawningIndex 2 it
        // avoids the positions at slots 0 and 1, while at spawningIndex 4 the quotient is 1 and
        // repeats are allowed.
        while (spawningIndex / litterWaveGenerator.litterGenerationPositions.Length == 0 &&
               litterWaveGenerator.pendingGenerationPositionI.Take(spawningIndex).Contains(generationPositionI))
        {
            generationPositionI = Random.Range(0, litterWaveGenerator.litterGenerationPositions.Length);
        }

        // A prefab is drawn even when an existing item is reused, but only the creation branch
        // uses it.
        var litterToSpawn = litterWaveGenerator.litterPrefabs.Random();

        var spawnedLitter = spawningIndex < litterWaveGenerator.pendingLitterWaves.Count
            ? litterWaveGenerator.pendingLitterWaves.At(spawningIndex)
            : Instantiate(litterToSpawn, this.spawnedItemDropObject.transform, false)
                .GetComponent<FoodTypeHandler>()
                .gameObject;

        // The name combines this component's name, the total wave count and the spawn index.
        spawnedLitter.name = $"{name}_{globalWaveCountTotal}_{currentSpawnI}";
        // The item starts inactive at its chosen position, and this handler does not activate it.
        spawnedLitter.SetActive(false);
        spawnedLitter.transform.position = litterWaveGenerator.litterGenerationPositions[generationPositionI].position;
        spawnedLitter.GetComponent<FoodTypeHandler>().refreshCountOnUnassign = true;

        if (spawningIndex < litterWaveGenerator.pendingLitterWaves.Count)
        {
            litterWaveGenerator.pendingLitterWaves[spawningIndex] = spawnedLitter;
            litterWaveGenerator.pendingGenerationPositionI[spawningIndex] = generationPositionI;
        }
        else
        {
            litterWaveGenerator.pendingLitterWaves.Add(spawnedLitter);
            litterWaveGenerator.pendingGenerationPositionI.Add(generationPositionI);
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_PickupLitter(object[] _eventData)
    {
        var spawnedLitter = (GameObject)_eventData[1];
        var newState = (E_FoodTypeState)_eventData[2];

        // The entity is found from the item's ViewPickedUpID before the state changes, and its
        // head is reset to unit scale. A failed lookup throws here.
        EntityManager.Instance
            .GetPlayableEntity(spawnedLitter.GetComponent<FoodTypeHandler>().ViewPickedUpID)
            .BodyPartHandler
            .GetBodyPart(BodyPartType.Head)
            .transform
            .localScale = Vector3.one;

        var foodTypeHandler = spawnedLitter.GetComponent<FoodTypeHandler>();
        foodTypeHandler.state = newState;

        // PickedUp runs OnPickup and OnMap runs OnSpawn. Any other state runs neither, yet the
        // renderers below are enabled in every case.
        if (foodTypeHandler.state == E_FoodTypeState.PickedUp)
        {
            foodTypeHandler.OnPickup();
        }
        else if (foodTypeHandler.state == E_FoodTypeState.OnMap)
        {
            foodTypeHandler.OnSpawn();
        }

        for (var i = 0; i < foodTypeHandler.renderers.Length; i++)
        {
            foodTypeHandler.renderers[i].enabled = true;
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_RabbitTransform(object[] _eventData)
    {
        // A payload with nothing after index 0 is ignored.
        if (_eventData.Length <= 1)
            return;

        var magician = (PhotonView)_eventData[1];
        var animal = (PhotonView)_eventData[2];

        // The entity is looked up by the magician view's name, and if none matches, no effect is
        // created.
        var targetEntity = EntityManager.Instance.GetPlayableEntity(magician.name);
        if (targetEntity == null)
            return;

        var rabbit = GameHelper.GetGameObjectFromName(CarnivalManager.RABBIT_CLOTHING_ID);
        // The pouff effect is parented to the core body part and performs the switch using the
        // entity's clothing handler, the animal view and the rabbit object.
        var magic = Instantiate(
                this.magicPouffPrefab,
                targetEntity.BodyPartHandler.GetBodyPart(BodyPartType.Core).gameObject.transform,
                false)
            .GetComponent<CarnivalMagicPouffHandler>();

        magic.OnTransform(targetEntity.clothingHandler, animal, rabbit);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_WheelOrder(object[] eventData)
    {
        var wheel = (SlotMachineMapFeature)eventData[1];
        var order = (Quaternion[])eventData[2];

        // The order is stored before OnStop, so stopping uses the rotations that came with the
        // event.
        wheel.randomOrder = order;

        wheel.OnStop();
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_SetPlayerTicketCount(object[] _eventData)
    {
        var playerForTicket = (PhotonView)_eventData[1];
        var ticketReceivedCount = (int)_eventData[2];
        var startingState = (ESlotMachineSpinType)_eventData[3];

        // Resolves the entity by the view's object name and sends it, locally, the slot machine
        // feature id together with the ticket count and the starting spin type.
        EntityManager.Instance
            .GetPlayableEntity(playerForTicket.gameObject.name)
            .NetworkExtended
            .FeatureDataSendToPlayerLocal(playerForTicket, new object[]
            {
                EMapFeature.SlotMachine,
                new SlotMachineMapFeature.NetData
                {
                    ticketReceivedCount = ticketReceivedCount,
                    startingState = startingState
                }
            });
    }



    [System.Reflection.ObfuscationAttribute(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_SpinWheel(object[] _eventData)
    {
        var wheel = (SlotMachineMapFeature)_eventData[1];
        // A true ColorPill gives the name FXHandler_WheelRed, and false gives FXHandler_WheelBlue.
        var colorPill = wheel.ColorPill ? "Red" : "Blue";

        var newGameObject = new GameObject
        {
            transform =
            {
                localScale = Vector3.one,
                position = Vector3.zero
            },
            name = $"FXHandler_Wheel{colorPill}"
        };
        // The copy keeps its local coordinates under the light FX location, so it sits at that
        // location with unit scale.
        Instantiate(newGameObject, wheel.lightFXLocation.transform, false);

        wheel.state = ESlotMachineState.PreSpin;
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_ConcussionStart(object[] _eventData)
    {
        // Acts on the local entity only; the payload is not read.
        var headPartGO = this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Head).gameObject;
        var newConcussionEffect = new GameObject
        {
            transform =
            {
                localScale = Vector3.one,
                position = Vector3.zero
            },
            name = "FXHandler_HeadConcussion"
        };
        // The handler is added to the copy under the head, which is what ConcussionEnd later finds
        // with GetComponentInChildren.
        Instantiate(newConcussionEffect, headPartGO.transform, false).AddComponent<CarnivalConcussionFXHandler>();

        EHapticEffect.Play(EHapticType.CarnivalConsussion);

        // Sets the camera listener range to 10.
        this.cameraFollow.SetListenerRange(10);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_ConcussionEnd(object[] _eventData)
    {
        var headPartGO = this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Head).gameObject;
        // Expects the concussion handler that ConcussionStart put under the head; without one this
        // throws NullReferenceException.
        var fxHandler = headPartGO.GetComponentInChildren<CarnivalConcussionFXHandler>();

        fxHandler.OnConcussionEnd();
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_SpeedBoostStart(object[] _eventData)
    {
        // Only a local monster gets the boost visuals, and any other entity type returns at once.
        if (!this.localEntity.IsEntityType(EEntityType.Monster))
            return;

        var rootTransform = this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Core).transform;
        // Expects the core's first child to carry the ClothingHandler, and GetChild(0) throws if
        // the core has no children.
        var spriteGO = rootTransform.GetChild(0).gameObject;
        var clothingHandler = spriteGO.GetComponent<ClothingHandler>();

        const string CARNIVAL_SPEED_BOOST_MATERIAL = "CarnivalSpeedBoost";
        var newMaterial = ShaderManager.GetMaterial(CARNIVAL_SPEED_BOOST_MATERIAL);

        //Attach clothing
        {
            // A second copy of the current clothing prefab is placed beside the sprite and given
            // the boost material.
            var newClothingGO = Instantiate(
                clothingHandler.clothingPrefab,
                spriteGO.transform.parent,
                false);

            this.partManager.ReplaceSpriteBones(
                new List<SpriteSkin>
                {
                    clothingHandler.GetComponent<SpriteSkin>(),
                    newClothingGO.GetComponent<SpriteSkin>()
                },
                this.localEntity.playerName.transform.parent.gameObject);

            var spriteComponents = newClothingGO.GetComponentsInChildren<SpriteRenderer>();

            foreach (var sprite in spriteComponents)
            {
                // Reading material after assigning sharedMaterial gives each renderer its own
                // instance, so the _Flickering and _OnOff values change only that renderer.
                sprite.sharedMaterial = newMaterial;
                sprite.material.SetFloat("_Flickering", 0);
                sprite.material.SetInt("_OnOff", 1);
            }

            this.StartCoroutine(CarnivalManager.DelayedActorBoostAdjustment(
                this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Core).audioSource,
                4,
                2.2f));
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_SpeedBoostEnd(object[] _eventData)
    {
        if (!this.localEntity.IsEntityType(EEntityType.Monster))
            return;

        const int COROUTINE_WAIT_SECONDS = 2;

        // The coroutine runs on the local entity, and the end sequence takes about 2.333 seconds:
        // a two second wait, then 0.333 more before the boost object is destroyed.
        this.localEntity.StartCoroutine(Coroutine());
        return;

        IEnumerator<YieldInstruction> Coroutine()
        {
            var rootTransform = this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Core).transform;
            var spriteGO = rootTransform.GetChild(0).gameObject;
            var clothingHandler = spriteGO.GetComponent<ClothingHandler>();

            // The plain clothing is fetched by the current prefab's name and placed beside the
            // sprite.
            var clothingGameObject = Instantiate(
                AssetDataUtils.GetClothingByIdentifier(clothingHandler.clothingPrefab.name),
                spriteGO.transform.parent,
                false);

            this.partManager.ReplaceSpriteBones(
                new List<SpriteSkin>
                {
                    clothingHandler.GetComponent<SpriteSkin>(),
                    clothingGameObject.GetComponent<SpriteSkin>()
                },
                this.localEntity.playerName.transform.parent.gameObject);
            // The boost handler is found before the waits and its object is destroyed at the end,
            // so a sprite without one throws at that point.
            var ogHandler = spriteGO.GetComponent<CarnivalSpeedBoostHandler>();

            var spriteComponents = clothingGameObject.GetComponentsInChildren<SpriteRenderer>();

            yield return new WaitForSeconds(COROUTINE_WAIT_SECONDS);

            foreach (var sprite in spriteComponents)
            {
                sprite.material.SetFloat("_Flickering", 0);
                sprite.material.SetInt("_OnOff", 0);
            }

            yield return new WaitForSeconds(0.333f);

            foreach (var sprite in spriteComponents)
            {
                sprite.material.SetFloat("_Flickering", 0);
                sprite.material.SetInt("_OnOff", 0);
            }
            Destroy(ogHandler.gameObject);
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_GlobalParty(object[] _eventData)
    {
        var overlayGenerators = (MonsterOverlayGenerator[])_eventData[1];

        var materialToApply = ShaderManager.GetMaterial(CarnivalManager.PARTY_MATERIAL_ON_NAME);
        // Every generator shares the one material returned here, whereas the remove path gives
        // each generator its own copy.
        foreach (var overlayGenerator in overlayGenerators)
        {
            overlayGenerator.partyState = 1;

            overlayGenerator.partyMaterial = materialToApply;
            overlayGenerator.partyStep = 0.25f;
            overlayGenerator.partyTimer = Time.time;

            overlayGenerator.fadeTransformMask = true;
            overlayGenerator.fadeTransformMaterial = materialToApply;
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_GlobalPartyRemove(object[] _eventData)
    {
        var overlayGenerators = (MonsterOverlayGenerator[])_eventData[1];
        // The restore material comes from the first generator's child renderer. An empty array
        // therefore throws IndexOutOfRangeException, and every generator takes the first one's
        // material.
        var materialToApply = overlayGenerators[0].GetComponentInChildren<Renderer>().sharedMaterial;
        foreach (var overlayGenerator in overlayGenerators)
        {
            overlayGenerator.fadeTransformMask = true;
            overlayGenerator.fadeTransformMaterial = materialToApply;

            overlayGenerator.partyState = 2;

            overlayGenerator.partyTimer = Time.time;
            // Each generator gets its own copy for partyMaterial, so later changes to one leave
            // the others and the shared material untouched.
            overlayGenerator.partyMaterial = Instantiate(materialToApply);
            overlayGenerator.partyStep = 0.25f;
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void CarnivalMapEvent_TeleportEffect(object[] _eventData)
    {
        var endpoints = (TeleportEndpoint[])_eventData[1];

        for (var i = 0; i < endpoints.Length; i++)
        {
            // Endpoints are split into equal groups, one per FactionByRole name, with at least one
            // endpoint per group. For example, 6 endpoints and 3 names give groups of 2, so
            // endpoint 4 belongs to role 2. The local entity plays effects only for the endpoints
            // in its own role's group.
            var groupLength = Math.Max(endpoints.Length / Enum.GetNames(typeof(FactionByRole)).Length, 1);

            if ((int)this.localEntity.entityRole == i / groupLength)
            {
                GameObject instantiatedEffect;

                // An endpoint without its own effect gets the prefab under the object that
                // GameHelper.GetParentOfName finds for the name Core1. Otherwise the endpoint's
                // effect object is copied with no parent.
                if (!endpoints[i].hasTeleportEffect)
                {
                    instantiatedEffect = Instantiate(
                        this.teleportEffectPrefab,
                        GameHelper.GetParentOfName(this.localEntity.BodyPartHandler.GetBodyPart(BodyPartType.Core).gameObject, BodyPartType.Core.ToString() + 1)
                            .transform,
                        false);
                }
                else
                {
                    instantiatedEffect = Instantiate(endpoints[i].teleportEffectGameObject);
                }

                // Either way, the copy must hold a CarnivalTeleportHandler on itself or on one of
                // its children.
                instantiatedEffect.GetComponentInChildren<CarnivalTeleportHandler>().OnTeleport();
            }
        }
    }
}
