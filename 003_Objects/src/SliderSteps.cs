using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// A slider limited to a list of values: its value snaps to the nearest one.
/// </summary>
public static class SliderSteps
{
    private static readonly Dictionary<Slider, List<int>> steps = new Dictionary<Slider, List<int>>();

    /// <summary>Limits the slider to the values (null: any value again), snapping it without notifying.</summary>
    public static void SetListWithoutNotify(this Slider slider, List<int> values)
    {
        if (values == null || values.Count == 0)
        {
            steps.Remove(slider);
            return;
        }
        if (!steps.ContainsKey(slider)) slider.onValueChanged.AddListener(_ => Snap(slider));
        steps[slider] = values;
        Snap(slider);
    }

    private static void Snap(Slider slider)
    {
        if (!steps.TryGetValue(slider, out List<int> values)) return;
        int nearest = values[0];
        foreach (int value in values)
            if (System.Math.Abs(value - slider.value) < System.Math.Abs(nearest - slider.value)) nearest = value;
        if (nearest != slider.value) slider.SetValueWithoutNotify(nearest);
    }
}
