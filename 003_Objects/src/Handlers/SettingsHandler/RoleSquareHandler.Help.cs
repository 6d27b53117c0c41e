using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Handlers.SettingsHandler;

/// <summary>The role's square on the help panel: its role, picture and colour, its click, and the falcon's hover.</summary>
public partial class RoleSquareHandler
{
    public UnityEvent onRoleEvent = new UnityEvent();
    [SerializeField] private GameObject falconHoverable;

    public void SetupRole(RoleType type, Sprite sprite, Color color)
    {
        role = type;
        if (icon != null)
        {
            icon.sprite = sprite;
            icon.color = color;
        }
    }

    /// <summary>The falcon's hover stays hidden.</summary>
    public void HideFalconHoverable()
    {
        if (falconHoverable != null)
            falconHoverable.SetActive(false);
    }

    public void CallEvent() => onRoleEvent.Invoke();

    /// <summary>A click on the square opens its role (its info button).</summary>
    public void PointerClick(PointerEventData eventData)
    {
        if (i != null)
            i.onClick.Invoke();
    }
}
