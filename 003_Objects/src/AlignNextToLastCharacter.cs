/*
 * Places this UI element just past the last character of TextElement and re-measures it every
 * frame in one coroutine, which UpdatePosition restarts and OnDisable stops. Each frame the text
 * mesh is rebuilt so its character data is current. The element is then parked at y 9999 and moved
 * to the last character's bottom-right corner plus offset.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class AlignNextToLastCharacter : MonoBehaviour {
	
	public TextMeshProUGUI TextElement;
	public Vector3 offset;

	bool postStart = false;
	public bool leftHand;

	Coroutine alignCoroutine;

	void Start () {
	}

	void OnEnable () {
	}

	void OnDisable () {
		StopUpdatePosition ();
	}

	void LateUpdate () {
	}

	public void UpdatePosition () {
		StopUpdatePosition();
		if (gameObject.activeInHierarchy) {
			alignCoroutine = StartCoroutine(C_UpdatePosition());
		}
	}

	private void StopUpdatePosition() {
		if (alignCoroutine != null) {
			StopCoroutine(alignCoroutine);
			alignCoroutine = null;
		}
	}

	private IEnumerator C_UpdatePosition() {
		while(true) {
			if (TextElement == null) {
				print("No text element or not childed to the same parent, terminating UpdatePosition.");
				break;
			}
			
			TextMeshProUGUI ted = ((TextMeshProUGUI)TextElement);
			ted.ForceMeshUpdate();

			((RectTransform)transform).localPosition = new Vector3 (0,9999,0);

			if (ted.textInfo.characterCount != 0) {

				TMP_CharacterInfo lastChar = ted.textInfo.characterInfo [ted.textInfo.characterCount - 1];
				TMP_CharacterInfo beforeLastChar = ted.textInfo.characterInfo[Mathf.Max(ted.textInfo.characterCount - 2, 0)];
				var parent = ((RectTransform)transform).parent;

				// If the text ends in a space and the previous character's origin is at most 9999,
				// this frame is skipped and the element stays parked off-screen.
				if (lastChar.character.ToString() == " " && beforeLastChar.origin <= 9999) {
					yield return null;
					continue;
				}

				// x sums the text's local x, the parent's local x, the text's half-width and the
				// last character's bottom-right vertex x. y sums the same pieces but subtracts the
				// half-height instead.
				Vector3 pos = new Vector3 
					(
						TextElement.rectTransform.localPosition.x + ((RectTransform)parent).localPosition.x + TextElement.bounds.extents.x + lastChar.vertex_BR.position.x,
						TextElement.rectTransform.localPosition.y + ((RectTransform)parent).localPosition.y - TextElement.bounds.extents.y + (lastChar.vertex_BR.position.y),
						0
					);
				
				((RectTransform)transform).localPosition = pos + offset;
			} else {
				((RectTransform)transform).localPosition = new Vector3 (0,9999,0);
			}

			yield return null;
		}
	}
}
