using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using static GamepadCursor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Document-stamping panel: the stamp is dragged like other panel items and can also be steered
/// with a gamepad cursor.
/// </summary>
public partial class StampDocuments : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	[SerializeField]
	private GameObject documentPaper;

	[SerializeField]
	private GameObject stampObject;

	[SerializeField]
	private GameObject stampPrefab;

	[SerializeField]
	private Transform stampContainer;

	[SerializeField]
	private RectTransform stampArea;

	[SerializeField]
	private RectTransform confirmPosition;

	[SerializeField]
	private RectTransform rejectPosition;

	[SerializeField]
	private Image gooseHead;

	[SerializeField]
	private TextMeshProUGUI[] rightInfo;

	[SerializeField]
	private TextMeshProUGUI[] leftInfo;

	[SerializeField]
	private Image[] feathers;

	[SerializeField]
	private SfxGroup sfx;

	/// <summary>
	/// Range arrays are read as bounds for generated document stats; heights and ages are whole
	/// numbers, weight may be fractional.
	/// </summary>
	[SerializeField]
	private int[] heightRange;

	[SerializeField]
	private float[] weightRange;

	[SerializeField]
	private int[] ageRange;

	private DraggableTaskPanel.DraggableItem stamp;

	private Vector2 stampPos;

	private DocumentComparison activeDocument;

	private int completedCount;

	private bool documentOnScreen;

	private float nextDocumentAction;

	/// <summary>
	/// Number and string rules both point at a document stat through statIndex, so these indices
	/// must line up with the info rows.
	/// </summary>
	private NumberRuleItem[] numberRules;

	private StringsRuleItem[] stringsRules;

	/// <summary>Documents stamped right that complete the task.</summary>
	private const int DOCUMENTS_TO_COMPLETE = 3;

	/// <summary>Seconds before the next document comes, once one is stamped.</summary>
	private const float NEXT_DOCUMENT_DELAY = 1f;

	/// <summary>The feather colours a rule can name.</summary>
	private static readonly string[] featherColours = { "white", "black", "red", "blue", "green", "yellow", "purple" };

	protected override void Awake()
	{
		base.Awake();
		stamp = new DraggableTaskPanel.DraggableItem(stampObject.GetComponent<Image>());
		setupDraggableItem(stamp, (RectTransform)stampObject.transform, (RectTransform)transform);
		stampPos = stampObject.transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		completedCount = 0;
		stampObject.transform.localPosition = stampPos;
		ChooseRules();
		CreateNewDocument();

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();
	}

	private void OnDisable()
	{
		ReleaseStamper(false);
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
	}

	private void Update()
	{
		// The held stamper follows the pointer.
		if (stamp.dragging)
			stamp.DragItem();

		// A stamped document goes; after a pause the next one comes.
		if (!documentOnScreen && !finished && Time.time >= nextDocumentAction)
			CreateNewDocument();
	}

	private void GenerateRandomDocument()
	{
		int[] colours = (int[])System.Enum.GetValues(typeof(C2_Comparison.SymbolicationColor));
		// The ranges are narrowed in place by the rules, so each document starts from copies.
		activeDocument = DocumentComparison.RandomDocument((int[])heightRange.Clone(), (float[])weightRange.Clone(), (int[])ageRange.Clone(), colours, numberRules, stringsRules);
	}

	private void CreateNewDocument()
	{
		foreach (Transform mark in stampContainer)
			Destroy(mark.gameObject);
		GenerateRandomDocument();
		ReloadActiveDocument();
		documentPaper.SetActive(true);
		documentOnScreen = true;
	}

	/// <summary>
	/// Draws the rules the documents follow: three rows of five, the height, weight and age limits
	/// then two feather-colour rules a row.
	/// </summary>
	private void ChooseRules()
	{
		numberRules = new NumberRuleItem[15];
		stringsRules = new StringsRuleItem[15];
		for (int row = 0; row < 3; row++)
		{
			numberRules[row * 5] = new NumberRuleItem(Random.Range(heightRange[0], heightRange[1] + 1), 0);
			numberRules[row * 5 + 1] = new NumberRuleItem(Random.Range(weightRange[0], weightRange[1]), 1);
			numberRules[row * 5 + 2] = new NumberRuleItem(Random.Range(ageRange[0], ageRange[1] + 1), 2);
			for (int i = 0; i < 3; i++)
				numberRules[row * 5 + i].compareType = Random.value > 0.5f ? NumberRuleItem.CompareType.Greater : NumberRuleItem.CompareType.Less;
			for (int i = 3; i < 5; i++)
			{
				string[] named = featherColours.OrderBy(_ => Random.value).Take(3).ToArray();
				stringsRules[row * 5 + i] = new StringsRuleItem(named, 3, Random.Range(0, 2));
			}
		}

		// The last row's first feather rule, which the feathers are coloured by, is shown on the left.
		StringsRuleItem rule = stringsRules[13];
		if (leftInfo.Length > 0)
			leftInfo[0].text = (rule.IsInversion ? "Feathers must not be: " : "Feathers must be: ") + string.Join(", ", rule.Options);
	}

	/// <summary>The document shows its stats on the right and its goose's feathers in its colour.</summary>
	private void ReloadActiveDocument()
	{
		string[] stats = { activeDocument.height.ToString("0.0"), activeDocument.weight.ToString("0.0"), activeDocument.age.ToString("0") };
		for (int i = 0; i < rightInfo.Length && i < stats.Length; i++)
			rightInfo[i].text = stats[i];

		Color colour = ((C2_Comparison.SymbolicationColor)activeDocument.color) switch
		{
			C2_Comparison.SymbolicationColor.WHITE => Color.white,
			C2_Comparison.SymbolicationColor.BLACK => Color.black,
			C2_Comparison.SymbolicationColor.RED => Color.red,
			C2_Comparison.SymbolicationColor.BLUE => Color.blue,
			C2_Comparison.SymbolicationColor.GREEN => Color.green,
			C2_Comparison.SymbolicationColor.YELLOW => Color.yellow,
			C2_Comparison.SymbolicationColor.PURPLE => Color.magenta,
			_ => Color.white
		};
		foreach (Image feather in feathers)
			feather.color = colour;
	}

	/// <summary>Let go (stamping when asked), the stamper goes back to its place.</summary>
	public void ReleaseStamper(bool createStamp)
	{
		if (createStamp && stamp.dragging && documentOnScreen)
			MakeStamp();
		stamp.StopDragging(false);
		stampObject.transform.localPosition = stampPos;
	}

	/// <summary>
	/// The stamper on the document's approve box accepts it, on its reject box rejects it; a right
	/// choice counts, and enough of them complete the task.
	/// </summary>
	private void MakeStamp()
	{
		Vector3 at = stampObject.transform.position;
		bool accepted = confirmPosition.rect.Contains(confirmPosition.InverseTransformPoint(at));
		bool rejected = rejectPosition.rect.Contains(rejectPosition.InverseTransformPoint(at));
		if (!accepted && !rejected)
			return;

		GameObject mark = Instantiate(stampPrefab, stampContainer);
		mark.transform.position = at;
		mark.SetActive(true);

		if (activeDocument.IsChoiceCorrect(accepted))
		{
			completedCount++;
			sfx.Play("Correct");
		}
		else
		{
			sfx.Play("Wrong");
		}

		documentOnScreen = false;
		nextDocumentAction = Time.time + NEXT_DOCUMENT_DELAY;
		if (completedCount >= DOCUMENTS_TO_COMPLETE)
			CompleteTask();
	}

	public void GrabStamper(GameObject stamper)
	{
		if (documentOnScreen)
			stamp.StartDragging(stamper.GetComponent<Image>(), true);
	}

	public void OnGamepadConnected()
	{
		stamp.allowGamepadMovement = true;
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)stampObject.transform).anchoredPosition, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		stamp.allowGamepadMovement = false;
		gamepadCursor.OnEndGamepadInteraction();
	}

	public void OnGamepadUpdate()
	{
		// The cursor holds the stamper while it is taken up, and is free otherwise.
		if (stamp.dragging)
			gamepadCursor.Lock(((RectTransform)stampObject.transform).anchoredPosition);
		else
			gamepadCursor.Unlock();
	}

    public partial class NumberRuleItem
    {
        #region Is used in StampDocuments

        /// <summary>
        /// Only two directions exist, so a rule is always a single one-sided threshold, never a
        /// band.
        /// </summary>
        public enum CompareType
        {
            Greater,
            Less
        }

        public CompareType compareType;

        public float number;

        public int statIndex;

        /// <summary>
        /// The compare direction is not a parameter here, unlike the string rule, so compareType is
        /// set separately from the constructor call.
        /// </summary>
        public NumberRuleItem(float _number, int _statIndex)
        {
            number = _number;
            statIndex = _statIndex;
        }

        /// <summary>Whether the number keeps to the rule (the rule's own number too, with Equals).</summary>
        public bool NumberValid(float n)
        {
            if (Equals && Mathf.Approximately(n, number))
                return true;
            return compareType == CompareType.Greater ? n > number : n < number;
        }

        /// <summary>
        /// Bounds are inclusive on both ends; the result is an array of numbers rather than a
        /// single pair.
        /// </summary>
        public float[] ValidRange(float minInclusive, float maxInclusive)
        {
            return Steps(minInclusive, maxInclusive).Where(NumberValid).ToArray();
        }

        public float[] InvalidRange(float minInclusive, float maxInclusive)
        {
            return Steps(minInclusive, maxInclusive).Where(n => !NumberValid(n)).ToArray();
        }

        /// <summary>The whole numbers from the lower bound up to the upper one.</summary>
        private static System.Collections.Generic.IEnumerable<float> Steps(float minInclusive, float maxInclusive)
        {
            for (float n = Mathf.Ceil(minInclusive); n <= maxInclusive; n++)
                yield return n;
        }

        #endregion
    }

    public partial class StringsRuleItem
    {
        #region Is used in StampDocuments
        /// <summary>
        /// The listed strings are either required or forbidden in the stat's text, depending on
        /// this value.
        /// </summary>
        public enum CompareType
        {
            MustContain,
            MustNotContain
        }

        public CompareType compareType;

        public string[] strings;

        public int statIndex;

        /// <summary>
        /// The compare type arrives as an int and corresponds to the CompareType order: 0 is
        /// MustContain, 1 is MustNotContain.
        /// </summary>
        public StringsRuleItem(string[] _strings, int _statIndex, int _compareType)
        {
            strings = _strings;
            statIndex = _statIndex;
            compareType = (CompareType)_compareType;
        }

        public bool StringValid(string s)
        {
            bool named = Options.Contains(s);
            return compareType == CompareType.MustContain ? named : !named;
        }

        /// <summary>
        /// Splits a full option list into the entries a document may show for this rule;
        /// InvalidItems gives the opposite split.
        /// </summary>
        public string[] ValidItems(string[] allItems)
        {
            return allItems.Where(StringValid).ToArray();
        }

        public string[] InvalidItems(string[] allItems)
        {
            return allItems.Where(item => !StringValid(item)).ToArray();
        }
        #endregion
    }
}
