/*
 * Hidden help panel; closing it hides it and re-enables title UI.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{
	void Awake ()
	{
		gameObject.SetActive (false);
	}

	public void OnPressCloseBtn()
	{
		Title.Instance.EnableUI ();
		gameObject.SetActive (false);
	}
}
