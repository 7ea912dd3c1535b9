/*
 * Sends the object's NavMeshAgent to random nav mesh points near it, waiting at least five seconds
 * between picks, and sets the Animator's "stand" flag while it is idle or when Move is off.
 */
using UnityEngine;

/// <summary>
/// Makes the bot wander to random points on the nav mesh
/// </summary>
public class bl_RandomBot : MonoBehaviour
{

    Animator Anim;
    void Awake()
    {
        Anim = GetComponent<Animator>();
    }

    float Rate = 0;
    NavMeshAgent m_Agent;

    [SerializeField] bool Move = true;

    void Update()
    {
        if (!Move)
        {
            Anim.SetBool("stand", true);
            return;
        }

        if (Rate > Time.time)
        {
            if (!Agent.hasPath)
            {
                if (Anim)
                    Anim.SetBool("stand", true);
            }
            return;
        }
        if (!Agent.hasPath)
        {
            RandomBot();
        }
    }

    void RandomBot()
    {
        Vector3 finalPosition = Random.insideUnitSphere * 50f;
        finalPosition += transform.position;
        NavMeshHit myNavHit;
        // SamplePosition finds the nearest nav mesh point within 50 units of the random target,
        // using area mask 1.
        NavMesh.SamplePosition(finalPosition, out myNavHit, 50f, 1);
        Agent.SetDestination(myNavHit.position);

        if (Anim)
            Anim.SetBool("stand", false);

        // No new destination is picked until this time.
        Rate = Time.time + 5;

    }

    NavMeshAgent Agent
    {
        get
        {
            if (m_Agent == null) { m_Agent = GetComponent<NavMeshAgent>(); }
            return m_Agent;
        }
    }
}
