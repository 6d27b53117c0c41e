using System.Collections.Generic;
using System.Linq;
using Objects.UI;
using TMPro;
using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>The map panel's room label, the rooms it can name, and closing the panel.</summary>
    public partial class UIMapHandler
    {
        [SerializeField] private TextMeshProUGUI roomText;

        /// <summary>Each room of the map, by its location name, at its place in the world.</summary>
        public List<(string, Vector2)> roomTexts =>
            MapRoom.All.Select(room => (room.location, (Vector2)room.transform.position)).ToList();

        public void SetRoomText(string text)
        {
            if (roomText != null)
                roomText.text = text;
        }

        public void ClosePanel() => gameObject.SetActive(false);
    }
}
