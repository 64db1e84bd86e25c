using UnityEngine;

/// <summary>
/// The bin. A ship dropped on it is removed.
/// </summary>
public class Garbage : MonoBehaviour
{
    public void DestroyShip(Spaceship ship)
    {
        ship.GetSlot().SetEmployed(false);
        ship.Destroy();
    }
}
