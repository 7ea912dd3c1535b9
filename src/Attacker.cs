/*
 * Moves a character toward a destination and drives its animator. SetTargetDestination faces the
 * new point, starts walking and begins a polling coroutine, while Update eases the position toward
 * the target each frame. When the character is within 0.4 units, the poll stops walking, pins the
 * destination to the current position and applies the requested final rotation.
 */
using UnityEngine;
using System.Collections;

public class Attacker : GameClass {

	public Animator animator;
	private Vector3 targetDestination;
	private Vector3 targetRotation;
	public Sprite attackerIcon;

	// Use this for initialization
	void Start () {
		targetDestination = transform.position;
	}

	public void SetTargetDestination (Vector3 newDestination, Vector3 newTargetRotation) {
		targetRotation = newTargetRotation;
		targetDestination = newDestination;
		// This also cancels a pending Die delay, so only one CheckIfNear chain runs at a time.
		StopAllCoroutines ();
		transform.LookAt (newDestination);
		StartCoroutine (CheckIfNear());
		animator.SetBool ("walking", true);
	}

	IEnumerator CheckIfNear () {
		yield return new WaitForSeconds(0.01f);
		if (Vector3.Distance(targetDestination, transform.position) < 0.4f) {
			animator.SetBool ("walking", false);
			targetDestination = transform.position;
			transform.eulerAngles = targetRotation;
		} else {
			StartCoroutine (CheckIfNear());
		}
	}

	public void KillAttacker () {
		StartCoroutine (Die());
	}

	public void VictoriousAttacked () {
		
	}

	public void AttackPlayer () {
		animator.SetTrigger ("attack");
	}

	public void Cheer () {
		animator.SetTrigger ("cheer");
	}

	IEnumerator Die () {
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		animator.SetTrigger ("dead");
	}

	// Update is called once per frame
	void Update () {
		// This covers a fraction of the remaining gap each frame, so it slows near the target,
		// which is why the poll uses a distance threshold.
		transform.position = Vector3.Lerp(transform.position, targetDestination, Time.deltaTime * 1f);
	}
}
