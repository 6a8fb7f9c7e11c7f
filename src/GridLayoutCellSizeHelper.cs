/*
 * Each frame, resizes the grid cells so that exactly the configured rows and columns, plus the
 * spacing between them, fill this object's rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Automatically calculates the cell size of a grid layout group to fit a fixed number of rows and columns.
    /// </summary>
    [RequireComponent(typeof(GridLayoutGroup))]
    public class GridLayoutCellSizeHelper : MonoBehaviour
    {
        [SerializeField] [HideInInspector] private GridLayoutGroup gridLayoutGroup;
        [SerializeField] [HideInInspector] private RectTransform rectTransform;
    
        [SerializeField] [Min(1)] private int rows = 2;
        [SerializeField] [Min(1)] private int columns = 2;

        private void Update()
        {
            var rect = rectTransform.rect;
            var spacing = gridLayoutGroup.spacing;
        
            var spacingAndSizeOccupiedByRows = (rows - 1) * spacing.y;
            // Example: a height of 220 with spacing.y of 20 and 2 rows gives (220 - 20) / 2 = 100
            // per row; a rect smaller than the total spacing yields a negative size.
            var rowHeight = (rect.height - spacingAndSizeOccupiedByRows) / rows;
        
            var spacingAndSizeOccupiedByColumns = (columns - 1) * spacing.x;
            var columnWidth = (rect.width - spacingAndSizeOccupiedByColumns) / columns;
        
            gridLayoutGroup.cellSize = new Vector2(columnWidth, rowHeight);
        }

        private void OnValidate()
        {
            // Both references are found here when inspector values change and are serialized, so
            // Update only reads them and does no lookup of its own.
            gridLayoutGroup = GetComponent<GridLayoutGroup>();
            rectTransform = gridLayoutGroup.transform as RectTransform;
        }
    }
}
