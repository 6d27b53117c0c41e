using System;
using TMPro;
using UnityEngine;

namespace Managers
{
	/// <summary>
	/// The panel that shows the player a notice; its button closes it and runs the action given with the notice.
	/// </summary>
	public class NotificationPanel : Singleton<NotificationPanel>
	{
		[SerializeField]
		private TMP_Text outputText;

		private Action onClose;

		/// <summary>
		/// The notice shown now.
		/// </summary>
		public string OutputText { get; private set; }

		public void SetOutputText(string text, Action _onClose = null)
		{
			OutputText = text;
			onClose = _onClose;
			if (outputText != null) outputText.text = text;
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
			Action action = onClose;
			onClose = null;
			action?.Invoke();
		}
	}
}
