/*
 * Moves a bus transform between scene points each frame, along one of two paths. If a saved flag
 * is set at startup, the bus starts at the station and departs toward an end point; it is hidden
 * and reset to firstPos when close to that point. If another script sets CallMiniBus, the bus is
 * pulled toward the station; once close, it plays a stop animation and raises BusIsComing after a
 * short delay. Both paths lerp from the current position, so each frame covers only part of the
 * remaining distance. The wheels spin by the same animation curve on both paths.
 */
using UnityEngine;

namespace ZalvaFen.Managers {
	public class MiniBus : MonoBehaviour {
		[SerializeField] AnimationCurve takeOffAnimationCurve;
		[SerializeField] Transform miniBus;
		[SerializeField] Animator bodyAnimator;
		[SerializeField] float speed;

		bool moveMiniBusOnload; // behave miniBus when user is on load page
		[SerializeField] Transform firstPos;
		[SerializeField] Transform busStation; // station that bus come from
		[SerializeField] Transform endPosStation;
		[SerializeField] Transform wheel01;
		[SerializeField] Transform wheel02;

		float time;
		[SerializeField] float timeTakeOffForWheels;
		[SerializeField] float timeBreakForWheels;
		float animationTimePosition = 1;

		static readonly int Idle = Animator.StringToHash("Idle");
		static readonly int Stop = Animator.StringToHash("Stop");

		[SerializeField] float takeOffSpeed = 0.1f;
		const float Delay = 0.5f;

		public bool CallMiniBus { private get; set; }

		public bool BusIsComing { get; private set; }

		void Start () {
			BusIsComing = false;

			// A stored true means the bus appears at the station on load and runs the departure
			// path.
			moveMiniBusOnload = PlayerPrefsManager.GetBusStatus();
			
			if (moveMiniBusOnload) {
				miniBus.gameObject.SetActive(true);
				miniBus.position = busStation.position;
			}
		}

		/// <summary>
		/// The call step runs before the departure step within each frame.
		/// </summary>
		void LateUpdate () {
			CallMinibus();
			MinibusOnloadBehave();
		}

		void MinibusOnloadBehave () {
			if (moveMiniBusOnload) {
				PlayerPrefsManager.SetBusStatus(false);
				
				time += Time.deltaTime;
				animationTimePosition = takeOffSpeed;
				// The lerp factor is deltaTime times the curve value at time*takeOffSpeed. With
				// takeOffSpeed 0.1 and 5 s elapsed, the curve is read at 0.5, so the bus's
				// acceleration follows the curve's shape. Because the start point is the current
				// position, the bus only approaches the end point.
				SetMinibusPosition(miniBus.position, endPosStation.position ,takeOffAnimationCurve.Evaluate(time * takeOffSpeed));
				
				if(miniBus.gameObject.activeSelf) {
					bodyAnimator.SetTrigger(Idle);
				}
				
				timeTakeOffForWheels += Time.deltaTime;
				ControlWheelsRotation(timeTakeOffForWheels);

				// A squared distance of 5 is about 2.24 units, so the bus is hidden that far
				// before the end point instead of waiting for an exact arrival.
				if ((miniBus.position - endPosStation.position).sqrMagnitude <= 5) {
					miniBus.gameObject.SetActive(false);
					moveMiniBusOnload = false;
					miniBus.transform.position = firstPos.position;
				}
			}
		}

		void CallMinibus () {
			if (CallMiniBus) {
				miniBus.gameObject.SetActive(true);
				if(!moveMiniBusOnload) {
					// With a factor of 1, each frame moves the bus deltaTime of the remaining
					// distance, about 1/60 at 60 fps.
					SetMinibusPosition(miniBus.position, busStation.position, 1);
					// This counts down from the inspector value, so the curve is read at a
					// shrinking time and can go below zero.
					timeBreakForWheels -= Time.deltaTime;
					ControlWheelsRotation(timeBreakForWheels);
				}
				
				if(Vector3.Distance(miniBus.position, busStation.position) < 5)
					animationTimePosition -= Time.deltaTime * 0.25f;

				// This uses Vector2, so z is ignored. WaitForBus clears CallMiniBus at once, so
				// the next frame skips this block and the coroutine starts only once per call.
				if (Vector2.Distance (miniBus.position, busStation.position) <= 0.3 && !moveMiniBusOnload) {
					if(!BusIsComing) {
						if (CallMiniBus)
							bodyAnimator.SetTrigger(Stop);
						StartCoroutine (WaitForBus ());
					}
					else {
						bodyAnimator.SetTrigger (Stop);
						return;
					}
				}
			}
		}

		void SetMinibusPosition (Vector3 startPos, Vector3 targetPos, float evaluateTime) {
			miniBus.position = Vector3.Lerp(startPos, targetPos, Time.deltaTime * evaluateTime);
		}

		/// <summary>
		/// The rotation is 45 times the curve value in degrees per frame, so the spin rate depends
		/// on frame rate. The curve is read with speed while the bus is called and with
		/// takeOffSpeed otherwise.
		/// </summary>
		void ControlWheelsRotation (float wheelTimer) {
			if(CallMiniBus) {
				wheel01.Rotate(Vector3.forward, 45 * takeOffAnimationCurve.Evaluate(wheelTimer * speed));
				wheel02.Rotate(Vector3.forward, 45 * takeOffAnimationCurve.Evaluate(wheelTimer * speed));
			}
			else {
				wheel01.Rotate(Vector3.forward, 45 * takeOffAnimationCurve.Evaluate(wheelTimer * takeOffSpeed));
				wheel02.Rotate(Vector3.forward, 45 * takeOffAnimationCurve.Evaluate(wheelTimer * takeOffSpeed));
			}
		}
		
		/// <summary>
		/// Waits for Delay through Yielding.Get before BusIsComing turns true.
		/// </summary>
		System.Collections.IEnumerator WaitForBus() {
			CallMiniBus = false;
			yield return Yielding.Get(Delay);
			BusIsComing = true;
		}
	}
}
