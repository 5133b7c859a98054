/*
 * Mouse events whose target is the ObjectSequence on the same object.
 */
using SelbeRio.Visual;

namespace SelbeRio.Events
{
	public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
	{
		protected override ObjectSequence getTarget()
		{
			return GetComponent<ObjectSequence>();
		}
	}
}
