using UnityEngine;

/// <summary>
/// The scene 2 story's state machine: visualNovelUI's steps, where scene 2's ShowTouchIcon unlocks
/// only for state 0, so each step unlocks the machine itself.
/// </summary>
public class visualNovelUI_Ver2 : visualNovelUI
{
    public Collider contentCollider;
    public bool isOnceTouch;
}
