using System;
using UnityEngine;

/// <summary>
/// One entry of the debug menu. The title is a format string whose {0} is filled from the title
/// argument, so an entry can show its current state, e.g. "Toggle FPS Counter: {0}" with "On".
/// </summary>
public class DebugOption
{
	private Action<string> _action;
	private Func<string> _titleArgument;
	private Color? _color;

	public DebugOption(string title, Action<string> action, Func<string> titleArgument, Color? color)
	{
		Title = title;
		_action = action;
		_titleArgument = titleArgument;
		_color = color;
	}

	public string Title { get; private set; }

	/// <summary>
	/// White unless the entry was given a color.
	/// </summary>
	public Color Color
	{
		get { return _color.HasValue ? _color.Value : Color.white; }
	}

	/// <summary>
	/// Null for an entry without a title argument.
	/// </summary>
	public string GetTitleArgument()
	{
		return _titleArgument != null ? _titleArgument() : null;
	}

	/// <summary>
	/// Runs the entry with the text typed into the debug screen's input field.
	/// </summary>
	public void RunDebugOption(string optionString)
	{
		_action(optionString);
	}
}
