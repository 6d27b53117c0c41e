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

	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	private void GenerateRandomDocument()
	{
	}

	private void CreateNewDocument()
	{
	}

	private void ChooseRules()
	{
	}

	private void ReloadActiveDocument()
	{
	}

	public void ReleaseStamper(bool createStamp)
	{
	}

	private void MakeStamp()
	{
	}

	public void GrabStamper(GameObject stamper)
	{
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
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
        }

        public bool NumberValid(float n)
        {
            return default(bool);
        }

        /// <summary>
        /// Bounds are inclusive on both ends; the result is an array of numbers rather than a
        /// single pair.
        /// </summary>
        public float[] ValidRange(float minInclusive, float maxInclusive)
        {
            return null;
        }

        public float[] InvalidRange(float minInclusive, float maxInclusive)
        {
            return null;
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
        }

        public bool StringValid(string s)
        {
            return default(bool);
        }

        /// <summary>
        /// Splits a full option list into the entries a document may show for this rule;
        /// InvalidItems gives the opposite split.
        /// </summary>
        public string[] ValidItems(string[] allItems)
        {
            return null;
        }

        public string[] InvalidItems(string[] allItems)
        {
            return null;
        }
        #endregion
    }
}
