using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the task panels call on engine types.
/// </summary>
public static class PanelExtensions
{
    /// <summary>Makes a graphic clickable: its button (added when missing) runs the action.</summary>
    public static void AddButtonClick(this MonoBehaviour _owner, Graphic _target, UnityAction _onClick)
    {
        Button _button = _target.TryGetComponent(out Button _existing) ? _existing : _target.gameObject.AddComponent<Button>();
        _button.onClick.AddListener(_onClick);
    }

    /// <summary>Whether the engine object is gone (null or destroyed).</summary>
    public static bool IsNull(this UnityEngine.Object _object) => _object == null;

    public static Vector3 ConvertToVector3(this Vector3 _vector) => new Vector3(_vector.x, _vector.y, _vector.z);

    /// <summary>The float rounded to the nearest int.</summary>
    public static int ToInt(this float _value) => Mathf.RoundToInt(_value);

    /// <summary>Whether the array holds a value equal to the one given, by the comparison given.</summary>
    public static bool ContainsStruct<T>(this T[] _array, T _value, Func<T, T, bool> _equals) where T : struct =>
        _array != null && _array.Any(_item => _equals(_item, _value));

    public static bool IsEmpty(this string _text) => string.IsNullOrEmpty(_text);

    /// <summary>
    /// Whether one value lies in the first range and another value (by size, either sign) in the
    /// second: e.g. a stick's axes near 0 and near 1.
    /// </summary>
    public static bool CheckIfOneValueIsInBetweenOfAnotherGivenValues(this float[] _values, float _firstMin, float _firstMax, float _secondMin, float _secondMax)
    {
        for (int i = 0; i < _values.Length; i++)
            for (int j = 0; j < _values.Length; j++)
                if (i != j && _values[i] >= _firstMin && _values[i] <= _firstMax
                    && Mathf.Abs(_values[j]) >= _secondMin && Mathf.Abs(_values[j]) <= _secondMax)
                    return true;
        return false;
    }

    /// <summary>Runs the coroutine on the scene-wide behaviour, so it outlives its starter.</summary>
    public static Coroutine StartCoroutine(this IEnumerator _routine) => SharedMonoBehaviour.Instance.StartCoroutine(_routine);

    /// <summary>Stops a coroutine started on the scene-wide behaviour.</summary>
    public static void StopCoroutine(this Coroutine _routine) => SharedMonoBehaviour.Instance.StopCoroutine(_routine);

    /// <summary>Hands the reference out and tells whether it is missing.</summary>
    public static bool IsNot<T>(this T _value, out T _result) where T : class
    {
        _result = _value;
        return _value == null;
    }

    public static bool IsNotNull<T>(this T _value) where T : class => _value != null;

    /// <summary>One element picked at random.</summary>
    public static T GetRandomElement<T>(this System.Collections.Generic.IList<T> _items) => _items[UnityEngine.Random.Range(0, _items.Count)];

    /// <summary>The first component whose object is switched on (or off) as asked.</summary>
    public static T GetToggled<T>(this T[] _items, bool _isActive) where T : Component =>
        _items.FirstOrDefault(_item => _item != null && _item.gameObject.activeSelf == _isActive);

    /// <summary>Writes the line to the log, filed under its subject.</summary>
    public static void Log(this string _message, Architecture.LogType _type) => Debug.Log("[" + _type + "] " + _message);

    /// <summary>Whether two rects overlap on screen (one inside the other counts when allowed).</summary>
    public static bool overlaps(this RectTransform _rect, RectTransform _other, bool allowInverse = false)
    {
        Rect _a = WorldRect(_rect), _b = WorldRect(_other);
        return _a.Overlaps(_b, allowInverse);
    }

    /// <summary>Whether a point lies inside the rect.</summary>
    public static bool overlaps(this RectTransform _rect, Vector3 _point) => WorldRect(_rect).Contains(_point);

    /// <summary>Places the rect at a position of its parent (its anchored position).</summary>
    public static void SetAPivot(this RectTransform _rect, Vector2 _position) => _rect.anchoredPosition = _position;

    /// <summary>The first component under the object (itself left out) that is not among those given.</summary>
    public static T GetComponentInChildrenExclude<T>(this Component _owner, T[] _exclude) where T : Component =>
        _owner.GetComponentsInChildren<T>(true).FirstOrDefault(_c => _c.gameObject != _owner.gameObject && !_exclude.Contains(_c));

    /// <summary>Whether the mouse is over the rect or one of the rects under it.</summary>
    public static bool MouseOverRecursive(this RectTransform _rect) =>
        _rect.GetComponentsInChildren<RectTransform>(true).Any(_r => RectTransformUtility.RectangleContainsScreenPoint(_r, Input.mousePosition, null));

    /// <summary>Destroys the transform's object.</summary>
    public static void Destroy(this Transform _transform) => UnityEngine.Object.Destroy(_transform.gameObject);

    private static Rect WorldRect(RectTransform _rect)
    {
        Vector3[] _corners = new Vector3[4];
        _rect.GetWorldCorners(_corners);
        return Rect.MinMaxRect(_corners[0].x, _corners[0].y, _corners[2].x, _corners[2].y);
    }

    /// <summary>Plays a long sound looping on the source, unless that clip already plays there.</summary>
    public static void StartLongSound(this AudioSource _source, string _id, AudioClip _clip)
    {
        if (_source.isPlaying && _source.clip == _clip) return;
        _source.clip = _clip;
        _source.loop = true;
        _source.Play();
    }

    /// <summary>The position with its height replaced.</summary>
    public static Vector3 SetYPosition(this Component _owner, Vector3 _position, float _y) => new Vector3(_position.x, _y, _position.z);

    /// <summary>
    /// The colour moved toward another by the fraction given; within one colour step (1/255) of it, the other colour
    /// itself, so repeated calls reach it (a spill wiped away ends at alpha 0).
    /// </summary>
    public static Color Lerped(this Color _from, Color _to, float _t)
    {
        Color _lerped = Color.Lerp(_from, _to, _t);
        Color _left = _to - _lerped;
        return Mathf.Max(Mathf.Abs(_left.r), Mathf.Abs(_left.g), Mathf.Abs(_left.b), Mathf.Abs(_left.a)) < 1f / 255f ? _to : _lerped;
    }

    /// <summary>The component of the type on the object; throws when the object has none.</summary>
    public static T GetRequiredComponent<T>(this Component _owner) where T : Component
    {
        T _component = _owner.GetComponent<T>();
        if (_component == null)
            throw new InvalidOperationException($"{_owner.name} needs a {typeof(T).Name}.");
        return _component;
    }

    /// <summary>The world-space box the rect covers (flat on the rect's plane).</summary>
    public static Bounds GetWorldRect(this RectTransform _rect)
    {
        Vector3[] _corners = new Vector3[4];
        _rect.GetWorldCorners(_corners);
        Bounds _bounds = new Bounds(_corners[0], Vector3.zero);
        for (int i = 1; i < 4; i++)
            _bounds.Encapsulate(_corners[i]);
        return _bounds;
    }

    /// <summary>The text in a rich-text size tag (for TextMesh Pro).</summary>
    public static string FontSize(this string _text, int _size) => $"<size={_size}>{_text}</size>";

    /// <summary>Whether the value lies between the two bounds, both included.</summary>
    public static bool Between(this float _value, float _min, float _max) => _value >= _min && _value <= _max;

    /// <summary>
    /// Shows a panel's contents and runs the task's setup; with no contents object (none set in the
    /// panel) the fallback runs in its place.
    /// </summary>
    public static void RespectAndDoTask(this GameObject _contents, Action _doTask, Action _fallback = null)
    {
        if (_contents != null)
        {
            _contents.SetActive(true);
            _doTask?.Invoke();
        }
        else
        {
            _fallback?.Invoke();
        }
    }

    /// <summary>
    /// Puts the gamepad cursor on the canvas and shows it (isActive), or hides it; the cursor shown
    /// becomes the one the gamepad drives (GamepadHelper.GamepadCursorMethod).
    /// </summary>
    public static void RefreshGamepadCursor(this Canvas _canvas, RectTransform _cursor, bool isActive)
    {
        if (_cursor == null) return;
        if (isActive)
        {
            if (_canvas != null && _cursor.parent != _canvas.transform)
                _cursor.SetParent(_canvas.transform, true);
            _cursor.SetAsLastSibling();
            GamepadHelper.GamepadCursorMethod = _cursor;
        }
        else if (GamepadHelper.GamepadCursorMethod == _cursor)
        {
            GamepadHelper.GamepadCursorMethod = null;
        }
        _cursor.gameObject.SetActive(isActive);
    }

    /// <summary>Whether the gamepad's cursor is over the rect (false with no cursor).</summary>
    public static bool CheckGamepadCursorInside(this RectTransform _rect)
    {
        RectTransform _cursor = GamepadHelper.GamepadCursorMethod;
        return _cursor != null && RectTransformUtility.RectangleContainsScreenPoint(_rect, _cursor.position);
    }

    /// <summary>Whether the gamepad's cursor is away from the rect (false with no cursor).</summary>
    public static bool CheckGamepadCursorOutside(this RectTransform _rect)
    {
        RectTransform _cursor = GamepadHelper.GamepadCursorMethod;
        return _cursor != null && !RectTransformUtility.RectangleContainsScreenPoint(_rect, _cursor.position);
    }
}
