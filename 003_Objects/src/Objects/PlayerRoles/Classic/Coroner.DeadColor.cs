using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Coroner
    {
        /// <summary>
        /// Greys the dead coroner's object: the fewer extra votes remain, the fainter it shows.
        /// </summary>
        public static void ColorDead(GameObject target, int votesRemaining)
        {
            var renderer = target != null ? target.GetComponent<SpriteRenderer>() : null;
            if (renderer == null) return;
            float alpha = Mathf.Clamp01(0.25f + 0.75f * votesRemaining / MAX_EXTRA_VOTES);
            renderer.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        }
    }
}
