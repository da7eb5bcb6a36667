/*
 * Extends Shield with a connection state and connect points. Its OnEnable and Destroy hide the
 * Shield versions but pass straight through to them.
 */
using UnityEngine;

public class Wall : Shield
{
    public enum WallState {None, Connected, Falling, HitGround}
    public WallState wallState = WallState.None;
    
    private Transform ConnectPoint;
    public Transform myConnectPoint;

    public void Connect(Transform connectPoint, float health)
    {
    }


    public void Update()
    {
    }

    public new void OnEnable()
    {
        base.OnEnable();
    }
    public new void Destroy()
    {
        base.Destroy();
    }

}
