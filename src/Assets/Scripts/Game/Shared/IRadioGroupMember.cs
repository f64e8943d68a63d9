namespace Assets.Scripts.Game.Shared
{
	/// <summary>
	/// A member of a RadioGroup: it learns its group and is told whether it is the selected one.
	/// </summary>
	public interface IRadioGroupMember
	{
		void setParent(RadioGroup parent);

		void setSelected(bool selected);
	}
}
