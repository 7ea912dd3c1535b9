/*
 * Eases the camera holder toward a position and rotation set by MoveMainCamera, closing part of
 * the remaining gap every frame.
 */
using UnityEngine;

public class CameraManager : GameClass {

	public Camera mainCamera;
	public Transform cameraHolder;
	public Transform cameraTextHolder;

	public Vector3 targetDestination = new Vector3(0f, 0f, 0f);
	public Vector3 targetRotation = new Vector3 (0f, 0f, 0f);

	public void MoveMainCamera (Vector3 newPosition, Vector3 newRotation) {
		targetDestination = newPosition;
		targetRotation = newRotation;
	}

	// Update is called once per frame
	void Update () {
		// With a factor of deltaTime times 4, the holder covers about 4/60 of the gap per frame at
		// 60 fps, so it slows as it nears the target.
		cameraHolder.position = Vector3.Lerp(cameraHolder.position, targetDestination, Time.deltaTime * 4);
		cameraHolder.localRotation = Quaternion.Lerp(cameraHolder.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime * 4);
	}
}
