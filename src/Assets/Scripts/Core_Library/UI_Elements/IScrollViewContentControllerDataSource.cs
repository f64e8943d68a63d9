namespace Assets.Scripts.Core_Library.UI_Elements
{
	/// <summary>
	/// What a ScrollViewContentController asks of the object named as its data source: how many
	/// rows there are, to fill the cell shown at a row, and what to do when a cell is tapped.
	/// </summary>
	public interface IScrollViewContentControllerDataSource
	{
		int NumberOfCellsInTable();

		void ConfigureCellForIndex(ScrollViewContentCell cell, int index);

		void CellSelected(ScrollViewContentCell cell, int index);
	}
}
