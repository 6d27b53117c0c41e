/*
 * A component whose two public methods, PlaySnore and PlayMad, do nothing.
 */
using UnityEngine;
using UnityEngine.Serialization;
public class PootatoGod : MonoBehaviour
{
    public void PlaySnore() { }
    
    public void PlayMad() { }
}
