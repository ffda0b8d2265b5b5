/// <summary>
/// A home screen panel that PanelMaster pages in and out. PanelMaster finds it on each panel's
/// GameObject with GetComponent("IPanelInterface").
/// </summary>
public interface IPanelInterface {
	
	void ActivatePanel ();
	
	void DeactivatePanel ();
}
