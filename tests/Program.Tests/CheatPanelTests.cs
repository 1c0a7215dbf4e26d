/*
 * Builds the cheat panel prefab by hand (a camera, the cheat button with its menu background and
 * item template, the panel), registers a callback that records keys and adds two items. It then
 * steps frames and taps to check that the menu opens, labels and shifts the panel, passes the
 * tapped item's key and closes again.
 */
using System.Collections.Generic;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class CheatPanelTests
{
	static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void PressingAnItemOfTheOpenMenuPassesItsKeyToTheGame()
	{
		Host.Reset();
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<iG_CameraAspect>();

		// IG_CheatPanelPrefab: the cheat button, its menu background and the item template.
		GameObject prefab = new GameObject("IG_CheatPanelPrefab");
		GameObject cheatBtn = Node(prefab, "CheatBtn");
		cheatBtn.AddComponent<IG_CheatBtn>();
		GameObject menuBg = Node(cheatBtn, "MenuBg");
		GameObject template = Node(cheatBtn, "Item");
		template.AddComponent<IG_CheatItemBtn>();
		Node(template, "Label").AddComponent<UILabel>();
		IG_CheatPanel panel = prefab.AddComponent<IG_CheatPanel>();

		// As a game's cheat key handler sets it up.
		List<string> keys = new List<string>();
		panel.SetCheatItemBtnClickedCB(keys.Add);
		panel.AddItem("Free game", "FREE");
		panel.AddItem("Big win", "BIGWIN");
		Host.Frame();
		List<GameObject> items = new List<GameObject>();
		// Passing true includes inactive objects; the template also carries IG_CheatItemBtn, so it
		// is skipped to leave just the two added items.
		foreach (IG_CheatItemBtn b in cheatBtn.GetComponentsInChildren<IG_CheatItemBtn>(true))
			if (b.gameObject != template) items.Add(b.gameObject);
		Assert.Equal(2, items.Count);
		Assert.False(menuBg.activeSelf || items[0].activeSelf || items[1].activeSelf);

		UIStandIn.Tap(cheatBtn);
		Host.Frame();
		Assert.True(menuBg.activeSelf && items[0].activeSelf && items[1].activeSelf);
		Assert.Equal("Big win", items[1].transform.Find("Label").GetComponent<UILabel>().text);
		// Opening the menu shifts the whole prefab 200 units left; closing it returns it to 0.
		Assert.Equal(-200f, prefab.transform.localPosition.x);

		Assert.True(UIStandIn.Tap(items[1]));
		// The callback is keys.Add, so the tapped item's key lands in the list.
		Assert.Equal(new[] { "BIGWIN" }, keys);
		Host.Frame();
		Assert.False(menuBg.activeSelf || items[0].activeSelf || items[1].activeSelf);
		Assert.Equal(0f, prefab.transform.localPosition.x);
		Assert.False(template.activeSelf);
	}
}
