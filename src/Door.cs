/*
 * Extends Toilet so that a child 2D collider is enabled while its event runs and disabled again
 * when Repair runs.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;

public class Door : Toilet
{ 
    Collider2D m_Collider;

    protected override void Awake() {
        base.Awake();

        m_Collider = this.GetComponentInChildren<Collider2D>();
    }

    public override void StartEvent() {
        base.StartEvent();

        m_Collider.enabled = true;
    }

    protected override void Repair() {
        base.Repair();

        m_Collider.enabled = false;
    }
}
