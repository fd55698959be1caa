// Plain stand-in for the Unity engine: a grid of 1-unit cells and tilemaps that keep their tiles.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Grid : Behaviour
    {
        public Vector3Int WorldToCell(Vector3 position)
        {
            // Unlike Unity's Grid, this ignores cellSize, rotation and scale: a cell is one unit
            // measured from the grid's position.
            Vector3 local = position - transform.position;
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), Mathf.FloorToInt(local.z));
        }

        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.position + new Vector3(cell.x + 0.5f, cell.y + 0.5f, cell.z);
    }
}

namespace UnityEngine.Tilemaps
{
    public class ITilemap { }

    public class TileBase : ScriptableObject
    {
        public virtual bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go) => true;
    }

    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> m_Tiles = new Dictionary<Vector3Int, TileBase>();

        /// <summary>Setting a tile starts it up; null clears the cell.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            m_Tiles.Remove(position);
            if (tile)
            {
                m_Tiles[position] = tile;
                // StartUp gets a null ITilemap here.
                tile.StartUp(position, null, gameObject);
            }
        }

        public TileBase GetTile(Vector3Int position) => m_Tiles.GetValueOrDefault(position);

        public override string Describe() => "tiles" + string.Concat(m_Tiles.Select(t => $" {t.Key} {t.Value.name}"));
    }
}
