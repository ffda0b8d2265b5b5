// Stand-in for the EZ GUI plug-in: UIPanelManager and UIPanel. The manager keeps its panels in a ring
// and knows which one is in; it does not activate, deactivate or move the panels' objects.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>True while this panel is the manager's current one.</summary>
	[SerializeField] internal bool broughtIn;
}

public class UIPanelManager : MonoBehaviour
{
	[SerializeField] internal List<UIPanel> panels = new List<UIPanel>();
	[SerializeField] internal int currentIndex;

	/// <summary>Build time: the panels in order; the first is brought in.</summary>
	internal void SetPanels(params UIPanel[] ordered)
	{
		panels = new List<UIPanel>(ordered);
		Show(0);
	}

	internal int CurrentIndex { get { return currentIndex; } }

	public void MoveForward()
	{
		if (panels.Count > 0) Show((currentIndex + 1) % panels.Count);
	}

	public void MoveBack()
	{
		if (panels.Count > 0) Show((currentIndex - 1 + panels.Count) % panels.Count);
	}

	public void BringIn(int index)
	{
		if (index < 0 || index >= panels.Count)
		{
			Debug.Log("EZ GUI: " + name + " has no panel " + index);
			return;
		}
		Show(index);
	}

	void Show(int index)
	{
		currentIndex = index;
		for (int i = 0; i < panels.Count; i++) if (panels[i] != null) panels[i].broughtIn = i == index;
	}
}
