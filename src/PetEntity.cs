using UnityEngine;

/// <summary>
/// Start and Update are empty, so this adds nothing to GameEntity.
/// </summary>
public class PetEntity : GameEntity
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
