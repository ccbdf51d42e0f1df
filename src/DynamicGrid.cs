/*
 * Each frame, resizes grid cells so that col by row cells fill the panel, e.g. 600×400 with 3
 * columns and 2 rows gives 200×200 cells.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGrid : MonoBehaviour
{
    public int col;
    public int row;

    private RectTransform parent;
    private GridLayoutGroup grid;

    void Start()
    {
        parent = gameObject.GetComponent<RectTransform>();
        grid = gameObject.GetComponent<GridLayoutGroup>();
    }

    void Update()
    {
        grid.cellSize = new Vector2(parent.rect.width  / col, parent.rect.height/ row);
    }
}
