/*
 * Builds a small slot result display and checks what it lights up. Build makes a hidden root
 * holding a line handler with one object per line and a 3x3 grid subclass whose init maps each
 * line to the effect frames and result symbols of its cells. After one frame, both are cleared.
 * The tests call ShowLine, showLineGrid, showLineFrame, showLineResultSymbol and clear, then read
 * which objects are active and which sprite names they show. A last test plays a sprite animation
 * whose frames span two atlases.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ResultDisplayTests
{
	// A game's grid of 3 reels by 3 rows, cells numbered row by row: line 0 the middle row, line 1
	// the top row, line 2 a V. Games fill the line table in init, as this one does.
	class Grid3x3 : iG_ShowResultGridHnd
	{
		public static readonly int[][] Lines = { new[] { 3, 4, 5 }, new[] { 0, 1, 2 }, new[] { 0, 4, 2 } };

		protected override void init()
		{
			m_vecLineGrid = new List<lineGrid>();
			foreach (int[] cells in Lines)
			{
				// The frame and symbol lists follow the same order as the cells, so the index of a
				// reel is the same in all three lists.
				lineGrid lg = new lineGrid { m_vecMainFaceIndex = new List<int>(cells), m_vecFrame = new List<ParticleAnimationEffect>(), m_vecSymbol = new List<iG_UIResultSymbolHnd>() };
				foreach (int c in cells)
				{
					// Both grid lists are indexed by cell number, so they must hold all nine cells
					// when this runs; Build fills them while the root is still inactive.
					lg.m_vecFrame.Add(m_vecEffectFrame[c]);
					lg.m_vecSymbol.Add(m_vecResultSymbol[c]);
				}
				m_vecLineGrid.Add(lg);
			}
		}
	}

	iG_ShowLineHnd m_lines;
	Grid3x3 m_grid;
	GameObject[] m_frames = new GameObject[9];
	UISprite[] m_symbols = new UISprite[9];
	// The symbol on each cell, as the server's main face gives them.
	List<int> m_face = new List<int> { 5, 1, 2, 3, 3, 4, 0, 1, 3 };

	void Build()
	{
		Host.Reset();
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		// Only sym3_0 to sym3_3 are added, the frames for ID 3, the one entry below marked as
		// animated.
		for (int i = 0; i < 4; i++) atlas.spriteList.Add(new UISpriteData { name = "sym3_" + i });
		List<iG_UIResultSymbolHnd.resultSymbolInfo> infos = new List<iG_UIResultSymbolHnd.resultSymbolInfo>();
		for (int id = 0; id < 6; id++)
			infos.Add(new iG_UIResultSymbolHnd.resultSymbolInfo { ID = id, SpriteName = "sym" + id, AnimNamePreFix = "sym" + id + "_", isAnimation = id == 3 });

		GameObject root = new GameObject("Result");
		// The root stays inactive until every component's fields are set.
		root.SetActive(false);
		m_lines = root.AddComponent<iG_ShowLineHnd>();
		m_lines.m_vecGoLine = new List<GameObject>();
		for (int i = 0; i < Grid3x3.Lines.Length; i++)
		{
			GameObject line = new GameObject("Line" + i);
			line.transform.parent = root.transform;
			m_lines.m_vecGoLine.Add(line);
		}
		m_grid = root.AddComponent<Grid3x3>();
		m_grid.m_vecEffectFrame = new List<ParticleAnimationEffect>();
		m_grid.m_vecResultSymbol = new List<iG_UIResultSymbolHnd>();
		for (int c = 0; c < 9; c++)
		{
			m_frames[c] = new GameObject("Frame" + c);
			m_frames[c].transform.parent = root.transform;
			ParticleAnimationEffect effect = m_frames[c].AddComponent<ParticleAnimationEffect>();
			effect.EffectAnimation = m_frames[c].AddComponent<Animation>();
			m_grid.m_vecEffectFrame.Add(effect);

			GameObject symbol = new GameObject("Symbol" + c);
			symbol.transform.parent = root.transform;
			m_symbols[c] = symbol.AddComponent<UISprite>();
			m_symbols[c].atlas = atlas;
			symbol.AddComponent<iG_UISpriteAnimation>();
			iG_UIResultSymbolHnd hnd = symbol.AddComponent<iG_UIResultSymbolHnd>();
			hnd.m_vecResSymbolInfo = infos;
			m_grid.m_vecResultSymbol.Add(hnd);
		}
		root.SetActive(true);
		// One frame lets the components start; the clears then leave nothing shown, which the
		// first assert of each grid test relies on.
		Host.Frame();
		m_lines.clear();
		m_grid.clear();
	}

	/// <summary>
	/// Returns the cell indexes from 0 to 8 for which the predicate holds.
	/// </summary>
	HashSet<int> Lit(System.Func<int, bool> on)
	{
		HashSet<int> lit = new HashSet<int>();
		for (int c = 0; c < 9; c++) if (on(c)) lit.Add(c);
		return lit;
	}

	[Fact]
	public void WinLinesAndTheirCellsLightUp()
	{
		Build();
		Assert.Empty(Lit(c => m_frames[c].activeSelf || m_symbols[c].gameObject.activeSelf));

		// The middle row wins on its first two reels.
		m_lines.ShowLine(0);
		m_grid.showLineGrid(0, new List<byte> { 1, 1, 0 }, m_face);
		Assert.Equal(new[] { true, false, false }, m_lines.m_vecGoLine.ConvertAll(l => l.activeSelf));
		Assert.Equal(new HashSet<int> { 3, 4 }, Lit(c => m_frames[c].activeSelf));
		Assert.Equal(new HashSet<int> { 3, 4 }, Lit(c => m_symbols[c].gameObject.activeSelf));
		// Cells 3 and 4 both hold symbol 3 in m_face, so both show sprite sym3.
		Assert.Equal(("sym3", "sym3"), (m_symbols[3].spriteName, m_symbols[4].spriteName));

		// The next win clears the last one; the V wins on all three reels.
		m_lines.clear();
		m_lines.ShowLine(2);
		m_grid.showLineGrid(2, new List<byte> { 1, 1, 1 }, m_face);
		Assert.Equal(new[] { false, false, true }, m_lines.m_vecGoLine.ConvertAll(l => l.activeSelf));
		Assert.Equal(new HashSet<int> { 0, 2, 4 }, Lit(c => m_frames[c].activeSelf));
		// Cell 0 holds symbol 5 and cell 2 holds symbol 2.
		Assert.Equal(("sym5", "sym2"), (m_symbols[0].spriteName, m_symbols[2].spriteName));

		// Frames and symbols can be added on top of what is shown.
		m_grid.showLineFrame(1, new List<int> { 0, 1, 0 }, true);
		m_grid.showLineResultSymbol(0, new List<int> { 0, 0, 1 }, m_face, false, true);
		Assert.Equal(new HashSet<int> { 0, 1, 2, 4 }, Lit(c => m_frames[c].activeSelf));
		Assert.Equal(new HashSet<int> { 0, 2, 4, 5 }, Lit(c => m_symbols[c].gameObject.activeSelf));
		Assert.Equal("sym4", m_symbols[5].spriteName);

		m_lines.clear();
		m_grid.clear();
		Assert.Empty(Lit(c => m_frames[c].activeSelf || m_symbols[c].gameObject.activeSelf));
		Assert.DoesNotContain(true, m_lines.m_vecGoLine.ConvertAll(l => l.activeSelf));
	}

	[Fact]
	public void AnimatedWinSymbolPlaysItsFramesThenRestsOnItsPicture()
	{
		Build();
		// Cell 3 holds symbol 3, the animated one, so its frames play before it rests on the still
		// name.
		m_grid.showLineGrid(0, new List<byte> { 1, 0, 0 }, m_face, true);
		List<string> shown = new List<string> { m_symbols[3].spriteName };
		for (int i = 0; i < 20; i++)
		{
			Host.Frame();
			// Records a name only when it changes, so each frame appears once however many ticks
			// it holds.
			if (shown[shown.Count - 1] != m_symbols[3].spriteName) shown.Add(m_symbols[3].spriteName);
		}
		Assert.Equal(new[] { "sym3_0", "sym3_1", "sym3_2", "sym3_3", "sym3" }, shown);
		Assert.True(m_symbols[3].gameObject.activeSelf);
	}

	[Fact]
	public void AnAnimationAcrossAtlasesPlaysTheRangeAskedFor()
	{
		UIAtlas[] atlases = new UIAtlas[2];
		for (int a = 0; a < 2; a++)
		{
			atlases[a] = new GameObject("Atlas" + a).AddComponent<UIAtlas>();
			for (int f = 0; f < 3; f++) atlases[a].spriteList.Add(new UISpriteData { name = "fx" + (a * 3 + f) });
		}
		GameObject go = new GameObject("Effect");
		go.SetActive(false);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlases[0];
		iG_UISpriteAnimationMultiAtlas ani = go.AddComponent<iG_UISpriteAnimationMultiAtlas>();
		ani.m_vecAtlas = new List<UIAtlas>(atlases);
		go.SetActive(true);
		Host.Frame();

		bool ended = false;
		// Atlas 0 holds fx0 to fx2 and atlas 1 holds fx3 to fx5; the sprite must end up on atlas
		// 1.
		ani.PlayFromTo(2, 4, false, () => ended = true);
		List<string> shown = new List<string>();
		// Stops at the end callback or after 10 frames, and skips the name shown on the frame the
		// callback fires.
		for (int i = 0; i < 10 && !ended; i++)
		{
			Host.Frame();
			if (!ended) shown.Add(sprite.spriteName);
		}
		Assert.Equal(new[] { "fx3", "fx4" }, shown);
		Assert.Same(atlases[1], sprite.atlas);
	}
}
