/*
 * Moves a door object to match whether the numbered door entity is unlocked. It listens to the
 * entity manager's updateDoor event while enabled and syncs once in Start.
 */
using UnityEngine;

public class DoorUnlock : GameClass {

	public int doorNumber;

	private bool doorOpen;
	public Transform door;

	private void OnEnable(){
		GetEntityManager().updateDoor += UpdateDoor;
	}

	private void Start(){
		UpdateDoor();
	}

	private void OnDisable(){
		GetEntityManager().updateDoor -= UpdateDoor;
	}

	private void UpdateDoor(){
		if(GetEntityManager().GetDoorEntityByNumber(doorNumber).IsEntityUnlocked()){
			doorOpen = true;
		}else{
			doorOpen = false;
		}
	}

	/// <summary>
	/// An open door eases toward 3 units above this object at rate 4, and a closed one returns to
	/// the base position faster, at rate 10.
	/// </summary>
	private void Update(){
		if(doorOpen)
			door.transform.position = Vector3.Lerp(door.transform.position, transform.position + new Vector3(0f, 3f, 0f), Time.deltaTime * 4f);
		else
			door.transform.position = Vector3.Lerp(door.transform.position, transform.position + new Vector3(0f, 0f, 0f), Time.deltaTime * 10f);
	}
}
