using UnityEngine;

/// <summary>Marks the imported supply panel: it checks the Nonary station's triggers instead of the shark depths'.</summary>
public class GrabMedicalSupplies_Import : MonoBehaviour
{
}
