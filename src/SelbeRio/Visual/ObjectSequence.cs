using UnityEngine;

namespace SelbeRio.Visual
{
	/// <summary>Shows one of its children at a time.</summary>
	public class ObjectSequence : MonoBehaviour
	{
		/// <summary>Set in the scene; when empty, the transform's children are taken at Awake.</summary>
		public GameObject[] children;

		int currentChildIndex;

		public int CurrentChildIndex
		{
			get { return currentChildIndex; }
		}

		public GameObject CurrentChild
		{
			get { return children[currentChildIndex]; }
		}

		void Awake()
		{
			if (children == null || children.Length == 0)
			{
				children = new GameObject[transform.childCount];
				for (int i = 0; i < children.Length; i++)
					children[i] = transform.GetChild(i).gameObject;
			}
			setCurrentChildIndex(currentChildIndex);
		}

		public void setCurrentChildIndex(int index)
		{
			currentChildIndex = index;
			for (int i = 0; i < children.Length; i++)
				children[i].SetActive(i == index);
		}
	}
}
