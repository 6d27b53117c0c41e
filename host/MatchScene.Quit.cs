using System;
using System.Reflection;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using Handlers.GameHandlers.TransitionHandlers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>
        /// The carnival's parts read as a player quits or dies and as the scene goes: the rabbit ticket sabotage's
        /// transition, and the rollercoaster's carts (whose layers the ride sets back as it goes).
        /// </summary>
        static void QuitParts(CarnivalManager carnival, GameObject panels, RollercoasterMapFeature ride)
        {
            RabbitTransition(carnival, panels);
            Type cartType = typeof(RollercoasterMapFeature).GetField("carts", BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType();
            Array carts = Array.CreateInstance(cartType, StartSettings.RollercoasterCarts);
            // The carts stand on the map apart from the ride (they are still there while the ride goes).
            GameObject cartsRoot = Root("Rollercoaster Carts");
            for (int i = 0; i < carts.Length; i++)
            {
                object cart = Activator.CreateInstance(cartType);
                foreach (string part in new[] { "cart", "cartMask" })
                {
                    GeeseVisibilityHandler visibility = Child<GeeseVisibilityHandler>(cartsRoot, $"Cart {i + 1} {part}");
                    visibility.bodyRenderer = Child<SpriteRenderer>(visibility.gameObject, "Body");
                    visibility.playerPartRenderer = Child<SpriteRenderer>(visibility.gameObject, "Player Part");
                    visibility.frontLayer = Child<SpriteRenderer>(visibility.gameObject, "Front");
                    visibility.backLayer = Child<SpriteRenderer>(visibility.gameObject, "Back");
                    Set(cart, part, visibility.gameObject);
                }
                carts.SetValue(cart, i);
            }
            Set(ride, "carts", carts);
        }

        /// <summary>
        /// The carnival's rabbit ticket sabotage transition, which its manager asks about on a player's quit or death
        /// (whether the player is in it): hidden until the sabotage opens it, with its wheel and spin, its two player cards
        /// (body, eyes, hat, clothes) and the player's name.
        /// </summary>
        static void RabbitTransition(CarnivalManager carnival, GameObject panels)
        {
            RabbitTicketSabotageTransition transition = Graphic<RabbitTicketSabotageTransition>(panels, "Rabbit Ticket Sabotage Transition");
            transition.gameObject.SetActive(false);
            Set(transition, "wheelSpin", new VerticalWheelSpin());
            Set(transition, "spinFunction", new ExponentialSpinFunction());
            Type cardType = typeof(RabbitTicketSabotageTransition).GetField("playerCards", BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType();
            Array cards = Array.CreateInstance(cardType, 2);
            for (int i = 0; i < cards.Length; i++)
            {
                object card = Activator.CreateInstance(cardType);
                Image body = Graphic<Image>(transition.gameObject, "Card " + (i + 1));
                Set(card, "transform", body.rectTransform);
                Set(card, "body", body);
                foreach (string part in new[] { "eyes", "hat", "clothes" })
                    Set(card, part, Graphic<Image>(body.gameObject, part));
                cards.SetValue(card, i);
            }
            Set(transition, "playerCards", cards);
            Set(transition, "playerNameTitle", Graphic<TextMeshProUGUI>(transition.gameObject, "Player Name"));
            Set(carnival, "rabbitTicketSabotageTransition", transition);
        }
    }
}
