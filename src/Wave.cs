/*
 * Holds up to three attacker prefabs for one wave. SpawnAttackers places copies at the defender
 * manager's 1a, 1b and 1c points. Later calls forward commands to whichever copies exist: moving
 * between numbered positions, attacking, cheering, killing or destroying. Until SpawnAttackers
 * runs, and for any slot whose prefab is empty, the tracked copy is null and every command skips
 * it.
 */
using UnityEngine;

public class Wave : GameClass
{
    public Attacker attacker1;
    public Attacker attacker2;
    public Attacker attacker3;

    /// <summary>
    /// Spawned copies, separate from the prefab fields above. Commands act only on these.
    /// </summary>
    private Attacker activeAttacker1;
    private Attacker activeAttacker2;
    private Attacker activeAttacker3;

    public double attackModifier;
    public double armourModifier;

    public void SpawnAttackers()
    {
        // Slots 1, 2 and 3 pair with the a, b and c points, the same points MovePosition(1) uses.
        SpawnAttacker(ref activeAttacker1, attacker1, GetDefenderManager().attackerPoint1a);
        SpawnAttacker(ref activeAttacker2, attacker2, GetDefenderManager().attackerPoint1b);
        SpawnAttacker(ref activeAttacker3, attacker3, GetDefenderManager().attackerPoint1c);
    }

    public void MovePosition(int posNo)
    {
        // posNo 1 to 3 picks point set 1, 2 or 3. Any other value moves nothing. Each attacker
        // receives its point's position and Euler angles.
        if(posNo == 1)
        {
            if( activeAttacker1 != null)
            {
                activeAttacker1.SetTargetDestination(GetDefenderManager().attackerPoint1a.position,
                                                    GetDefenderManager().attackerPoint1a.eulerAngles);
            }

            if( activeAttacker2 != null)
            {
                activeAttacker2.SetTargetDestination(GetDefenderManager().attackerPoint1b.position,
                                                    GetDefenderManager().attackerPoint1b.eulerAngles);
            }

            if( activeAttacker3 != null)
            {
                activeAttacker3.SetTargetDestination(GetDefenderManager().attackerPoint1c.position,
                                                    GetDefenderManager().attackerPoint1c.eulerAngles);
            }
        }

        if(posNo == 2)
        {
            if( activeAttacker1 != null)
            {
                activeAttacker1.SetTargetDestination(GetDefenderManager().attackerPoint2a.position,
                                                    GetDefenderManager().attackerPoint2a.eulerAngles);
            }

            if( activeAttacker2 != null)
            {
                activeAttacker2.SetTargetDestination(GetDefenderManager().attackerPoint2b.position,
                                                    GetDefenderManager().attackerPoint2b.eulerAngles);
            }

            if( activeAttacker3 != null)
            {
                activeAttacker3.SetTargetDestination(GetDefenderManager().attackerPoint2c.position,
                                                    GetDefenderManager().attackerPoint2c.eulerAngles);
            }
        }

        if(posNo == 3)
        {
            if( activeAttacker1 != null)
            {
                activeAttacker1.SetTargetDestination(GetDefenderManager().attackerPoint3a.position,
                                                    GetDefenderManager().attackerPoint3a.eulerAngles);
            }

            if( activeAttacker2 != null)
            {
                activeAttacker2.SetTargetDestination(GetDefenderManager().attackerPoint3b.position,
                                                    GetDefenderManager().attackerPoint3b.eulerAngles);
            }

            if( activeAttacker3 != null)
            {
                activeAttacker3.SetTargetDestination(GetDefenderManager().attackerPoint3c.position,
                                                    GetDefenderManager().attackerPoint3c.eulerAngles);
            }
        }
    }

    /// <summary>
    /// The ref parameter writes the spawned copy into the caller's field. With a null prefab the
    /// field is left as it was.
    /// </summary>
    public void SpawnAttacker(ref Attacker attackerToTrack, Attacker attackerToAdd , Transform positionToSpawn)
    {
        Transform attackerObj = attackerToAdd != null ? Instantiate(attackerToAdd.transform) : null;

        if(attackerObj != null)
        {
            // Destroys the copy's first GameEntity component; Unity applies component destruction
            // at the end of the frame.
            Destroy(attackerObj.GetComponent<GameEntity>());
            // Copies the anchor's world position and rotation onto the new object.
            attackerObj.position = positionToSpawn.position;
            attackerObj.rotation = positionToSpawn.rotation;
            attackerToTrack = attackerObj.GetComponent<Attacker>();
        }
    }

    /// <summary>
    /// An empty slot has no icon.
    /// </summary>
    public Sprite GetIcon1()
    {
        return activeAttacker1 != null ? activeAttacker1.attackerIcon : null;
    }
    
    public Sprite GetIcon2()
    {
        return activeAttacker2 != null ? activeAttacker2.attackerIcon : null;
    }
    
    public Sprite GetIcon3()
    {
        return activeAttacker3 != null ? activeAttacker3.attackerIcon : null;
    }

    /// <summary>
    /// Each slot attacks only when its own method is called. An empty slot does nothing.
    /// </summary>
    public void Attack1()
    {
        if(activeAttacker1 != null)
        {
           activeAttacker1.AttackPlayer();
        }
    }

    public void Attack2()
    {
        if(activeAttacker2 != null)
        {
           activeAttacker2.AttackPlayer();
        }
    }

    public void Attack3()
    {
        if(activeAttacker3 != null)
        {
           activeAttacker3.AttackPlayer();
        }
    }

    /// <summary>
    /// The fields are not cleared. Once Unity has destroyed the objects, its overloaded == makes
    /// them compare equal to null, so later calls skip them.
    /// </summary>
    public void DestroyAttack()
    {
        if(activeAttacker1 != null)
        {
           Destroy(activeAttacker1.gameObject);
        }

        if(activeAttacker2 != null)
        {
           Destroy(activeAttacker2.gameObject);
        }

        if(activeAttacker3 != null)
        {
           Destroy(activeAttacker3.gameObject);
        }
    }

	public void Celebrate()
	{
		// Same null-guarded pattern as the attack methods, applied to all three slots at once.
		if(activeAttacker1 != null)
		{
			activeAttacker1.Cheer();
		}
		
		if(activeAttacker2 != null)
		{
			activeAttacker2.Cheer();
		}
		
		if(activeAttacker3 != null)
		{
			activeAttacker3.Cheer();
		}
	}

    /// <summary>
    /// Calls each attacker's KillAttacker instead of destroying the objects the way DestroyAttack
    /// does.
    /// </summary>
    public void KillAttackers()
    {
        if(activeAttacker1 != null )
        {
            activeAttacker1.KillAttacker();
        }
        
        if(activeAttacker2 != null )
        {
            activeAttacker2.KillAttacker();
        }
        
        if(activeAttacker3 != null )
        {
            activeAttacker3.KillAttacker();
        }
    }
}
