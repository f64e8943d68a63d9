namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// A cell showing something that changes with time (a countdown); its list updates it every frame.
	/// </summary>
	public interface IScrollViewCellTimeSensitiveContent
	{
		void UpdateTimeSensitiveContent();
	}
}
