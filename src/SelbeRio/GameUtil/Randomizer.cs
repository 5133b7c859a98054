using System;
using System.Collections.Generic;

namespace SelbeRio.GameUtil
{
	/// <summary>Draws values from Min..Max (inclusive) without repeating one until the rule is reset.</summary>
	public class Randomizer
	{
		public class RandomRule
		{
			List<int> blocks = new List<int>();

			public void addBlock(int value)
			{
				blocks.Add(value);
			}

			public bool isBlocked(int value)
			{
				return blocks.Contains(value);
			}

			/// <summary>The value blocked last.</summary>
			public int getLastBlock()
			{
				return blocks[blocks.Count - 1];
			}

			public void Reset()
			{
				blocks.Clear();
			}
		}

		public RandomRule randomRule = new RandomRule();

		int min, max;
		bool startOverWhenFull;

		/// <summary>Draws indices into values. With startOverWhenFull false it never starts over by itself: the owner resets randomRule.</summary>
		public Randomizer(Array values, bool startOverWhenFull = true) : this(0, values.Length - 1)
		{
			this.startOverWhenFull = startOverWhenFull;
		}

		public Randomizer(int min, int max)
		{
			this.min = min;
			this.max = max;
			startOverWhenFull = true;
		}

		public int Min
		{
			get { return min; }
		}

		public int Max
		{
			get { return max; }
		}

		/// <summary>An unblocked value, now blocked. When all are blocked it starts over, or, when it may not,
		/// returns any value in range and blocks nothing.</summary>
		public int getRandom(bool startOverWhenFull = true)
		{
			List<int> free = freeValues();
			if (free.Count == 0)
			{
				if (!startOverWhenFull || !this.startOverWhenFull)
					return UnityEngine.Random.Range(min, max + 1);
				randomRule.Reset();
				free = freeValues();
			}
			int value = free[UnityEngine.Random.Range(0, free.Count)];
			randomRule.addBlock(value);
			return value;
		}

		List<int> freeValues()
		{
			List<int> free = new List<int>();
			for (int i = min; i <= max; i++)
				if (!randomRule.isBlocked(i))
					free.Add(i);
			return free;
		}
	}
}
