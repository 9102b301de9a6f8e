/// <summary>
/// Every frame, turns this object to face the Target transform.
/// </summary>
public class LookAt : UnityEngine.MonoBehaviour
{
    public  UnityEngine.Transform Target;
    void Update()
    {
        transform.LookAt(Target);
    }
}
