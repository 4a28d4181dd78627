// The host's commands: a tap on an active object by name, and a printout of what is on screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Clicks the active object of that name (its Button, or flips its Toggle); where several are
	/// active, the one drawn on top. Returns false when there is none to tap.
	/// </summary>
	public static bool Tap(string name)
	{
		GameObject target = Find(name);
		Button button = target?.GetComponent<Button>();
		Toggle toggle = target?.GetComponent<Toggle>();
		if (button != null) button.onClick.Invoke();
		else if (toggle != null) toggle.isOn = !toggle.isOn;
		else return false;
		return true;
	}

	/// <summary>
	/// The active objects as an indented tree, with texts, toggle states, images that are on and what
	/// each circle holds and the objects scaled to nothing; an object whose image is off shows nothing and is left out.
	/// </summary>
	public static void Show()
	{
		foreach (GameObject root in Loop.Roots) Show(root.transform, 0);
	}

	static void Show(Transform node, int depth)
	{
		Image image = node.GetComponent<Image>();
		if (!node.gameObject.activeInHierarchy || image != null && !image.enabled) return;
		string line = new string(' ', depth * 2) + node.name;
		if (image != null) line += " [image" + (image.sprite != null ? " " + image.sprite.name : "") + "]";
		if (node.localScale.x == 0) line += " [scale 0]";
		if (node.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
		if (node.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " [on]" : " [off]";
		if (node.GetComponent<MyPaths>() is MyPaths circle && circle.CarNameAtMyLoc.Length > 0) line += " holds " + circle.CarNameAtMyLoc;
		Console.WriteLine(line);
		foreach (Transform child in node) Show(child, depth + 1);
	}

	/// <summary>
	/// The active object of that name that is drawn on top, or null.
	/// </summary>
	public static GameObject Find(string name) => Loop.Roots.SelectMany(Active).LastOrDefault(g => g.name == name);

	static System.Collections.Generic.IEnumerable<GameObject> Active(GameObject root) =>
		root.activeInHierarchy ? new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(c => Active(c.gameObject))) : new GameObject[0];
}
