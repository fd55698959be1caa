/*
 * Keeps a pool of floor cells shared by every tile of this type: each tile adds its cell when the
 * tilemap starts it up, GetRandom moves a random cell from available to taken, and Release moves
 * it back. The lists are static, so they outlive any single tilemap or scene.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "Broken Tile")]
public class BrokenTile : Tile {
    static List<Vector3Int> m_AvailablePositions = new List<Vector3Int>();
    static List<Vector3Int> m_TakenPositions = new List<Vector3Int>();

    public static bool GetRandom(out Vector3Int pos) {
        if(m_AvailablePositions.Count > 0) {
            pos = m_AvailablePositions[Random.Range(0, m_AvailablePositions.Count)];

            m_AvailablePositions.Remove(pos);
            m_TakenPositions.Add(pos);

            return true;
        }

        // Zero is only a placeholder; callers must check the returned bool.
        pos = Vector3Int.zero;
        return false;
    }

    public static void Release(Vector3Int pos) {
        m_AvailablePositions.Add(pos);
        m_TakenPositions.Remove(pos);
    }

    public override bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go) {
        m_AvailablePositions.Add(position);

        return base.StartUp(position, tilemap, go);
    }
}
