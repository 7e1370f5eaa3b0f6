using UnityEngine;

// Resize the parent's RectTransform based on the child's RectTransform
[ExecuteInEditMode]
public class ChildSizeFitter : MonoBehaviour {

    enum Type { Unconstrained, MinSize, PreferredSize, PreferredMinSize };
    [SerializeField] Type horizontalFit = Type.Unconstrained;
    [SerializeField] Type verticalFit = Type.Unconstrained;
    [SerializeField] Vector2 offset = Vector2.zero;
    [SerializeField] Vector2 minSize = Vector2.zero;

    RectTransform rectTransform;
    RectTransform childRectTransform;

	// Use this for initialization
	void Start () {
        rectTransform = GetComponent<RectTransform>();
        // Only the first child is followed. GetChild(0) throws if the object has no children at
        // Start.
        childRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        // The offset is added back at the end, so an axis that takes no size keeps its own.
        float x = rectTransform.sizeDelta.x - offset.x;
        float y = rectTransform.sizeDelta.y - offset.y;

        if (horizontalFit == Type.MinSize && x + offset.x < minSize.x)
            x = minSize.x - offset.x;

        if (verticalFit == Type.MinSize && y + offset.y < minSize.y)
            y = minSize.y - offset.y;

        // Sizes are sizeDelta values, not rendered rect sizes.
        if (horizontalFit == Type.PreferredSize)
            x = childRectTransform.sizeDelta.x;

        if (verticalFit == Type.PreferredSize)
            y = childRectTransform.sizeDelta.y;

        if (horizontalFit == Type.PreferredMinSize)
        {
            x = childRectTransform.sizeDelta.x;
            // minSize bounds the final size including offset, so the clamp subtracts offset before
            // the last line adds it back; child 80, offset 10, minSize 120 gives x = 110 and a final
            // width of 120.
            if (x + offset.x < minSize.x)
                x = minSize.x - offset.x;
        }

        if (verticalFit == Type.PreferredMinSize)
        {
            y = childRectTransform.sizeDelta.y;
            if (y + offset.y < minSize.y)
                y = minSize.y - offset.y;
        }
           

        rectTransform.sizeDelta = new Vector2(x, y) + offset;
    }
}
