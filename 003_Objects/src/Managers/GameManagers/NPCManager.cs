/*
 * Builds the scene's NPCs and their chat panels from JSON and keeps both in sync with network
 * events. OnSpawnNPCs fills two dictionaries keyed by NPC name: one holds each NPC's chat panel,
 * the other its latest NPC record. The event handlers look NPCs up by that name, in those
 * dictionaries or through GameObject.Find, so they find nothing until a spawn has run. Incoming
 * events are dispatched on the code in their first slot. The Send methods build payloads whose
 * later slots line up with the indexes the handlers read.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers.SecurityManagers;
using Handlers.ChatHandlers;
using Handlers.GameHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class NPCManager : Singleton<NPCManager>
    {
        [SerializeField] private List<NPCHandler> npcData;
        
        [Header("NPCs")]
        [SerializeField] private NPCChatPanelHandler npcChatPrefab;
        [SerializeField] private Transform npcChatParent;
        [SerializeField] private NPCHandler npcPrefab;
        [SerializeField] private Transform npcParent;
        
        /// <summary>
        /// Add is used when filling this dictionary, so two NPCs with the same name throw
        /// ArgumentException and stop the spawn.
        /// </summary>
        private readonly Dictionary<string, NPCChatPanelHandler> npcChats = new ();
        private readonly Dictionary<string, NPC> npcs = new (); // List of NPCs that are currently spawned
        
        public void OnSpawnNPCs(string data)
        {
            // Tagged spawn points are gathered first; each one a named NPC takes is removed, so
            // the extra NPCs below only use points that are left.
            List<GameObject> spawnPoints = new (GameObject.FindGameObjectsWithTag("NPCSpawnPoint"));
            // Old NPC objects and chat panels are destroyed and the two dictionaries are cleared,
            // so a second spawn may reuse names already present.
            foreach (NPCHandler npc in FindObjectsOfType<NPCHandler>()) Destroy(npc.gameObject);
            // The null check skips panels that are already destroyed.
            foreach (NPCChatPanelHandler chat in npcChats.Values) if (chat != null) Destroy(chat.gameObject);
            npcChats.Clear();
            this.npcs.Clear();
            
            // The JSON must hold an npc array for the loop below to run.
            NPC[] npcs = JsonUtility.FromJson<NPCModel>(data).npc;

            foreach (NPC npc in npcs)
            {
                // An empty SpawnPointName places the NPC at the world origin; a non-empty one must
                // name an existing scene object.
                Transform spawnPoint = npc.SpawnPointName.IsNullOrEmpty() ? null : GameObject.Find(npc.SpawnPointName).transform;

                NPCHandler handler = Instantiate(npcPrefab, spawnPoint ? spawnPoint.position : Vector3.zero, Quaternion.identity, npcParent);
                NPCChatPanelHandler chatHandler = Instantiate(npcChatPrefab, npcChatParent, false);

                // Remove does nothing if the named spawn point was not tagged NPCSpawnPoint.
                if (spawnPoint) spawnPoints.Remove(spawnPoint.gameObject);
                handler.NPCData = npc;
                
                chatHandler.SetNPCData(npc, handler.npcModel);
                npcChats.Add(npc.name, chatHandler);
                
                // Path is a comma-separated list of scene object names, for example "Gate, Well".
                // Each name is trimmed, unknown names are skipped, and the pathfinder turns the
                // found stops into the route the NPC walks.
                if (!npc.Path.IsNullOrEmpty())
                {
                    string[] path = npc.Path.Split(',');

                    List<Vector3> positions = new ();
                    foreach (string t in path)
                    {
                        GameObject stop = GameObject.Find(t.Trim());
                        if (stop != null)
                        {
                            positions.Add(stop.transform.position);
                        }
                    }
                    
                    List<Vector3> pathfinding = handler.movementHandler.Pathfinder.CalculatePath(positions.ToArray());
                    
                    handler.movementHandler.SetPath(pathfinding.ToArray());
                }
                
                // This stores the handler's NPCData, which is the record the events later replace
                // by name.
                this.npcs.Add(npc.name, handler.NPCData);
            }
            
            // Extra NPCs
            for (int i = 0; i < QolOptions.i.StressTestingNPC; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // inside the list while it has items.
                GameObject spawnPointObj = spawnPoints[Random.Range(0, spawnPoints.Count)];
                Transform spawnPoint = spawnPointObj?.transform;
                if (spawnPoint == null) continue;
                
                NPC npc = ItemDatabase.GetRandomNPCData();
                
                NPCHandler handler = Instantiate(npcPrefab, spawnPoint.position, Quaternion.identity, npcParent);
                NPCChatPanelHandler chatHandler = Instantiate(npcChatPrefab, npcChatParent, false);

                // The point is taken out of the pool so no later extra spawns on it.
                spawnPoints.Remove(spawnPointObj);
                handler.NPCData = npc;
                // Extras are named by their loop index ("Extra NPC 0", "Extra NPC 1"), which keeps
                // their names apart from one another.
                handler.NPCData.name = "Extra NPC " + i;
                
                chatHandler.SetNPCData(npc, handler.npcModel);
                npcChats.Add(npc.name, chatHandler);

                // Each extra consumes its spawn point plus up to five more as waypoints. With 10
                // free points, the first extra uses 6, the second uses the remaining 4, and after
                // that the pool is empty.
                List<Vector3> positions = new ();
                for (int j = 0; j < 5; j++)
                {
                    if (spawnPoints.Count == 0) break;
                    
                    int index = Random.Range(0, spawnPoints.Count);
                    positions.Add(spawnPoints[index].transform.position);
                    spawnPoints.RemoveAt(index);
                }
                
                // An extra that found no waypoints gets no path.
                if (positions.Count > 0)
                {
                    List<Vector3> pathfinding = handler.movementHandler.Pathfinder.CalculatePath(positions.ToArray());
                    handler.movementHandler.SetPath(pathfinding.ToArray());
                }

                this.npcs.Add(npc.name, handler.NPCData);
            }
        }
        
        /// <summary>
        /// Slot 0 holds an EventCodes value as an int; the payload starts at slot 1.
        /// </summary>
        public void OnNPCChatEventReceived(object[] photonEvent)
        {
            if (photonEvent.Length == 0) return;
            
            switch ((int)photonEvent[0])
            {
                case EventCodes.EnableNPCs:
                    OnSpawnNPCs((string)photonEvent[1]);
                    break;
                case EventCodes.NPCBubbleMessage:
                {
                    NPC data = (NPC)photonEvent[1];
                    // The NPC's scene object is found by the NPC's name. If it is missing or has
                    // no NPCHandler, neither the bubble nor the stored record changes.
                    GameObject npcChat = GameObject.Find(data.name);
                    if (npcChat && npcChat.TryGetComponent(out NPCHandler npcHandler))
                    {
                        npcHandler.TriggerBubbleMessage(data.Message);
                        npcs[data.name] = data;
                    }
                    break;
                }
                case EventCodes.NPCSendMessage:
                {
                    NPC data = (NPC)photonEvent[1];
                    if (npcChats.TryGetValue(data.name, out NPCChatPanelHandler npcChat))
                    {
                        npcs[data.name] = data;
                        // The second argument is true when the NPC offers no options.
                        npcChat.StreamNPCChatMessage(data, data.Options == null ||
                                                           data.Options.Length == 0);
                    }
                    break;
                }
                case EventCodes.NPCChatState:
                {
                    string _name = (string)photonEvent[1];
                    if (!npcChats.TryGetValue(_name, out NPCChatPanelHandler npcChat)) return;

                    // The new state is written onto the panel's own model, and that model then
                    // becomes the stored record.
                    NPC data = npcChat.GetModel();
                    data.State = (ENPCChatState)photonEvent[2];

                    npcs[data.name] = data;
                    
                    // Only COMPLETED ends the chat and closes its panel; other states just update
                    // the record.
                    if (data.State == ENPCChatState.COMPLETED)
                    {
                        npcChat.EndChat();
                        npcChat.ClosePanel();
                    }
                    break;
                }
                case EventCodes.NPCCreateNickname:
                    OnNPCCreateNickname(photonEvent);
                    break;
                case EventCodes.NPCFeedback:
                    OnNPCFeedback(photonEvent);
                    break;
            }
        }

        /// <summary>
        /// Slot 0 is an ENPCChatAction and slot 1 an NPC name. Only SET_CHAT checks that the name
        /// is registered; the other actions index the dictionary directly, which throws
        /// KeyNotFoundException for an unknown name.
        /// </summary>
        public void OnEnableNPCChat(object[] data)
        {
            if (data.Length == 0) return;

            switch ((ENPCChatAction)data[0])
            {
                case ENPCChatAction.SET_CHAT:
                {
                    string npcName = (string)data[1];
                    if (!npcChats.ContainsKey(npcName)) break;
                    
                    ENPCChatState _state = (ENPCChatState)data[2];
                    NPC data1 = npcChats[npcName].GetModel();
                    data1.State = _state;
                    
                    npcs[data1.name] = data1;

                    npcChats[npcName].SetState(data1.State);
                    break;
                }
                case ENPCChatAction.OPEN_CHAT:
                    // The panel opens only if the NPC interaction slot can be taken.
                    if (ClientSend.OverrideInteraction(EInteractionSlot.NPC))
                        npcChats[(string)data[1]].SetActive();

                    break;
                case ENPCChatAction.CHOOSE_OPTION:
                    // Slot 2 is the index of the chosen option.
                    npcChats[(string)data[1]].ChooseOption((int)data[2]);
                    break;
                case ENPCChatAction.CLOSE_CHAT:
                    npcChats[(string)data[1]].ClosePanel();
                    break;
            }
        }

        public void OnNPCCreateNickname(object[] data)
        {
            // The payload holds the NPC in slot 1, the chosen name in slot 2 and the pronoun value
            // in slot 3; shorter payloads are ignored.
            if (data.Length < 4) return;

            NPC model = (NPC) data[1];
            string chosenName = (string) data[2];
            int pronounValue = (int) data[3];

            GameObject npcChat = GameObject.Find(model.name);
            // The panel is updated only when the NPC's scene object exists.
            if (npcChat)
            {
                if (npcChat.TryGetComponent(out NPCHandler npcHandler)) npcHandler.TriggerBubbleMessage(chosenName);
                if (npcChats.TryGetValue(model.name, out NPCChatPanelHandler npcChatPanel)) npcChatPanel.CreateNickname(chosenName, pronounValue);
            }
        }

        public void OnNPCFeedback(object[] data)
        {
            NPC model = (NPC) data[1];
            GameObject npcChat = GameObject.Find(model.name);
            if (npcChat && npcChat.TryGetComponent(out NPCHandler npcHandler))
            {
                npcHandler.TriggerBubbleMessage(model.Feedback);
                npcs[model.name] = model;
            }

            // The panel streams the feedback even when the NPC's scene object was not found.
            if (npcChats.TryGetValue(model.name, out NPCChatPanelHandler npcChatPanel))
                npcChatPanel.StreamNPCFeedback(model.Feedback);
        }

        public List<NPC> GetNPCData()
        {
            // Returns a new list, so callers cannot change the dictionary through it.
            return new (npcs.Values);
        }

        /// <summary>
        /// Handlers and panels are found in the scene rather than through the dictionaries, so ones
        /// that were never registered are destroyed too.
        /// </summary>
        public void ClearAllNPCs()
        {
            npcChats.Clear();
            npcs.Clear();
            
            NPCHandler[] handlers = FindObjectsOfType<NPCHandler>();
            foreach (NPCHandler npcHandler in handlers)
            {
                Destroy(npcHandler.gameObject);
            }
            
            NPCChatPanelHandler[] chats = FindObjectsOfType<NPCChatPanelHandler>();
            foreach (NPCChatPanelHandler npcChat in chats)
            {
                Destroy(npcChat.gameObject);
            }
        }

        public bool IsChatOpen()
        {
            // The open chat is the one named by the local player's FollowingPlayer. It counts as
            // open only if that panel is registered and active itself.
            return npcChats.ContainsKey(ClientSend.LocalPlayer.FollowingPlayer)
                   && npcChats[ClientSend.LocalPlayer.FollowingPlayer].gameObject.activeSelf;
        }

        public void CloseAllChats()
        {
            // Every panel is closed and its model is reset to READY, and that model becomes the
            // stored record.
            foreach (NPCChatPanelHandler npcChat in npcChats.Values)
            {
                npcChat.ClosePanel();
                
                NPC data = npcChat.GetModel();
                data.State = ENPCChatState.READY;
                
                npcs[data.name] = data;
            }
        }
        
        public void SendNPCChatMessageEvent(string npc, string message)
        {
            // The NPCChatState code carries an ENPCChatAction in slot 0, followed by the NPC name
            // and the message. All of these senders use the unreliable channel.
            int photonEvent = EventCodes.NPCChatState;

            object[] npcData = {
                (int)ENPCChatAction.PLAYER_DIALOGUE,
                npc,
                message
            };

            GameManager.Instance.SEND_EventUnreliable(photonEvent, npcData);
        }
        
        public void SendOpenedNPCChatEvent(string npc, bool opened)
        {
            int photonEvent = EventCodes.NPCChatState;

            object[] npcData = {
                opened ? (int)ENPCChatAction.OPEN_CHAT : (int)ENPCChatAction.CLOSE_CHAT,
                npc
            };

            GameManager.Instance.SEND_EventUnreliable(photonEvent, npcData);
        }
        
        public void SendNPCConversationEndedEvent(string npc)
        {
            int photonEvent = EventCodes.NPCChatState;

            object[] npcData = {
                (int)ENPCChatAction.END_CHAT,
                npc
            };

            GameManager.Instance.SEND_EventUnreliable(photonEvent, npcData);
        }

        public void SendNPCCreateNicknameEvent(string npc, string chosenName, int pronounValue)
        {
            int photonEvent = EventCodes.NPCCreateNickname;

            // -1 fills slot 0 so that the name, chosen name and pronoun sit at indexes 1 to 3,
            // matching OnNPCCreateNickname's reads and its check for at least four entries.
            object[] npcData = {
                -1,
                npc,
                chosenName,
                pronounValue
            };

            GameManager.Instance.SEND_EventUnreliable(photonEvent, npcData);
        }

        public void SendNPCFeedbackEvent(string npc, string feedback)
        {
            int photonEvent = EventCodes.NPCFeedback;

            // null fills slot 0, which keeps the NPC name in slot 1 and the feedback in slot 2.
            object[] npcData = {
                null,
                npc,
                feedback
            };

            GameManager.Instance.SEND_EventUnreliable(photonEvent, npcData);
        }
    }
}
