using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// What the mortician's forensics do to a body: spotlight it, show it in a player's colour,
    /// outline it, and put it back as it was.
    /// </summary>
    public partial class BodyHandler
    {
        /// <summary>The id of the player the body is of, and of the player it belongs to (the same player).</summary>
        public string PlayerId => bodyUserId;
        public string ParentId => bodyUserId;

        /// <summary>Whether the body is under the forensics' spotlight.</summary>
        public bool isTarget;

        public Color outlineColor = Color.black;
        public bool lowerOpacity;
        public bool revertLower;

        /// <summary>Whether the forensics changed the body's colour (and by the material's colours).</summary>
        public bool modifiedColor;
        public MaterialColor currBodyColor;
        public bool modifiedByISH;

        /// <summary>The player whose colour the body shows; null for its own.</summary>
        public PlayableEntity ColorSource { get; private set; }

        private SpriteRenderer BodyRenderer => bodyRenderer != null ? bodyRenderer : GetComponentInChildren<SpriteRenderer>();

        public void SetSpot() => isTarget = true;

        /// <summary>Shows the body in the player's colour.</summary>
        public void SetColor(PlayableEntity source) => ColorSource = source;

        public void RevertOutfit() => ColorSource = null;

        /// <summary>Draws the body with the players' material again.</summary>
        public void SetColorMat()
        {
            if (BodyRenderer != null) BodyRenderer.material = HatManager.Instance.PlayerMaterial;
        }

        /// <summary>Draws the body with its renderer's own shader again.</summary>
        public void SetMatToShader()
        {
            if (BodyRenderer != null && BodyRenderer.material != null)
                BodyRenderer.material = new Material(BodyRenderer.material.shader);
        }

        public void RevertOpacity()
        {
            if (BodyRenderer == null) return;
            var color = BodyRenderer.color;
            color.a = 1f;
            BodyRenderer.color = color;
            lowerOpacity = false;
        }

        /// <summary>Puts the body back as it was before the forensics.</summary>
        public void RevertHandler()
        {
            RevertOutfit();
            RevertOpacity();
            isTarget = false;
            modifiedColor = false;
            currBodyColor = null;
        }
    }
}
