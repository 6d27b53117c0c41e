using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit.Sdk;

// The engine's objects, clock mode and network room are static: what one test leaves there reaches the next one.
[assembly: Tests.CleanEngine]

namespace Tests
{
    /// <summary>After each test, destroys the objects it left, forgets them in static fields and leaves its room.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class CleanEngineAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
            // A singleton's static instance (Singleton<T>.instance, FirebaseAPIsHandler.instance...) left on a destroyed
            // object is no C# null: `??` and `is null` would hand the next test the dead one, as in a fresh start it is null.
            foreach (FieldInfo field in ObjectStatics())
                if (field.GetValue(null) is UnityEngine.Object o && !o) field.SetValue(null, null);
            EngineLoop.RealTime = false;
            if (PhotonNetwork.InRoom) PhotonNetwork.LeaveRoom();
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
