using UnityEngine;

/// <summary>
/// A spot holding a food: the food's kind, and the food (its first child).
/// </summary>
public class MayanFoodHolder : MonoBehaviour
{
    public int GetFoodType()
    {
        GameObject food = GetFood();
        return food != null && food.TryGetComponent(out MayanFood mayanFood) ? mayanFood.foodIndex : -1;
    }

    public GameObject GetFood() => transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
}
