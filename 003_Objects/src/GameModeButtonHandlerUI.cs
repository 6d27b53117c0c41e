/*
 * Unity component, also run in edit mode, for a game-mode button. It holds serialized references
 * to an icon, a toggle and a game mode value, and SelectButton shows or hides its selection image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GameModeButtonHandlerUI : MonoBehaviour
{
    [SerializeField] 
    private Image icon;
    
    [SerializeField] 
    private Image selected;

    [SerializeField]private Toggle toggle;
    [SerializeField] private EGameMode gameMode;
    public bool hideButton;
    
    void Update()
    {
    }
    
    public void SelectButton(bool status)
    {
        selected.enabled = status;
    }
}
