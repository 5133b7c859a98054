namespace SelbeRio.Events
{
	public enum MouseEventType
	{
		LEFT_BUTTON_PRESSED,
		MouseDown = LEFT_BUTTON_PRESSED,
		Up,
		/// <summary>Released over the object it was pressed on.</summary>
		RELEASE_IN,
		CLICK = RELEASE_IN,
		ENTER,
		EXIT
	}
}
