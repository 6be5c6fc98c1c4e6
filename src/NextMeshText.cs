/*
 * On start, replaces the attached TextMesh's text with the first translation whose language
 * matches the device's system language. When nothing matches, it logs the language and keeps the
 * existing text.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class NextMeshText : MonoBehaviour
{
	[Serializable]
	public class Translation
	{
		public SystemLanguage Language;
		[Multiline]
		public string Text;
	}

	public Translation[] Translations;

	// Use this for initialization
	void Start()
	{
		TextMesh meshText = GetComponent<TextMesh>();
		
		SystemLanguage systemLanguage = Application.systemLanguage;

		Translation translationTarget = null;
		
		foreach (Translation translation in Translations)
		{
			if (translation.Language == systemLanguage)
			{
				translationTarget = translation;
				break;
			}
		}

		if (translationTarget == null)
		{
			print("Translation not found: " + systemLanguage);
			return;
		}
		
		meshText.text = translationTarget.Text;
	}
}
