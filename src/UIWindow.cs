/*
 * Shows or hides a panel by toggling its object; instant changes nothing.
 */
using UnityEngine;

public class UIWindow : MonoBehaviour
{
	public void Show(bool instant)
	{
		gameObject.SetActive(true);
	}

	public void Hide(bool instant)
	{
		gameObject.SetActive(false);
	}
}
