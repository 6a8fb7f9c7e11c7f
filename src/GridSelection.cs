/*
 * Arranges the active children of this object into a grid of Selectables and wires explicit
 * navigation between them, with four outer Selectables at the edges. Refresh counts the active
 * children, and with two or more it waits one frame before SetupGrid runs. SetupGrid reads the
 * column count from the laid-out positions and fills the jagged selectables array row by row. It
 * then sets each cell's Navigation, points the outer Selectables back into the grid and attaches a
 * SelectOnEnable to the first cell. The grid is rebuilt only when Refresh is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.Buttons;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class GridSelection : MonoBehaviour
    {
        /// <summary>
        /// Handed to each cell's SelectOtherOnClick component during setup; the array starts with
        /// one empty slot.
        /// </summary>
        [SerializeField]
        private Selectable[] selectOnClick = new Selectable[1];

        [SerializeField] private Selectable selectOnLeft;
        [SerializeField] private Selectable selectOnRight;
        [SerializeField] private Selectable selectOnUp;
        [SerializeField] private Selectable selectOnDown;
        /// <summary>
        /// Set by Refresh and set again by SetupGrid; the X, Y and Width helpers read it.
        /// </summary>
        private int childCount;

        /// <summary>
        /// Rows from top to bottom; every row has cols entries except the last, which holds the
        /// remainder.
        /// </summary>
        private Selectable[][] selectables;

        private SelectOnEnable firstSelect;

        /// <summary>
        /// An empty array with no active children, a one-cell row with one child, and otherwise
        /// filled one frame after Refresh.
        /// </summary>
        public Selectable[][] Selectables => selectables;

        /// <summary>
        /// Turns back on the SelectOnEnable that SelectFirst added and disabled; it is null until a
        /// grid of at least two cells has been built.
        /// </summary>
        private void OnDisable()
        {
            if (firstSelect != null)
            {
                firstSelect.enabled = true;
            }
        }

        public void Refresh()
        {
            // Only active children count, here and in SetupGrid.
            childCount = 0;
            foreach (Transform trans in transform)
            {
                if (trans.gameObject.activeSelf)
                {
                    childCount++;
                }
            }

            if (childCount < 1)
            {
                selectables = new Selectable[0][];
                Debug.LogWarning($"GridSelection on {name} has no children.");
            }
            else if (childCount < 2)
            {
                // With a single child, no navigation is set up, so that child's Navigation stays
                // as it was.
                selectables = new[] { new[] { GetComponentInChildren<Selectable>() } };
                Debug.LogWarning($"GridSelection on {name} only has one child.");
            }
            else
            {
                StartCoroutine(SetupDelayed());
            }
        }

        // is done in a coroutine to wait for a pass of the LayoutGroup
        private IEnumerator SetupDelayed()
        {
            yield return null;
            SetupGrid();
        }

        private void SetupGrid()
        {
            // The cells are the active children in sibling order, counted again as a frame has passed.
            List<Transform> children = transform.Cast<Transform>().Where(child => child.gameObject.activeSelf).ToList();
            childCount = children.Count;

            // Children are taken to run left to right and then wrap. The first child whose x is
            // not to the right of the first child starts the second row. With x positions 0, 100,
            // 200, 0 and 100, the loop stops at i = 3, so cols = 3 and rows = ceil(5 / 3) = 2.
            Transform firstChild = children[0];
            Transform nextChildLeftOfFirst = firstChild;
            int i = 0;
            // If no cell wraps, i ends at childCount and the grid is one row wide.
            while (++i < childCount)
            {
                nextChildLeftOfFirst = children[i];
                if (nextChildLeftOfFirst.localPosition.x <= firstChild.localPosition.x)
                {
                    break;
                }
            }

            int cols = i;
            int rows = Mathf.CeilToInt(childCount / (float)cols);

            // Gives each cell explicit navigation to its neighbours inside the grid. Cells on the
            // first row, the last row, the first column and at the end of their own row instead
            // point to the matching outer Selectable, which may be null.
            void SetupGridNavigation()
            {
                for (i = 0; i < childCount; i++)
                {
                    var nav = new Navigation { mode = Navigation.Mode.Explicit };

                    // up
                    if (Y(i) > 0)
                    {
                        nav.selectOnUp = selectables[Y(i) - 1][X(i)];
                    }
                    else if (Y(i) == 0)
                    {
                        nav.selectOnUp = selectOnUp;
                    }

                    // down
                    if (Y(i) < rows - 1)
                    {
                        // The column is clamped to the width of the row below. With 7 cells in 3
                        // columns, cell 4 (row 1, column 1) sees Width(7) = 1 and goes down to row
                        // 2, column 0.
                        nav.selectOnDown = selectables[Y(i) + 1][Mathf.Min(X(i), Width(i + cols) - 1)];
                    }
                    else if (Y(i) == rows - 1)
                    {
                        nav.selectOnDown = selectOnDown;
                    }

                    // left
                    if (X(i) > 0)
                    {
                        nav.selectOnLeft = selectables[Y(i)][X(i) - 1];
                    }
                    else if (X(i) == 0)
                    {
                        nav.selectOnLeft = selectOnLeft;
                    }

                    // right
                    if (X(i) < Width(i) - 1)
                    {
                        nav.selectOnRight = selectables[Y(i)][X(i) + 1];
                    }
                    else if (X(i) == Width(i) - 1)
                    {
                        nav.selectOnRight = selectOnRight;
                    }

                    selectables[Y(i)][X(i)].navigation = nav;

                    // When selectOnClick is set, every cell must carry a SelectOtherOnClick
                    // component.
                    if (selectOnClick != null)
                    {
                        selectables[Y(i)][X(i)].GetComponent<SelectOtherOnClick>().selectables = selectOnClick;
                    }
                }
            }

            // Points the outer Selectables back into the grid: up and left lead to the first cell,
            // and down and right lead to the last cell. Each copies the existing Navigation first,
            // so its mode and other directions are kept.
            void SetupOuterNavigation()
            {
                Navigation nav = new Navigation();
                if (selectOnUp)
                {
                    nav = selectOnUp.navigation;
                    nav.selectOnDown = selectables[Y(0)][X(0)];
                    selectOnUp.navigation = nav;
                }

                if (selectOnDown)
                {
                    nav = selectOnDown.navigation;
                    nav.selectOnUp = selectables[Y(childCount - 1)][X(childCount - 1)];
                    selectOnDown.navigation = nav;
                }

                if (selectOnLeft)
                {
                    nav = selectOnLeft.navigation;
                    nav.selectOnRight = selectables[Y(0)][X(0)];
                    selectOnLeft.navigation = nav;
                }

                if (selectOnRight)
                {
                    nav = selectOnRight.navigation;
                    nav.selectOnLeft = selectables[Y(childCount - 1)][X(childCount - 1)];
                    selectOnRight.navigation = nav;
                }
            }

            // The SelectOnEnable is added once, to the cell at row 0, column 0, and left disabled
            // until OnDisable turns it on.
            void SelectFirst()
            {
                if (firstSelect == null)
                {
                    firstSelect = selectables[0][0].gameObject.AddComponent<SelectOnEnable>();
                }

                firstSelect.enabled = false;
            }

            int Y(int index) => index / cols; // y position of index in 2d space
            int X(int index) => index % cols; // x position of index in 2d space
            // With 7 cells in 3 columns, indices 0 to 5 give 3 and index 6 gives 7 - 2 * 3 = 1.
            int Width(int index) =>
                Y(index) < rows - 1
                    ? cols
                    : childCount - (rows - 1) * cols; // width of reference row such that we can safely assume Y + 1 and Y - 1 exist in array

            // Each row array is created when its column 0 is reached and sized by Width, so only
            // the last row can be shorter.
            selectables = new Selectable[rows][];
            for (i = 0; i < childCount; i++)
            {
                if (X(i) == 0)
                {
                    selectables[Y(i)] = new Selectable[Width(i)];
                }

                // The Selectable is read from the child itself, not from its descendants.
                selectables[Y(i)][X(i)] = children[i]
                    .GetComponent<Selectable>();
            }

            // Navigation needs the whole array filled first, because cells link to neighbours that
            // come later in the loop.
            SetupGridNavigation();
            SetupOuterNavigation();
            SelectFirst();
        }
    }
}
