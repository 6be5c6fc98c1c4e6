/*
 * Registers menu message handlers and starts the music when the saved setting allows it.
 */
using UnityEngine;

public class MenuHelper : MonoBehaviour
{
	private void Awake()
	{
		Messenger.RegisterAll(this);
	}

	private void Start()
	{
		if (GameManager.GetMusic())
		{
			Music.Instance.Play();
		}
	}

	public void AdClick()
	{
		Application.OpenURL("https://promo.example/app");
	}
}
