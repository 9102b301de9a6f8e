using UnityEngine;

/// <summary>
/// Clears the trail on its object, so a jump leaves no streak from the old position.
/// </summary>
public class TrailReset : MonoBehaviour
{
    public void Reset()
    {
        GetComponent<TrailRenderer>().Clear();
    }
}
