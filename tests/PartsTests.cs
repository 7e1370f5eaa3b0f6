/*
 * Tests small UI and content parts on a started scene: the two size fitters, scrolling to the
 * bottom, a Spine clip replayed on each enable, and the card collection's sprites. The fitters'
 * private settings are written by reflection through Set, which parses string values into the
 * field's enum type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	static void Set (object target, string field, object value)
	{
		FieldInfo f = target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic);
		f.SetValue (target, value is string name ? Enum.Parse (f.FieldType, name) : value);
	}

	/// <summary>
	/// Parent starts at 150×10, child at 80×30, offset (10,4), minimum (120,20), scroll maximum
	/// (200,30): Unconstrained keeps 150×10, MinSize lifts each side to the minimum for 150×20,
	/// PreferredSize is child plus offset, 90×34, PreferredMinSize lifts the width to 120, and
	/// PreferredClampSize then caps the height at 30.
	/// </summary>
	[Theory]
	[InlineData (false, "Unconstrained", 150, 10)]
	[InlineData (false, "MinSize", 150, 20)]
	[InlineData (true, "MinSize", 150, 20)]
	[InlineData (false, "PreferredSize", 90, 34)]
	[InlineData (false, "PreferredMinSize", 120, 34)]
	[InlineData (true, "PreferredSize", 90, 34)]
	[InlineData (true, "PreferredMinSize", 120, 34)]
	[InlineData (true, "PreferredClampSize", 120, 30)]
	public void FittersSizeTheirObjectFromTheChildWithOffsetMinAndClamp (bool scroll, string fit, float width, float height)
	{
		GameScene.Start ();
		var parent = new GameObject ("Fitted", typeof (RectTransform));
		parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (150, 10);
		var child = new GameObject ("Child", typeof (RectTransform));
		child.transform.SetParent (parent.transform, false);
		child.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, 30);

		MonoBehaviour fitter;
		if (scroll)
		{
			parent.AddComponent<ScrollRect> ().content = child.GetComponent<RectTransform> ();
			fitter = parent.AddComponent<ScrollChildSizeFitter> ();
			Set (fitter, "maxSize", new Vector2 (200, 30));
		}
		else
		{
			fitter = parent.AddComponent<ChildSizeFitter> ();
		}
		Set (fitter, "horizontalFit", fit);
		Set (fitter, "verticalFit", fit);
		Set (fitter, "offset", new Vector2 (10, 4));
		Set (fitter, "minSize", new Vector2 (120, 20));

		GameScene.Run (0.1f);
		Assert.Equal (new Vector2 (width, height), parent.GetComponent<RectTransform> ().sizeDelta);
	}

	[Fact]
	public void ScrollToBottomScrollsToTheBottomEdge ()
	{
		GameScene.Start ();
		ScrollRect scroll = new GameObject ("Scroll", typeof (RectTransform)).AddComponent<ScrollRect> ();
		scroll.normalizedPosition = new Vector2 (0.5f, 0.5f);

		scroll.ScrollToBottom ();

		// The bottom edge is normalized position (0,0).
		Assert.Equal (new Vector2 (0, 0), scroll.normalizedPosition);
	}

	[Fact]
	public void AnimationEnableRestartsItsSpineClipOnEachEnable ()
	{
		GameScene.Start ();
		GameObject fx = ShopPopup.Instance.completeFx;
		Spine.AnimationState state = fx.GetComponentInChildren<SkeletonGraphic> (true).AnimationState;

		// Each enable sets track 0 to the non-looping clip named animation, and re-enabling makes
		// a new entry.
		fx.SetActive (true);
		TrackEntry first = state.GetCurrent (0);
		Assert.Equal ("animation", first.Animation.Name);
		Assert.False (first.Loop);

		fx.SetActive (false);
		fx.SetActive (true);
		Assert.NotSame (first, state.GetCurrent (0));
		Assert.Equal ("animation", state.GetCurrent (0).Animation.Name);
	}

	[Fact]
	public void GetCollectionAppendsThe27CardTypesWithTheirSprites ()
	{
		GameScene.Start ();
		CardCollection red = ResourcesManager.Instance.GetCurrentCardDeck ().redrightSideSprites;
		var types = new List<UnoCard.CardType> { UnoCard.CardType.FREE };
		// The lists start with one FREE entry and a null sprite, so the check shows GetCollection
		// appends: 27 more make 28.
		var sprites = new List<Sprite> { null };

		red.GetCollection (ref types, ref sprites);

		Assert.Equal (28, types.Count);
		Assert.Equal (28, sprites.Count);
		Assert.Equal (UnoCard.CardType.FREE, types [0]);
		for (int i = 1; i < types.Count; i++)
		{
			string type = types [i].ToString ();
			// NUM types drop the prefix and the others go lower case: NUM7 gives red_7, SKIP gives
			// red_skip.
			Assert.Equal ("red_" + (type.StartsWith ("NUM") ? type.Substring (3) : type.ToLower ()), sprites [i].name);
		}
		// Counts per enum value among the appended entries: one of the first, two of each of the
		// next twelve, one each of the two after, and none of the last.
		int[] perType = { 1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 1, 1, 0 };
		Assert.Equal (perType, Enum.GetValues<UnoCard.CardType> ().Select (t => types.Skip (1).Count (x => x == t)));
	}
}
