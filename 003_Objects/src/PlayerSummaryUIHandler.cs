/*
 * Only stores public references, two text labels, two game objects, a game object array and five
 * images, and has no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSummaryUIHandler : MonoBehaviour
{
    public TextMeshProUGUI playerName;
    public TextMeshProUGUI playerRole;
    public GameObject deadBodyImage;
    public GameObject dcBodyImage;
    public GameObject[] awards;
    public Image hat;
    public Image clothes;
    public Image bits;
    public Image eyes;
    public Image body;
}
