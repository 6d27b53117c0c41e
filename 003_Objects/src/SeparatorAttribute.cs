/*
 * Holds a separator's optional title, its boldness, and an optional offset above; fields a
 * constructor skips keep null, false or 0.
 */
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
	public readonly string Title;
	public readonly bool BoldTitle;
	public readonly bool WithOffset;
	public readonly int AboveOffset;
	
	/// <summary>
	/// A title alone chains to the (string, bool) overload, so it is bold.
	/// </summary>
	public SeparatorAttribute(string title) : this(title, true) { }

	public SeparatorAttribute(string title, bool boldTitle = true)
	{
		Title = title;
		BoldTitle = boldTitle;
	}

	public SeparatorAttribute(bool withOffset = false, int aboveOffset = 0)
	{
		WithOffset = withOffset;
		AboveOffset = aboveOffset;
	}
	
	/// <summary>
	/// A (string, bool, int) call lands here; BoldTitle keeps its default false.
	/// </summary>
	public SeparatorAttribute(string title, bool withOffset = false, int aboveOffset = 0)
	{
		Title = title;
		WithOffset = withOffset;
		AboveOffset = aboveOffset;
	}
	
	public SeparatorAttribute(string title, bool boldTitle = true, bool withOffset = false, int aboveOffset = 0) 
	{
		Title = title;
		WithOffset = withOffset;
		AboveOffset = aboveOffset;
		BoldTitle = boldTitle;
	}
}
