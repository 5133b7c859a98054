namespace SelbeRio.Events
{
	/// <summary>Global switches for every GenericMouseEvent: clicks, and hover (ENTER/EXIT).</summary>
	public class MouseEventProccessor
	{
		public static readonly MouseEventProccessor Instance = new MouseEventProccessor();

		public bool captureEvents = true;
		public bool captureMouseMouveEvents;
	}
}
