/*
 * Gives one orbit ring a random radius and speed and a material of its own to draw with. PreLoad
 * draws the values that GetRadius and GetSpeed return, which stay zero until it runs, and writes
 * the radius and a segment count into the ring's shader. Show and Hide only switch the ring and
 * its image on and off. Box is a plain width and height pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ScanForAliens_IO
{
    [Serializable]
    public partial class Orbit
    {
        private const float CST_SEGMENT_COEFF = 0.2f;
        private const float CST_SHADER_DIVIDE = 1920f;
        private const string CST_SHADER_PARAM_RADIUS = "_Radius";
        private const string CST_SHADER_PARAM_SEGMENTS_COUNT = "_Number_of_Segments";

        [SerializeField] private Image visual;
        [SerializeField][MinMaxRange(1.0f, 500.0f)] private MinMaxRange radius;
        [SerializeField][MinMaxRange(50.0f, 200.0f)] private MinMaxRange speed;

        private float currentRadius;
        private float currentSpeed;
        private Material baseMaterial;
        private Material generatedMaterial;

        /// <summary>
        /// Draws the orbit's radius and speed from their ranges, and gives the ring its own copy of
        /// the shared material with that radius and a segment count that grows with it.
        /// </summary>
        public void PreLoad()
        {
            currentRadius = radius.GetRandomValue();
            currentSpeed = speed.GetRandomValue();
            if (visual == null)
                return;
            // The first material seen is kept, so a later PreLoad copies from it rather than from
            // the ring's earlier copy.
            baseMaterial ??= visual.material;
            generatedMaterial = baseMaterial != null ? new Material(baseMaterial) : new Material(Shader.Find("UI/Default"));
            // The shader takes the radius as a fraction of 1920: a radius of 480 gives 0.25.
            generatedMaterial.SetFloat(CST_SHADER_PARAM_RADIUS, currentRadius / CST_SHADER_DIVIDE);
            // Segments grow with the radius and never drop below one: radius 100 gives round(20) =
            // 20, while radius 1 gives round(0.2) = 0, which is raised to 1.
            generatedMaterial.SetFloat(CST_SHADER_PARAM_SEGMENTS_COUNT, Mathf.Max(1f, Mathf.Round(currentRadius * CST_SEGMENT_COEFF)));
            visual.material = generatedMaterial;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            if (visual != null)
                visual.enabled = true;
        }

        public void Hide()
        {
            if (visual != null)
                visual.enabled = false;
            gameObject.SetActive(false);
        }

        public float GetRadius() => currentRadius;

        public float GetSpeed() => currentSpeed;
    }

    [Serializable]
    public partial struct Box
    {
        public float width;
        public float height;

        public Box(float _width, float _height)
        {
            width = _width;
            height = _height;
        }
    }
}
