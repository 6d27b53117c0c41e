using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Tests
{
    /// <summary>UI prefabs as the scenes hold them, with their serialized parts set.</summary>
    static class UIParts
    {
        /// <summary>
        /// An inactive object holding T; each unset part it names (an object, an engine component, one of the
        /// game's components, filled the same way two levels deep) is a child of its own, and its unset lists
        /// are empty. Activate it to start it.
        /// </summary>
        public static T Prefab<T>(string name) where T : Component
        {
            var go = Frames.Inactive(name);
            go.AddComponent<RectTransform>();
            var component = go.AddComponent<T>();
            Fill(component, 0);
            return component;
        }

        private static void Fill(Component component, int depth)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only what Unity serializes (public or [SerializeField]) is loaded from the prefab.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsNotSerialized) continue;
                    object value = field.GetValue(component);
                    if (value != null && !(value is UnityEngine.Object o && !o)) continue;
                    Type partType = field.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : field.FieldType;
                    if (partType == typeof(GameObject) || IsEnginePart(partType) || depth < 2 && IsGamePart(partType))
                    {
                        var part = new GameObject(field.Name, typeof(RectTransform));
                        part.transform.SetParent(component.transform);
                        if (partType == typeof(GameObject)) field.SetValue(component, part);
                        else if (partType == typeof(Transform) || partType == typeof(RectTransform)) field.SetValue(component, part.transform);
                        else
                        {
                            var added = part.AddComponent(partType);
                            field.SetValue(component, added);
                            if (IsGamePart(partType)) Fill(added, depth + 1);
                        }
                    }
                    else if (field.FieldType.IsArray)
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    else if (typeof(IEnumerable).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(string) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            if (component is ModularUIButtonHandler modular)
                modular.colorLibrary = new[] { Color.white, Color.white, Color.white, Color.white, Color.white };
        }

        private static bool IsEnginePart(Type type) =>
            typeof(Component).IsAssignableFrom(type) && !type.IsAbstract &&
            ((type.Namespace ?? "").StartsWith("UnityEngine") || (type.Namespace ?? "").StartsWith("TMPro"));

        /// <summary>One of the game's components, but not a scene-wide one (reached through a static instance).</summary>
        private static bool IsGamePart(Type type) =>
            typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(ModularUIButtonHandler).Assembly &&
            Array.TrueForAll(new[] { "Instance", "instance", "I", "Ins" }, n =>
                type.GetProperty(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy) == null &&
                type.GetField(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy) == null);

        /// <summary>A modular button: its button, its images and text as children, its five theme colours.</summary>
        public static ModularUIButtonHandler ModularButton(string name)
        {
            var handler = Prefab<ModularUIButtonHandler>(name);
            handler.gameObject.SetActive(true);
            return handler;
        }
    }
}
