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
        /// An inactive object holding T, each unset engine part it names (an object, an image, a text, a
        /// layout, an animator...) a child of its own, and its unset lists empty; the game's own
        /// components it names are the caller's to set. Activate it to start it.
        /// </summary>
        public static T Prefab<T>(string name) where T : Component
        {
            var go = Frames.Inactive(name);
            var component = go.AddComponent<T>();
            for (Type type = typeof(T); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) != null && !(field.GetValue(component) is UnityEngine.Object o && !o)) continue;
                    if (IsPart(field.FieldType))
                    {
                        var part = new GameObject(field.Name, typeof(RectTransform));
                        part.transform.SetParent(go.transform);
                        field.SetValue(component, field.FieldType == typeof(GameObject) ? part
                            : field.FieldType == typeof(Transform) ? part.transform
                            : part.AddComponent(field.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : field.FieldType));
                    }
                    else if (field.FieldType.IsArray)
                        field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            return component;
        }

        private static bool IsPart(Type type) =>
            type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && (!type.IsAbstract || type == typeof(TMPro.TMP_Text)) &&
            (type.Namespace ?? "").StartsWith("UnityEngine") | (type.Namespace ?? "").StartsWith("TMPro");

        /// <summary>A modular button: its button, its images and text as children, its five theme colours.</summary>
        public static ModularUIButtonHandler ModularButton(string name)
        {
            var handler = Prefab<ModularUIButtonHandler>(name);
            handler.colorLibrary = new[] { Color.white, Color.white, Color.white, Color.white, Color.white };
            handler.gameObject.SetActive(true);
            return handler;
        }
    }
}
