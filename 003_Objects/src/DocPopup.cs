/*
 * Popup that shows a localized Terms or EULA document. ShowContent applies the title and text of
 * entries matching the type, opens the panel and resets the scrollbar; HideContent and IsOpen work
 * on the panel's active state.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class DocPopup : MonoBehaviour {
	[Serializable]
	public enum ContentType {
		Terms,
		EULA
	}

	#region Serializes
	[SeparatorAttribute("Documents")]
	[SerializeField] private GameObject documentsContent;
	[SerializeField] private TMP_Text documentsTitleText;
	[SerializeField] private TMP_Text documentsContentText;
	[SerializeField] private Scrollbar documentsScrollbar;

	[Serializable]
	public struct DocumentContent {
		public ContentType contentType;
		public TranslationItem contentTitle;
		public TextAsset contentText;
	}

	[SerializeField] private DocumentContent[] documentContents;

	#endregion

	#region Public Methods
	/// <summary>
	/// Integer overload for UI events; 0 is Terms, 1 is EULA, and no range check is done.
	/// </summary>
	public void ShowContent(int content) {
		ShowContent(contentType: (ContentType)content);
	}
	private void ShowContent(ContentType contentType) {
		// Every matching entry is applied in order, so with duplicates the last wins; with no
		// match the old text stays but the panel still opens.
		for (int i = 0; i < documentContents.Length; i++) {
			DocumentContent documentContent = documentContents[i];
			if (documentContent.contentType != contentType)
				continue;

			documentsTitleText.SetLocalizedText(value: documentContent.contentTitle.text, items: null);
			documentsContentText.SetLocalizedText(value: documentContent.contentText.text, items: null);
		}

		if (documentsContent.activeInHierarchy == false)
			documentsContent.SetActive(value: true);
		// The scrollbar is optional; when set, each opened document starts at value 1.
		if (documentsScrollbar != null)
			documentsScrollbar.value = 1f;
	}
	public void HideContent() {
		if (documentsContent.activeInHierarchy == true)
			documentsContent.SetActive(value: false);
	}

	public bool IsOpen() {
		return documentsContent.activeInHierarchy;
	}
	#endregion
}
