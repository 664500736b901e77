/*
 * An ObjectInteractive whose Interact override and private methods all have empty bodies.
 */
using UnityEngine;

public class InvTester : ObjectInteractive {

    public override void Interact(RaycastHit hit, PositionAndNameEventArgs posAName)
    {
    }

    void Remove()
    {

    }

    void Reset()
    {

    }

    void Clear()
    {
 
    }
}
