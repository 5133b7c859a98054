/*
 * Mouse events whose target is the GameObject the component sits on.
 */
using UnityEngine;

namespace SelbeRio.Events
{
	public class MouseEventSystem : GenericMouseEvent<GameObject>
	{
		protected override GameObject getTarget()
		{
			return gameObject;
		}
	}
}
