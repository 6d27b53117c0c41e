/*
 * Applies device-specific padding, cell size and spacing to the GridLayoutGroup on the same object
 * once, at Start, using entries whose deviceType equals the current device type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdjustGridLayoutGroup : MonoBehaviour
{
    public AdjustGridLayoutGroup.GridAdjustment[] gridAdjustments;

    private GridLayoutGroup gridLayoutGroup;

    private void Start()
    {
        // This loop only checks whether any entry matches; if none does, the grid is left
        // untouched and its component is never fetched.
        foreach (AdjustGridLayoutGroup.GridAdjustment gridAdjustment in this.gridAdjustments)
        {
            if (gridAdjustment.deviceType == Utilities.Platforms.CurrentDeviceType())
            {
                this.Adjust();
                return;
            }
        }
    }

    private void Adjust()
    {
        this.gridLayoutGroup = base.GetComponent<GridLayoutGroup>();
        // Every matching entry is applied in order, so when there are duplicates the last one
        // wins.
        foreach (AdjustGridLayoutGroup.GridAdjustment gridAdjustment in this.gridAdjustments)
        {
            if (gridAdjustment.deviceType == Utilities.Platforms.CurrentDeviceType())
            {
                this.gridLayoutGroup.padding = gridAdjustment.padding;
                this.gridLayoutGroup.cellSize = gridAdjustment.size;
                this.gridLayoutGroup.spacing = gridAdjustment.spacing;
            }
        }
    }

    [Serializable]
    public class GridAdjustment
    {
        public DeviceType deviceType;

        public RectOffset padding;

        public Vector2 size;

        public Vector2 spacing;
    }
}
