using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit.Sdk;

// The engine's objects, clock mode and network room are static: what one test leaves there reaches the next one.
[assembly: Tests.CleanEngine]

namespace Tests
{
    /// <summary>After each test, removes the input devices it added, destroys the objects it left, loads the start scene alone, forgets them in static fields, clears its saved settings and quit request, and leaves its room.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class CleanEngineAttribute : BeforeAfterTestAttribute
    {
        /// <summary>The run's saved data (PlayerPrefs, files) goes in a folder of its own, not the one other runs and the program leave theirs in.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void OwnDataFolder()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tests-data-" + Environment.ProcessId);
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            Environment.SetEnvironmentVariable("ENGINE_PERSISTENT_DATA_PATH", folder);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { System.IO.Directory.Delete(folder, true); } catch (System.IO.IOException) { } };
        }

        public override void After(MethodInfo methodUnderTest)
        {
            // Input devices a test or the game added (the gamepad cursor's virtual mouse) go, and the machine's keyboard and
            // mouse are the current ones again: a mouse left behind would point the next tests' UI elsewhere.
            if (UnityEngine.InputSystem.Mouse.current != null)
                foreach (UnityEngine.InputSystem.InputDevice device in UnityEngine.InputSystem.InputSystem.devices)
                    if (device.name is "Keyboard" or "Mouse") device.MakeCurrent();
                    else UnityEngine.InputSystem.InputSystem.RemoveDevice(device);
            EngineLoop.RealTime = false;
            DestroyRoots();
            // Scene loads the test asked for complete now, not in the next test's first frame; then the start scene
            // alone is loaded again (a lobby or map loaded beside it would hide the next test's own).
            SceneManager.LoadScene(0);
            EngineLoop.RunFrame();
            DestroyRoots();
            // A singleton's static instance (Singleton<T>.instance, FirebaseAPIsHandler.instance...) left on a destroyed
            // object is no C# null: `??` and `is null` would hand the next test the dead one, as in a fresh start it is null.
            foreach (FieldInfo field in ObjectStatics())
                if (field.GetValue(null) is UnityEngine.Object o && !o) field.SetValue(null, null);
            // So do the playable entities listed under their ids whose objects are gone (the AIs a test's manager registered).
            foreach (string id in global::Handlers.GameHandlers.PlayerHandlers.PlayableEntity.PlayableEntities.Where(e => !e.Value).Select(e => e.Key).ToList())
                global::Handlers.GameHandlers.PlayerHandlers.PlayableEntity.PlayableEntities.Remove(id);
            PlayerPrefs.DeleteAll();
            // The player's saved data as loaded (its flight passes...) goes with the saved settings.
            PlayerDataManager.playerData = new PlayerData();
            EngineLoop.QuitRequested = false;
            if (PhotonNetwork.InRoom) PhotonNetwork.LeaveRoom();
            // The room client's room (static) outlives the client destroyed above, which would have let it go on its next frame.
            CurrentRoom.SetValue(null, null);
        }

        static readonly PropertyInfo CurrentRoom = typeof(Velnodex.RoomClient).GetProperty(nameof(Velnodex.RoomClient.CurrentRoom));

        static void DestroyRoots()
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
        }

        static int assemblyCount;
        static List<FieldInfo> statics = new List<FieldInfo>();

        /// <summary>The writable static fields of an engine object's type, in the engine's assemblies and those built on it.</summary>
        static List<FieldInfo> ObjectStatics()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == assemblyCount) return statics;
            assemblyCount = assemblies.Length;
            Assembly engine = typeof(UnityEngine.Object).Assembly;
            var types = new HashSet<Type>();
            foreach (Assembly assembly in assemblies.Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)))
            {
                Type[] declared;
                try { declared = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { declared = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in declared)
                    for (Type t = type; t != null; t = t.BaseType)
                        if (!t.ContainsGenericParameters) types.Add(t); // Singleton<VoteHandler> holds VoteHandler's instance
            }
            statics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)).ToList();
            return statics;
        }
    }
}
