using System;
using UnityEngine;

public class UnseenCharacterCountControl : CountControl
{
	public UnseenCharacterCountControl() : base()
	{
	}

	public override int GetCount ()
	{
		var unseenHeroString = ClientAccountData.LocalPlayer.unseenHeroString;
		var count = unseenHeroString.Split (new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
		return count.Length;
	}
}
