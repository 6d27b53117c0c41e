/*
 * Stores a serialized chest id on a component and has no behaviour.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class ChestButton : MonoBehaviour
{
    [SerializeField] private int ChestId;
}
