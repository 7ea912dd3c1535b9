/*
 * Buys a door entity with energy or gold, depending on costsEnergy. It records the purchase, opens
 * the door, and may start a follow-up tutorial.
 */
using UnityEngine;

public class DoorEntity : GameEntity{

	public int heroNumber;

	/// <summary>
	/// Logging and the score update run only when the door is bought.
	/// </summary>
	public override void UnlockEntity (){

		if(CanAfford()){
			if(costsEnergy){
				// Energy is whole units, so the cost is cast to int before being subtracted; gold
				// keeps the float cost.
				GetGameManager().AddEnergy((int)GetCost() * -1);
			}else{
				GetLevelManager().AddGold(GetCost() * -1f);
			}

			// The save key is the entity ID's enum name, with 1 marking the door as bought.
			GetSaveManager().SaveData(EntityID.GetName(typeof(EntityID), entityID), 1);
			GetEntityManager().OpenDoor();
			PlayAnimationSound();

			// The tutorial checks use the active entity's ID rather than this door's own field,
			// and fire only after the main tutorial and only once.
			if(GetActiveEntity().entityID == EntityID.Door2){
				if(GetTutorialManager().MainTutorialCompleted() && !GetTutorialManager().IsTutorialComplete(TutorialID.DoorPost)){
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.DoorPost);
				}
			}

			if(GetActiveEntity().entityID == EntityID.Door4){
				if(GetTutorialManager().MainTutorialCompleted() && !GetTutorialManager().IsTutorialComplete(TutorialID.Energy)){
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Energy);
				}
			}

			GetFlurryManager().LogUnlocked(entityName);

			GetGameManager().CalculateScore();
		}
	}
}
