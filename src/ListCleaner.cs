using UnityEngine;

public class ListCleaner : MonoBehaviour
{
    /// <summary>
    /// Чтобы очистить статик листы
    /// </summary>
    void OnDisable()
    {
        // Static lists outlive the scene. Clearing them stops a reloaded scene from keeping
        // destroyed slots.
        SlotPlayer.GetSlots().Clear();
        SlotEnemy.GetSlots().Clear();
        SlotHangar.GetSlots().Clear();
    }
}
