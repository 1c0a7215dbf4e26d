/*
 * Static helpers for the slot game. They check the reel face against fever patterns, find the
 * best-paying line and its symbol, and check the player's money against the theme limits. They
 * also convert arrays between element types, pick random symbols, and filter, sort or hide child
 * objects and atlas sprite names. The three fever checks share one test: a pattern matches when
 * every position it lists holds the same symbol as its first position. Only the first matching
 * pattern in Define.FEVER_PATTERN order is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TileType = lannelio.STile;

namespace SeasonsGreetings
{
	internal class Utility
	{
		public Utility ()
		{
		}

		/// <summary>
		/// Beyond the pattern match, the matched symbol must appear exactly five times on the whole
		/// face; if not, 0 is returned without trying later patterns. Example: pattern index 2
		/// matched by symbol 7, which appears five times, returns 307.
		/// </summary>
		public static int CheckFeverPattern (List<int> reelFace)
		{
			for (int i = 0; i < Define.FEVER_PATTERN.Length; i++) {
				bool flag = true;
				int[] p = Define.FEVER_PATTERN [i];
				for (int j = 1; j < p.Length; j++) {
					if (reelFace [p [0]] != reelFace [p [j]]) {
						flag = false;
						continue;
					}
				}
				if (flag) {
					int result = reelFace[p[0]];
					int count = 0;
					foreach (int id in reelFace) {
						if (id == result) {
							count++;
						}
					}
					if (count != 5) {
						return 0;
					}
					// 返回对应的一组数值, 百位是线路索引，余下是基础图标索引
					return (i + 1) * 100 + reelFace [p [0]];
				}
			}
			return 0;
		}

		// 把某个gameObject的全部孩子节点的激活状态关闭
		public static void InactiveAllChilds (GameObject src)
		{
			// Only direct children are deactivated; deeper descendants keep their own flags.
			for (int i = 0; i < src.transform.childCount; i++) {
				src.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		// startIndex 从0开始
		public static void RemoveList<T> (List<T> src, int startIndex, int length)
		{
			// This removes indices startIndex..startIndex+length-1 inclusive, which is length
			// items when in range. The upper bound is clamped to the last index.
			int maxIndex = startIndex + length - 1;
			if (maxIndex >= src.Count) {
				maxIndex = src.Count - 1;
			}
			// Removing from the highest index down keeps the lower indices valid. Example: with 5
			// items, start 3 and length 4, maxIndex is clamped from 6 to 4, and indices 4 then 3
			// are removed.
			for (int i = maxIndex; i >= startIndex; i--) {
				src.RemoveAt(i);
			}
		}

		/// <summary>
		/// Comparison for List.Sort that orders by local x, smallest first.
		/// </summary>
		public static int SortGameObjectByX(GameObject g1, GameObject g2) {
			if (g1.transform.localPosition.x == g2.transform.localPosition.x) {
				return 0;
			}
			return g1.transform.localPosition.x < g2.transform.localPosition.x ? -1 : 1;
		}

		/// <summary>
		/// Orders by local x, smallest first; on equal x the higher local y comes first.
		/// </summary>
		public static int SortGameObjectByXThenY(GameObject g1, GameObject g2) {
			if (g1.transform.localPosition.x == g2.transform.localPosition.x) {
				if (g1.transform.localPosition.y == g2.transform.localPosition.y) {
					return 0;
				}
				return g1.transform.localPosition.y > g2.transform.localPosition.y ? -1  : 1;
			}
			return g1.transform.localPosition.x < g2.transform.localPosition.x ? -1 : 1;
		}

		/// <summary>
		/// Returns the first index holding the strictly largest m_lineWin. A null or empty list, or
		/// no win above 0, gives -1.
		/// </summary>
		public static int GetMaxLineWinIndex(List<CMD_LineInfo> lineVec) {

			if (lineVec == null) {
				return -1;
			}

			if (lineVec.Count == 0) {
				return -1;
			}

			int maxIdx = -1;
			int maxWin = 0;
			for (int i = 0; i < lineVec.Count; i ++) {
				if (lineVec[i].m_lineWin > maxWin) {
					maxWin = lineVec[i].m_lineWin;
					maxIdx = i;
				}
			}
			return maxIdx;
		}

		/// <summary>
		/// m_lineNo is 1-based into Define.LINE_DEF. The line's positions are walked in order and
		/// the first symbol that is not SLOT_SCATTER_WILD is returned, or -1 if every one is that
		/// wild or no line is found.
		/// </summary>
		public static int GetMaxLineWinSymbol(List<CMD_LineInfo> lineVec, int[] reelFace) {
			int maxLineId = GetMaxLineWinIndex(lineVec);
			if (maxLineId < 0 || maxLineId >= lineVec.Count) {
				return -1;
			}

			CMD_LineInfo line = lineVec[maxLineId];
			if (line == null || line.m_lineNo - 1 < 0) {
				return -1;
			}
            
			for (int i = 0; i < Define.LINE_DEF[line.m_lineNo - 1].Length; i++) {
				if (reelFace[Define.LINE_DEF[line.m_lineNo - 1][i]] != (int)TileType.SLOT_SCATTER_WILD) {
					return reelFace[Define.LINE_DEF[line.m_lineNo - 1][i]];
				}
            }
			return -1;
		}

		// 0:非fever, 1: 普通fever, 2: FEVER3-0
		public static int IsPatternLikeFever(int[] reelFace) {
			// Same match as CheckFeverPattern, but a symbol count other than five gives 2 instead
			// of rejecting the match.
			for (int i = 0; i < Define.FEVER_PATTERN.Length; i++) {
				bool flag = true;
				int[] p = Define.FEVER_PATTERN [i];
				for (int j = 1; j < p.Length; j++) {
					if (reelFace [p [0]] != reelFace [p [j]]) {
						flag = false;
						continue;
					}
				}
				if (flag) {
					int result = reelFace[p[0]];
					int count = 0;
					foreach (int id in reelFace) {
						if (id == result) {
							count++;
						}
					}
					if (count != 5) {
						return 2;
					}
					return 1;
				}
			}
			return 0;
		}

		/** 获取接近fever线索等信息
		 * @param reelFace:格子转出来的面板图案
		 * @param feverIndex：匹配的线路，原始位置（以free游戏单排为例，返回值的样子应该是这样：
		 * 							{0，1，2，3，0, 0，1，2，3，1, 0，1，2，3，2}）
		 * @param failedIndex:受到fever线影响图标，原始位置
		 */
		public static bool GetFeverLikeInfo(int[] reelFace, List<int> feverIndex, List<int> failedIndex) {
			// Both lists are cleared first, so on false they come back empty, and only the first
			// matching pattern is reported. Positions on the pattern go to feverIndex, and every
			// other position with the same symbol goes to failedIndex.
			feverIndex.Clear ();
			failedIndex.Clear ();
			for (int i = 0; i < Define.FEVER_PATTERN.Length; i++) {
				bool flag = true;
				int[] p = Define.FEVER_PATTERN [i];
				for (int j = 1; j < p.Length; j++) {
					if (reelFace [p [0]] != reelFace [p [j]]) {
						flag = false;
						continue;
					}
				}
				if (flag) {
					// 形成fever线，添加图标线索
					foreach (int index in p) {
						feverIndex.Add(index);
					}

					// 查找受影响的图标
					int faceId = reelFace[p[0]];
					for (int m = 0; m < reelFace.Length; m ++) {
						if (feverIndex.Contains(m)) {
							continue;
						}
						if (reelFace[m] == faceId) {
							failedIndex.Add(m);
						}
					}
					return true;
				}
			}
			return false;
		}
		
		public static bool CheckMoneyInThemeGate() {
			// Money must lie in [m_minGate, m_maxGate). At or above the maximum, the max-credit
			// message is shown; below the minimum, the bet error is shown. Both cases return
			// false.
			if (SG_GameApp.instance.userMoney >= SG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeInfo.m_maxGate) {
				
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.EXPIRE_MAX_CREDIT), null, null, 0, null);
				return false;
			}
			
			if (SG_GameApp.instance.userMoney < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeInfo.m_minGate) {
				TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm,
				                                      lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.BET_ERROR), null, null, 0, null);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds a List&lt;T&gt; through reflection and calls Add for each element after
		/// Convert.ChangeType, which throws when an element cannot be converted to T.
		/// </summary>
		public static List<T> ConvertToList<T>(System.Array src) {
			Type t1 = typeof(T);
			Type t = typeof(List<>).MakeGenericType(new System.Type[]{t1});
			object obj = Activator.CreateInstance(t);
			System.Reflection.MethodInfo methodInfo = obj.GetType().GetMethod("Add");
			object[] input = new object[1];
			for (int i = 0; i < src.Length; i ++) {
				object de = src.GetValue(i);
				T v = (T)Convert.ChangeType(de, typeof(T));
				input[0] = v;
				methodInfo.Invoke(obj, input);
			}
			return ((List<T>)obj);
		}

		/// <summary>
		/// Same conversion as ConvertToList, after which the list's ToArray supplies the T[].
		/// </summary>
		public static T[] ConvertArrayType<T>(System.Array src) {
			Type t1 = typeof(T);
			Type t = typeof(List<>).MakeGenericType(new System.Type[]{t1});
			object obj = Activator.CreateInstance(t);
			System.Reflection.MethodInfo methodInfo = obj.GetType().GetMethod("Add");
			
			object[] input = new object[1];
			for (int i = 0; i < src.Length; i ++) {
				object de = src.GetValue(i);
				T v = (T)Convert.ChangeType(de, typeof(T));
				input[0] = v;
				methodInfo.Invoke(obj, input);
			}

			System.Reflection.MethodInfo method = obj.GetType().GetMethod("ToArray");
			return (T[])method.Invoke(obj, null);
		}

		public static int GetRandomSymbolId(params int[] notAllowIds) {
			// Unity's integer Random.Range excludes its upper bound, so draws run from 1 to 9. The
			// menu symbol and any id in notAllowIds are redrawn, up to 100 draws in all, after
			// which the last draw is returned as it is.
			int count = 100;
			int symbol;
			do {
				symbol = UnityEngine.Random.Range(1, 10);
				
				// 不出menu 特殊符号
				if (symbol == (int)lannelio.STile.SLOT_SPCIAL_MENU) {
					continue;
				}
				
				if (notAllowIds != null && Array.IndexOf(notAllowIds, symbol) >= 0) {
					continue;
				}
				
				break;
			} while (--count > 0);
			
			return symbol;
		}

		// 根据指定的前缀，将所有符合图片加入到列表中,并按排序加入到数组里返回
		// 注意: atlas里面需要各个成员的名字末尾最好统一后缀，目前好像数字后缀都能正常按顺序返回
		public static string[] FindUISpriteInAtlasStartWithName (UIAtlas atlas, string preFix) {
			List<string> vec = new List<string> ();
			foreach (UISpriteData spData in atlas.spriteList) {
				if (spData.name.StartsWith (preFix)) {
					vec.Add (spData.name);
				}
			}
			
			// Names are compared as whole strings, not as numbers, so numeric suffixes keep
			// numeric order only when they share a width, such as 01 to 12.
			vec.Sort ();

			return vec.ToArray ();
		}
		
		// 获取 parent 里面特定前缀的chilren
		public static GameObject[] FindChildsStartWithName (GameObject parent, string preFix) {
			// A null parent gives an empty array. Only direct children are checked, in transform
			// order.
			if (parent == null) {
				return new GameObject[0];
			}
			
			List<GameObject> vec = new List<GameObject> ();
			for (int i = 0, count = parent.transform.childCount; i < count; i++) {
				GameObject child = parent.transform.GetChild (i).gameObject;
				if (child.name.StartsWith (preFix)) {
					vec.Add (child);
				}
			}

			return vec.ToArray ();
		}
	}
}
