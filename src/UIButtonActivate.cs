using UnityEngine;

/// <summary>
/// Simple script that allows to activate or deactivate objects based on mouse clicks.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Game object that will be affected by the On Click event.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Whether the target will be activated or deactivated.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// Toggle the targeted game object's active state.
	/// </summary>

	void OnClick ()
	{
		// Always sets the target to state rather than toggling it; a null target is ignored.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
