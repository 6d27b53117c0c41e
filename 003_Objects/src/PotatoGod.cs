/*
 * A component with two no-op public methods and two serialized boolean flags.
 */
using UnityEngine;
using UnityEngine.Serialization;
public class PotatoGod : MonoBehaviour
{
    public void PlaySnore() { }
    
    [SerializeField] private bool isPoo;
    [SerializeField] private bool isPee;
    
    public void PlayMaD() { }
}
