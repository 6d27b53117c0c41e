/*
 * Feeds NPCManager its network events directly. An enable event carrying JSON spawns each NPC with
 * its chat panel, places it at a tagged spawn point and walks it along its named path over frames.
 * A bubble event shows and stores a message for a few seconds. A second enable replaces the NPCs,
 * and ClearAllNPCs removes them all.
 */
using Assets.Scripts.Managers.SecurityManagers;
using Handlers.ChatHandlers;
using Handlers.GameHandlers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Managers
{
    public class NPCManagerTests
    {
        [Fact]
        public void NPCsSpawnFromTheirJsonAtTheirPointWalkTheirPathOnTheLoopAndSayTheirBubbles()
        {
            // The NPC prefab (kept under an inactive holder, as an asset) and the chat panel prefab (inactive: panels open
            // only when used), the map's points.
            var assets = Frames.Inactive("assets");
            var prefab = new GameObject("npc prefab").AddComponent<NPCHandler>();
            prefab.transform.SetParent(assets.transform);
            // The movement handler is assigned on the prefab itself, so each spawned copy carries
            // its own.
            prefab.movementHandler = prefab.gameObject.AddComponent<NPCMovementHandler>();
            var bubble = Frames.Inactive("bubble");
            bubble.transform.SetParent(prefab.transform);
            Set(prefab, "bubble", bubble);
            Set(prefab, "bubbleText", bubble.AddComponent<TextMeshPro>());
            // Built inactive until its prefab, chat prefab and both parents are set, then
            // activated.
            var manager = Frames.Inactive("npcs").AddComponent<NPCManager>();
            Set(manager, "npcPrefab", prefab);
            Set(manager, "npcChatPrefab", Frames.Inactive("npc chat prefab").AddComponent<NPCChatPanelHandler>());
            Set(manager, "npcParent", new GameObject("npc parent").transform);
            Set(manager, "npcChatParent", new GameObject("chat parent").transform);
            manager.gameObject.SetActive(true);
            // Only the spawn point carries the NPCSpawnPoint tag; the path points are plain
            // objects named as in the JSON's comma-separated Path.
            var points = new[] { new GameObject("Kitchen") { tag = "NPCSpawnPoint" }, new GameObject("A"), new GameObject("B") };
            points[0].transform.position = new Vector3(2f, 0f, 0f);
            points[1].transform.position = new Vector3(2f, 3f, 0f);
            points[2].transform.position = new Vector3(5f, 3f, 0f);
            var npcParent = (Transform)Get(manager, "npcParent");
            try
            {
                // Two NPCs: the first with a spawn point and a two-point path, the second with
                // only a name.
                manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.EnableNPCs,
                    "{\"npc\":[{\"name\":\"Gus\",\"SpawnPointName\":\"Kitchen\",\"Path\":\"A, B\"},{\"name\":\"Mae\"}]}" });
                Assert.Equal(2, npcParent.childCount);
                Assert.Equal(2, ((Transform)Get(manager, "npcChatParent")).childCount);
                Assert.Equal(new[] { "Gus", "Mae" }, manager.GetNPCData().ConvertAll(npc => npc.name));
                Transform gus = npcParent.GetChild(0), mae = npcParent.GetChild(1);
                Assert.Equal(new Vector3(2f, 0f, 0f), gus.position);
                // With no spawn point the second NPC stays at the origin.
                Assert.Equal(Vector3.zero, mae.position);
                Frames.Wait(3.2f);
                // The path from (2,0) to (2,3) to (5,3) is 6 units long, and 3.2 seconds of frames
                // bring the first NPC within 0.01 of its last point.
                Assert.True(Vector3.Distance(new Vector3(5f, 3f, 0f), gus.position) < 0.01f);

                // The bubble event carries an NPC object, matched by name to the spawned one.
                manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.NPCBubbleMessage, new NPC { name = "Gus", Message = "Honk" } });
                GameObject shown = gus.Find("bubble").gameObject;
                Assert.True(shown.activeSelf);
                Assert.Equal("Honk", shown.GetComponent<TextMeshPro>().text);
                // The message is also kept in the manager's NPC data.
                Assert.Equal("Honk", manager.GetNPCData()[0].Message);
                // The bubble stays up only for a limited time and is hidden again 3.1 seconds
                // later.
                Frames.Wait(3.1f);
                Assert.False(shown.activeSelf);

                // The same NPCs enabled again replace the first ones, chat panels too.
                manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.EnableNPCs, "{\"npc\":[{\"name\":\"Gus\"},{\"name\":\"Mae\"}]}" });
                // Unity's Destroy takes effect at the end of the frame, so a frame is run before
                // the replaced NPCs and panels are counted.
                EngineLoop.RunFrame();
                Assert.Equal(2, npcParent.childCount);
                Assert.Equal(2, ((Transform)Get(manager, "npcChatParent")).childCount);

                manager.ClearAllNPCs();
                EngineLoop.RunFrame();
                Assert.Empty(manager.GetNPCData());
                Assert.Equal(0, npcParent.childCount);
            }
            finally
            {
                foreach (var point in points) Object.DestroyImmediate(point);
                // The parents are separate root objects, so they are destroyed here along with the
                // manager and the asset holder.
                foreach (var obj in new Object[] { npcParent.gameObject, ((Transform)Get(manager, "npcChatParent")).gameObject, manager.gameObject, assets })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
