using UnityEngine;

public class InfoTop : MonoBehaviour {

	public InfoTop() {
	}

	private void ClickOkay() {
		// Hides this object and all its children until something reactivates it.
		gameObject.SetActiveRecursively(false);
	}
}
