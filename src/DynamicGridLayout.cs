/*
 * Once, at Start, resizes grid cells so columnCount columns fit the RectTransform's width, keeping
 * the cell height.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class DynamicGridLayout : MonoBehaviour
{
    [SerializeField] private int columnCount = 4;

    private void Start() {
        GridLayoutGroup myGridLayout = gameObject.GetComponent<GridLayoutGroup>();
        float width = gameObject.GetComponent<RectTransform>().rect.width;
        // E.g. width 400, 4 columns and spacing 10 give 400/4 - 10 = 90.
        Vector2 cellSize = new Vector2(width / columnCount - myGridLayout.spacing.x, myGridLayout.cellSize.y);

        myGridLayout.cellSize = cellSize;
    }
}
