using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Tilemaps;
using WeldaVik.Utility;

public class FloorBreaker : GhostEventSource
{
    /// <summary>
    /// Maps each broken cell to the breaker that broke it. FloorRepairer finds the breaker through
    /// Get.
    /// </summary>
    static Dictionary<Vector3Int, FloorBreaker> m_ActiveBreakers = new Dictionary<Vector3Int, FloorBreaker>();

    [SerializeField]
    private Tilemap m_CollisionTilemap;
    
    [SerializeField]
    private Tile m_BrokenFloorTile;

    public static FloorBreaker Get(Vector3Int pos) {
        if(!m_ActiveBreakers.ContainsKey(pos)) {
            return null;
        }

        return m_ActiveBreakers[pos];
    }

    public override void StartEvent() {
        // When no floor cell is free, no fail timer starts, no ghost appears and the source is
        // handed back as available.
        if(BrokenTile.GetRandom(out Vector3Int pos)) {
            base.StartEvent();

            m_CollisionTilemap.SetTile(pos, m_BrokenFloorTile);
            // A cell left broken when its scene was unloaded is registered again by the next
            // load, so its stale entry is replaced.
            m_ActiveBreakers[pos] = this;

            ServiceLocator.Get<GhostSpawner>().SpawnAt(ServiceLocator.Get<Grid>().GetCellCenterWorld(pos));
        } else {
            ServiceLocator.Get<GameManager>().ChangeEventSourceAvailable(this, true);
        }
    }

    public void Repair(Vector3Int pos) {
        m_CollisionTilemap.SetTile(pos, null);
        m_ActiveBreakers.Remove(pos);
        BrokenTile.Release(pos);

        EventManager.TriggerEvent<GhostEventSource>(EventID.GhostEventSuccess, this);
    }
}
