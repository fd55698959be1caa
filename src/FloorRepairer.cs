/*
 * A grabbable item that, when released over a cell with an active floor breaker, plays a sound,
 * repairs that cell and deactivates itself for reuse by the dispenser.
 */
using UnityEngine;
using WeldaVik.Utility;

public class FloorRepairer : GrabbableObject
{
    [SerializeField]
    private SoundEffect m_RepairSfx;

    public override void OnLeave(IGrabber grabber)
    {
        base.OnLeave(grabber);
        // The release position is turned into a cell so it can match the breaker registry's keys.
        Vector3Int pos = ServiceLocator.Get<Grid>().WorldToCell(transform.position);
        FloorBreaker breaker = FloorBreaker.Get(pos);

        if(breaker) {
            m_RepairSfx?.Play(transform.position);
            breaker.Repair(pos);
            gameObject.SetActive(false); // Leave to object pool
        }
    }
}
