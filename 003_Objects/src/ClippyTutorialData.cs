/*
 * Describes one tutorial message: a translated text with optional format parameters, a screen
 * placement, and optional show, hide and finish callbacks. The placement type holds a position, an
 * anchor range and a pivot.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public partial struct ClippyTutorialMessage
{
	public TranslationItem Message;

	public string[] Params;

	public ClippyTutorialMessagePosition Position;

	public Action OnShow;

	public Action OnHide;

	public Action OnFinished;

	public ClippyTutorialMessage(TranslationItem _message, ClippyTutorialMessagePosition _position, Action _onShow = null, Action _onHide = null, Action _onFinished = null)
	{
		Message = _message;
		Params = null;
		Position = _position;
		OnShow = _onShow;
		OnHide = _onHide;
		OnFinished = _onFinished;
		overrideTypable = false;
	}

	/// <summary>
	/// Chains to the shorter constructor so that every field, including overrideTypable, is
	/// assigned first; only Params is then replaced.
	/// </summary>
	public ClippyTutorialMessage(TranslationItem _message, string[] _params, ClippyTutorialMessagePosition _position, Action _onShow = null, Action _onHide = null, Action _onFinished = null)
		: this(_message, _position, _onShow, _onHide, _onFinished)
	{
		Params = _params;
	}
}

public struct ClippyTutorialMessagePosition
{
	/// <summary>
	/// These have no initializers, so until other code sets them they hold zero vectors.
	/// </summary>
	public static ClippyTutorialMessagePosition Default;

	public static ClippyTutorialMessagePosition TopPosition;

	public Vector2 Position;

	public Vector2 MinAnchor;

	public Vector2 MaxAnchor;

	public Vector2 Pivot;

	public ClippyTutorialMessagePosition(Vector2 _position, Vector2 _minAnchor, Vector2 _maxAnchor, Vector2 _pivot)
	{
		Position = _position;
		MinAnchor = _minAnchor;
		MaxAnchor = _maxAnchor;
		Pivot = _pivot;
	}
	
}
