/*
 * Makes an object pulse in scale with DOTween: a coroutine tweens localScale up by an offset and
 * back to the scale captured in Awake, each half taking duration/2. It repeats until endPulsating
 * clears the flag, which restores the original scale.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace SelbeRio {
	namespace Interface {
		public class ScalePulser : MonoBehaviour {
			private Vector3 oldScale;
			private bool isShaking=false;
			public float defaultDuration=1f;
			public Vector3 defaultScaleAmount = new Vector3(0.1f,0.1f,0f);
			private Tween pulsating;
			private Coroutine pulseLoop;

			void Awake() {
				oldScale = this.gameObject.transform.localScale;
			}

			public void startPulsating(Vector3 scaleAmount,float duration) {
				isShaking = true;
				// Stopping the previous loop keeps two coroutines from tweening the same transform
				// after a repeated start.
				if (pulseLoop != null) StopCoroutine(pulseLoop);
				pulseLoop = StartCoroutine(doScale(scaleAmount,duration));
			}
			public void startPulsating(){
				isShaking = true;
				if (pulseLoop != null) StopCoroutine(pulseLoop);
				pulseLoop = StartCoroutine(doScale(defaultScaleAmount,defaultDuration));
			}

			private IEnumerator doScale(Vector3 scaleAmount,float duration) {
				while(isShaking) {
					// With the defaults, a scale of 1 grows to 1.1 on x and y over 0.5 s, then
					// returns over 0.5 s.
					pulsating = this.gameObject.transform.DOScale(oldScale + scaleAmount,duration/2f).SetEase(Ease.Linear);
					yield return new WaitForSeconds(duration/2f);
					pulsating = this.gameObject.transform.DOScale(oldScale,duration/2f).SetEase(Ease.Linear);
					yield return new WaitForSeconds(duration/2f);
				}
			}

			public void endPulsating() {
				if (isShaking) {
					pulsating.Kill(false);
					isShaking = false;
				}
				this.gameObject.transform.localScale = oldScale;
			}
		}
	}
}
