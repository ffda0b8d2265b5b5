/*
 * Hides this info panel and all its children when ClickOkay runs.
 */
using UnityEngine;

public class InfoTop : MonoBehaviour {

	private void ClickOkay() {
		gameObject.SetActiveRecursively(false);
	}
}
