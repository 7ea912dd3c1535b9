/*
 * Runs an endless random routine for a pet. Every 5 to 9 seconds it either plays an attack
 * animation or walks to one side, plays a hit and walks back. Coroutine steps set
 * targetDestination and the facing, and Update eases the position toward that point.
 */
using UnityEngine;
using System.Collections;

public class CauldronPet : MonoBehaviour {

	public Animation cauldronAnimator;
	Vector3 startPosition;
	Vector3 targetDestination;

	void Start () {
		startPosition = transform.position;
		targetDestination = startPosition + new Vector3(0f, 0f, 0f);
		StartCoroutine(CoreIEnumerator());
	}

	void PlayCoreAnimation () {
		// Range(0, 10) yields 0 to 9, so values 0 to 5 (60%) pick the slash and 6 to 9 pick the
		// pound.
		int randomChance = Random.Range(0, 10);

		if (randomChance < 6) {
		PlayAttackBasicAnim ();
		} else {
		PlayAttackPoundAnim ();
		}
	}

	IEnumerator CoreIEnumerator (){
		

		// The integer overload excludes 10, so the wait is a whole 5 to 9 seconds.
		yield return new WaitForSeconds(Random.Range(5, 10));
		int randomChance = Random.Range(0, 10);

		// Values 0 to 6 (70%) play an attack, and 7 to 9 take the walk.
		if (randomChance < 7) {
			PlayCoreAnimation ();
		} else {
			// This records the chosen side so that the return leg faces the opposite way.
			bool left = false;
			int walkRandomChance = Random.Range(0, 10);
			if (walkRandomChance < 5) {
				left = true;
				targetDestination = startPosition + new Vector3(-0.5f, 0f, 0.5f);
				transform.localEulerAngles = new Vector3 (0f, -90f, 0f);
			} else {
				targetDestination = startPosition + new Vector3(0.5f, 0f, -0.5f);
				transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
			}
				
			cauldronAnimator.Play ("Walk");
			yield return new WaitForSeconds (1.5f);
			transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			PlayGetHitAnim ();
			yield return new WaitForSeconds (1.25f);
			cauldronAnimator.Play ("Walk");
			targetDestination = startPosition + new Vector3(0f, 0f, 0f);
			if (left) {
				transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
			} else {
				transform.localEulerAngles = new Vector3 (0f, -90f, 0f);
			}
			yield return new WaitForSeconds (1.5f);
			transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			cauldronAnimator.Play ("Idle");
		}
		// Each cycle starts a fresh coroutine instead of looping inside this one.
		StartCoroutine (CoreIEnumerator());
	}

	void PlayAttackBasicAnim () {
		cauldronAnimator.Play ("Attack Slash");
		// The queued Idle plays once the attack clip ends.
		cauldronAnimator.PlayQueued ("Idle");
	}

	void PlayAttackPoundAnim () {
		cauldronAnimator.Play ("Attack Pound");
		cauldronAnimator.PlayQueued ("Idle");
	}

	void PlayGetHitAnim() {
		cauldronAnimator.Play ("Get Hit");
		cauldronAnimator.PlayQueued ("Idle");
	}

	void Update () {
		// This moves the pet a deltaTime times 2 fraction of the remaining gap per frame, so each
		// walk slows as it nears its target.
		transform.position = Vector3.Lerp(transform.position, targetDestination, Time.deltaTime * 2f);
	}
}
