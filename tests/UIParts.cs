using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>UI prefabs as the scenes hold them, with their serialized parts set.</summary>
    static class UIParts
    {
        /// <summary>A modular button: its button, its images and text as children, its five theme colours.</summary>
        public static ModularUIButtonHandler ModularButton(string name)
        {
            var go = Frames.Inactive(name);
            var handler = go.AddComponent<ModularUIButtonHandler>();
            handler.button = go.AddComponent<Button>();
            handler.colorLibrary = new[] { Color.white, Color.white, Color.white, Color.white, Color.white };
            foreach (var field in typeof(ModularUIButtonHandler).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (field.FieldType == typeof(Image) || field.FieldType == typeof(TextMeshProUGUI))
                {
                    var part = new GameObject(field.Name);
                    part.transform.SetParent(go.transform);
                    field.SetValue(handler, part.AddComponent(field.FieldType));
                }
                else if (field.FieldType == typeof(GameObject[]))
                    field.SetValue(handler, new GameObject[0]);
            }
            go.SetActive(true);
            return handler;
        }
    }
}
