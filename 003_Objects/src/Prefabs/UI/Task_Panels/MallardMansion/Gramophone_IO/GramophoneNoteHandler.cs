/*
 * Moves a note along a random diagonal while it spins and fades, destroying it when its lifetime
 * runs out. With brokenChance percent odds, a note starts cracked: it gets a one-second lifetime,
 * a crack sprite and no collider.
 */
using UnityEngine;

namespace Prefabs.UI.Task_Panels.MallardMansion.Gramophone_IO {
public class GramophoneNoteHandler : MonoBehaviour {

	[HideInInspector] public int brokenChance;
	[HideInInspector] public float speed;
	[SerializeField] private Sprite[] sprites;

	private Vector2 randomDirection;
	private float lifetime;

	private void Start() {
		lifetime = 5f;

		switch(Random.Range(0, 4)) {
			case 0: randomDirection = new Vector2(1, 1); break;
			case 1: randomDirection = new Vector2(1, -1); break;
			case 2: randomDirection = new Vector2(-1, 1); break;
			case 3: randomDirection = new Vector2(-1, -1); break;
		}

		if(Random.Range(0, 100) < brokenChance) {
			lifetime = 1f;

			int crackingIndex;
			// The roll runs from 1 to 100: 1–29 picks crack sprite 0, 30–69 picks sprite 1, and
			// 70–100 picks sprite 2.
			switch(Random.Range(0, 100) + 1) {
				case < 30: crackingIndex = 0; break;
				case < 70: crackingIndex = 1; break;
				default: crackingIndex = 2; break;
			}

			GetComponent<SpriteRenderer>().sprite = sprites[crackingIndex];
			GetComponent<Collider2D>().enabled = false;
		}
	}

	private void FixedUpdate() {
		// At 0.02 per step, a normal note lasts 250 fixed steps and a cracked one 50; alpha also
		// drops 0.02 per step.
		lifetime = Mathf.MoveTowards(lifetime, 0, 0.02f);
		GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.02f);
		if(lifetime <= 0) Destroy(gameObject);

		Transform noteTransform = transform;
		noteTransform.position += (Vector3)(speed * Time.fixedDeltaTime * randomDirection);
		noteTransform.eulerAngles = new Vector3(0, 0, noteTransform.eulerAngles.z + 0.5f);

		float distance = Vector2.Distance(noteTransform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
		// Beyond 4 units from the Player-tagged object, the color is replaced by a red tint that
		// fades to clear at 9 units, which overrides the per-step fade.
		if(distance > 4)
			noteTransform.GetComponent<SpriteRenderer>().color = Color.Lerp(new Color(1, 0.4f, 0.4f), new Color(1, 0.4f, 0.4f, 0), (distance - 4) / 5);
	}
}
}
