/// <summary>
/// A button whose text is shown by another widget.
/// </summary>
public class UIButtonExtended : UIButton
{
	public UIWidget additionalTarget;
}
