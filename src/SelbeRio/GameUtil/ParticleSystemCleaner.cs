using UnityEngine;

namespace SelbeRio.GameUtil
{
	/// <summary>On an effect prefab: once its particle system has finished, raises ParticleSystemDone and destroys the object.</summary>
	public class ParticleSystemCleaner : MonoBehaviour
	{
		public delegate void ParticleSystemDelegate(ParticleSystemEvent target);

		public event ParticleSystemDelegate ParticleSystemDone;

		ParticleSystem ps;
		bool done;

		void Awake()
		{
			ps = GetComponent<ParticleSystem>();
		}

		void Update()
		{
			if (done || ps.IsAlive())
				return;
			done = true;
			if (ParticleSystemDone != null)
				ParticleSystemDone(new ParticleSystemEvent(this));
			Destroy(gameObject);
		}
	}

	public class ParticleSystemEvent
	{
		public readonly ParticleSystemCleaner cleaner;

		public ParticleSystemEvent(ParticleSystemCleaner cleaner)
		{
			this.cleaner = cleaner;
		}
	}
}
