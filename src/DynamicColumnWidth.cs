/*
 * Each frame, sets equal horizontal and vertical grid spacing from the remainder of the panel
 * width, scaled down and offset by a minimum.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicColumnWidth : MonoBehaviour
{
    public float intencityControl;
    public float minSpacing;
    public float enlargeDuration;
    private float magicNo;

    private RectTransform parent;
    private GridLayoutGroup grid;

    void Start()
    {
        parent = gameObject.GetComponent<RectTransform>();
        grid = gameObject.GetComponent<GridLayoutGroup>();
    }

    void Update()
    {
        // The operators evaluate as ((width % enlargeDuration) / intencityControl) + minSpacing:
        // width 500, enlargeDuration 120, intencityControl 4 and minSpacing 2 give 20 / 4 + 2 = 7.
        magicNo = parent.rect.width % enlargeDuration / intencityControl + minSpacing;
        grid.spacing = new Vector2(magicNo, magicNo);
    }
}
