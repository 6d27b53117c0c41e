using System;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace Tests
{
    /// <summary>The parts a prefab holds: each unset serialized object of the engine's kinds gets a child that holds it.</summary>
    static class Parts
    {
        /// <summary>Gives every empty serialized GameObject or engine component field (of the class and its game bases) a child object of the field's name.</summary>
        public static T Fill<T>(T target) where T : Component
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    Type kind = field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType;
                    bool engine = kind.Namespace != null && (kind.Namespace.StartsWith("UnityEngine") || kind.Namespace == "TMPro");
                    if (!engine || kind.IsAbstract || field.GetValue(target) as UnityEngine.Object != null) continue;
                    if (kind == typeof(GameObject)) field.SetValue(target, Child(target, field.Name));
                    else if (kind == typeof(Transform)) field.SetValue(target, Child(target, field.Name).transform);
                    else if (kind == typeof(RectTransform)) field.SetValue(target, Child(target, field.Name).AddComponent<RectTransform>());
                    else if (typeof(Component).IsAssignableFrom(kind))
                    {
                        GameObject child = Child(target, field.Name);
                        // UI parts lay out in a rectangle, as Unity's UI components require.
                        if (kind.Namespace == "UnityEngine.UI" || kind.Namespace == "TMPro") child.AddComponent<RectTransform>();
                        field.SetValue(target, child.AddComponent(kind));
                    }
                }
            return target;
        }

        /// <summary>Gives the component's serialized lists and arrays that are unset an empty one, as Unity's loading does.</summary>
        public static T Lists<T>(T target) where T : Component
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
                    if (!serialized || field.GetValue(target) != null) continue;
                    if (field.FieldType.IsArray) field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                        field.SetValue(target, Activator.CreateInstance(field.FieldType));
                }
            return target;
        }

        public static GameObject Child(Component parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>
        /// The scene's player input with the task panels' gamepad actions (as the game's action asset names them), on
        /// an object of its own: destroy it after.
        /// </summary>
        public static UnityEngine.InputSystem.PlayerInput TaskInput()
        {
            var go = new GameObject("player input");
            go.SetActive(false);
            var input = go.AddComponent<UnityEngine.InputSystem.PlayerInput>();
            input.actions = UnityEngine.InputSystem.InputActionAsset.FromJson(@"{""maps"":[{""name"":""Task"",""actions"":[
                {""name"":""DPad"",""type"":""Value""},{""name"":""Nav"",""type"":""Value""},{""name"":""Use"",""type"":""Button""},
                {""name"":""RotateRigth"",""type"":""Value""},{""name"":""Close"",""type"":""Button""}],""bindings"":[
                {""path"":""<Gamepad>/dpad"",""action"":""DPad""},{""path"":""<Gamepad>/leftStick"",""action"":""Nav""},
                {""path"":""<Gamepad>/buttonSouth"",""action"":""Use""},{""path"":""<Gamepad>/rightStick"",""action"":""RotateRigth""},
                {""path"":""<Gamepad>/buttonEast"",""action"":""Close""}]}]}");
            input.defaultActionMap = "Task";
            go.SetActive(true);
            return input;
        }

        /// <summary>A blank picture of the size (missing art).</summary>
        public static Sprite Picture(int width = 4, int height = 4) => Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }
}
