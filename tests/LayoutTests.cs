using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LayoutTests : GameTest
{
	// An object at (1, 2) built inactive, as a scene is, then a frame so Start runs.
	static GameObject New(Action<GameObject> build)
	{
		GameObject g = new GameObject("T");
		g.transform.position = new Vector3(1, 2, 0);
		g.SetActive(false);
		build(g);
		g.SetActive(true);
		Host.Frame();
		return g;
	}

	static double[] R(params float[] v) { return v.Select(x => Math.Round(x, 3)).ToArray(); }

	// The pieces tile a w × h box with the centre piece on the origin.
	static void Tiles(GameObject g, float w, float h)
	{
		SpriteRenderer[] r = g.GetComponentsInChildren<SpriteRenderer>();
		Bounds[] b = r.Select(x => x.bounds).ToArray();
		Vector3 o = g.transform.position;
		Assert.Equal(R(w, h, w * h, o.x, o.y), R(b.Max(x => x.max.x) - b.Min(x => x.min.x), b.Max(x => x.max.y) - b.Min(x => x.min.y), b.Sum(x => x.size.x * x.size.y), b[4].center.x, b[4].center.y));
	}

	static GameObject Nine(float w, float h)
	{
		float[] cw = { 1, 2, 0.5f }, rh = { 0.25f, 1.5f, 0.75f };
		Sprite S(int i) { return Scenes.Blank("p", cw[i % 3], rh[i / 3]); }
		return New(g =>
		{
			NineSlice n = g.AddComponent<NineSlice>();
			n.slices = new SlicedNineSprite { SpriteTopLeft = S(0), SpriteTopMiddle = S(1), SpriteTopRight = S(2), SpriteCenterLeft = S(3), SpriteCenterMiddle = S(4), SpriteCenterRight = S(5), SpriteBottomLeft = S(6), SpriteBottomMiddle = S(7), SpriteBottomRight = S(8) };
			n.width = w;
			n.height = h;
		});
	}

	// L1: the background fills the camera's view; a set size is met whatever the pieces' sizes; too small a size logs; a copy keeps nine pieces.
	[Fact]
	public void NineSliceFills()
	{
		Tiles(GameObject.Find("Background"), 160 / 9f, 10);
		Tiles(Nine(6, 4), 6, 4);
		Nine(1, 5);
		Nine(5, 1);
		GameObject copy = Object.Instantiate(GameObject.Find("Background"));
		Host.Frame();
		Tiles(copy, 160 / 9f, 10);
		Assert.True(Printed("error: Make the width higher!") && Printed("error: Make the height higher!"));
	}

	// L2: the strip is width long from the origin per pivot, ends at their size, the centre stretched between; too narrow logs; a copy keeps three pieces.
	[Fact]
	public void ThreeSlicePivots()
	{
		ThreeSlice rate = Object.FindObjectOfType<ThreeSlice>();
		Func<int, float, ThreeSlice> make = (p, w) => New(g =>
		{
			ThreeSlice s = g.AddComponent<ThreeSlice>();
			s.leftSprite = rate.leftSprite;
			s.centerSprite = rate.centerSprite;
			s.rightSprite = rate.rightSprite;
			s.width = w;
			s.pivot = (ThreeSlice.Pivot)p;
		}).GetComponent<ThreeSlice>();
		for(int p = 0; p < 3; p++)
		{
			ThreeSlice t = p == 1 ? rate : make(p, 4);
			Bounds l = t.leftRenderer.bounds, c = t.centerRenderer.bounds, r = t.rightRenderer.bounds;
			float x = t.transform.position.x - 2 * p;
			Assert.Equal(R(x, x + 0.5f, x + 0.5f, x + 3.5f, x + 3.5f, x + 4), R(l.min.x, l.max.x, c.min.x, c.max.x, r.min.x, r.max.x));
		}
		make(0, 1);
		Assert.True(Printed("warning: Make the width of the ThreeSlice higher! in T"));
		ThreeSlice copy = Object.Instantiate(rate);
		Host.Frame();
		Assert.Equal(3, copy.GetComponentsInChildren<Transform>().Count(t => t.name == "slicedObject"));
	}

	// L3: for each alignment, text wraps at words and shrinks into its frame, one line shrinks to its width, and the anchor follows; too small a frame stops at size 1.
	[Fact]
	public void TextFits()
	{
		string s = "Break 50 boxes by dashing through them, across as many runs as it takes";
		TextMesh Text(bool one, int a, float w, float h, string t) => New(g =>
		{
			TextController c = g.AddComponent<TextController>();
			c.oneLiner = one;
			c.alignment = (TextAlignment)a;
			c.frameWidth = w;
			c.frameHeight = h;
			g.GetComponent<TextMesh>().text = t;
		}).GetComponent<TextMesh>();
		for(int i = 0; i < 6; i++)
		{
			bool one = i > 2;
			int a = i % 3;
			TextMesh m = Text(one, a, 4, 2, s);
			Bounds b = m.GetComponent<Renderer>().bounds;
			int f = m.fontSize;
			Assert.True(b.size.x <= 4 && (one ? b.size.x * (f + 1) / f > 4 : b.size.y <= 2 && m.text.Contains('\n')));
			Assert.Equal(s, m.text.Replace('\n', ' '));
			Assert.Equal(R(1, 2), R(b.center.x + (a - 1) * b.size.x / 2, b.center.y + (one ? 0 : b.size.y / 2)));
		}
		// Too small a frame for any size stops at size 1.
		foreach(bool one in new[] { false, true })
			Assert.Equal(1, Text(one, 1, 0.5f, 0.005f, s + " " + s + " " + s).fontSize);
	}

	// L4: the title stands at the top; each of the nine positions is the camera's anchor point at depth plus offset; no camera logs.
	[Fact]
	public void AlignsToScreen()
	{
		Assert.Equal(new Vector3(0, 4, 0), GameObject.Find("Title").transform.position);
		int[] ax = { 0, -1, 0, 1, -1, 1, -1, 0, 1 }, ay = { 0, 1, 1, 1, 0, 0, -1, -1, -1 };
		for(int i = 0; i < 9; i++)
		{
			Vector3 p = New(g =>
			{
				AlignToScreen a = g.AddComponent<AlignToScreen>();
				a.alignCamera = Camera.main;
				a.position = (AlignToScreen.aligning)i;
				a.depth = 4;
				a.offset = new Vector3(0.5f, -0.25f, 1);
			}).transform.position;
			Assert.Equal(R(ax[i] * 80 / 9f + 0.5f, ay[i] * 5 - 0.25f, -5), R(p.x, p.y, p.z));
		}
		New(g => g.AddComponent<AlignToScreen>());
		Assert.True(Printed("warning: Asign a camera to the AlignToScreen script in T"));
	}

	// L5: the Game scene's sky covers the camera's view exactly.
	[Fact]
	public void SkyFillsView()
	{
		Tap("Play");
		Bounds b = GameObject.Find("Sky").GetComponent<Renderer>().bounds;
		Vector3 c = Camera.main.transform.position;
		Assert.Equal(R(c.x - 80 / 9f, c.y - 5, c.x + 80 / 9f, c.y + 5), R(b.min.x, b.min.y, b.max.x, b.max.y));
	}

	// L6: the title's renderer is on the GUI sorting layer, order 1.
	[Fact]
	public void TextOnGuiLayer()
	{
		Renderer r = GameObject.Find("Title").GetComponent<Renderer>();
		Assert.Equal("GUI1", r.sortingLayerName + r.sortingOrder);
	}
}
