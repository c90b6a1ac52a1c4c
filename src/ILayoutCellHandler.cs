/// <summary>
/// A component in a layout cell that places its content when the cell gets its rect.
/// </summary>
public interface ILayoutCellHandler
{
	void RepositionForCell(LayoutCellInfo info);
}
