/*
 * Resizes a ScrollRect's own RectTransform every frame to follow its content's size, axis by axis,
 * within minimum and maximum bounds. Offset is extra size around the content, and the bounds are
 * checked against the size including it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollChildSizeFitter : MonoBehaviour
{
	/// <summary>
	/// PreferredSize, PreferredMinSize and PreferredClampSize take the content's size; MinSize keeps
	/// the current one but not below minSize, Unconstrained keeps it.
	/// </summary>
	private enum Type {Unconstrained, MinSize, PreferredSize, PreferredMinSize, PreferredClampSize}

	[SerializeField] private Type horizontalFit;
	[SerializeField] private Type verticalFit;
	[SerializeField] private Vector2 offset;
	[SerializeField] private Vector2 minSize;
	[SerializeField] private Vector2 maxSize;

	private RectTransform rectTransform;
	private RectTransform childRectTransform;

	void Start(){
		rectTransform = GetComponent<RectTransform>();
		// The ScrollRect must sit on this same object; its content supplies the preferred size.
		childRectTransform = GetComponent<ScrollRect>().content;

		Calculate();
	}

	void Update()
	{
		Calculate();
	}

	void Calculate()
	{
		// The offset is added back at the end, so an axis that takes no size keeps its own.
		float x = rectTransform.sizeDelta.x - offset.x;
		float y = rectTransform.sizeDelta.y - offset.y;

		// With offset.x 20, a current width of 80 and minSize.x 100, x starts at 60; 80 < 100, so
		// x becomes 80 and the final width is 100.
		if (horizontalFit == Type.MinSize && x + offset.x < minSize.x)
		{
			x = minSize.x - offset.x;
		}

		if (verticalFit == Type.MinSize && y + offset.y < minSize.y)
		{
			y = minSize.y - offset.y;
		}

		if (horizontalFit == Type.PreferredSize)
		{
			x = childRectTransform.sizeDelta.x;
		}

		if (verticalFit == Type.PreferredSize)
		{
			y = childRectTransform.sizeDelta.y;
		}

		if (horizontalFit == Type.PreferredMinSize)
		{
			x = childRectTransform.sizeDelta.x;

			if (x + offset.x < minSize.x)
			{
				x = minSize.x - offset.x;
			}
		}

		if (verticalFit == Type.PreferredMinSize)
		{
			y = childRectTransform.sizeDelta.y;

			if (y + offset.y < minSize.y)
			{
				y = minSize.y - offset.y;
			}
		}

		if (horizontalFit == Type.PreferredClampSize)
		{
			x = childRectTransform.sizeDelta.x;

			if (x + offset.x < minSize.x)
			{
				x = minSize.x - offset.x;
			}

			if (x + offset.x > maxSize.x)
			{
				x = maxSize.x - offset.x;
			}
		}

		// With offset.y 20, a content height of 300 and maxSize.y 250, y is 300; 320 > 250, so y
		// becomes 230 and the final height is 250. The max check runs last, so it wins over
		// minSize.
		if (verticalFit == Type.PreferredClampSize)
		{
			y = childRectTransform.sizeDelta.y;

			if (y + offset.y < minSize.y)
			{
				y = minSize.y - offset.y;
			}

			if (y + offset.y > maxSize.y)
			{
				y = maxSize.y - offset.y;
			}
		}

		rectTransform.sizeDelta = new Vector2(x, y) + offset;
	}
}
