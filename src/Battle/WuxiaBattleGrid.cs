/*
 * Builds and queries a hexagonal battle grid of WuxiaCell objects placed under Grid and indexed by
 * coordinate key in HexInfoList. A grid is made either as a full hexagon of radius GridRange or
 * from a saved BattleGrid, whose cells are then snapped onto terrain. Every query (neighbours,
 * lines, rings, cones, movement range, paths, zone of control) looks keys up in HexInfoList, so a
 * coordinate with no entry counts as off the grid. CelarGrid runs first in every generator and
 * destroys all children of Grid. The number lookups rebuild the dictionary from those children
 * when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.Hexagon;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// Grid container that also implements IBattleGenerator&lt;BattleGrid&gt;, so it can be rebuilt
    /// from saved BattleGrid data as well as generated procedurally.
    /// </summary>
    public class WuxiaBattleGrid :WuxiaBattleBase, IBattleGenerator<BattleGrid>
    {
        /// <summary>
        /// Selects the hex orientation. _orientation maps it to the matching HexOrientation, and
        /// Generate(BattleGrid) sets it by casting the stored integer, so 0 is pointy and 1 is
        /// flat.
        /// </summary>
        public enum LayoutType
        {
            layout_pointy,
            layout_flat
        };

        public string MapID;
        /// <summary>
        /// Overwritten by Generate(BattleGrid) with the saved Remark.
        /// </summary>
        public string remark = string.Empty;
        public LayoutType layouttype = LayoutType.layout_pointy;
        [HideInInspector]
        public List<GameObject> UsedFrames = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> UnUsedFrames = new List<GameObject>();
        /// <summary>
        /// Each instance needs a WuxiaCell component. Only the data-driven generators check for it
        /// before building.
        /// </summary>
        public GameObject HexagonPrefab;
        /// <summary>
        /// Radius of the hexagon built by Generate(): 3·R·(R+1)+1 cells, e.g. 19 cells for a range
        /// of 2.
        /// </summary>
        public int GridRange;
        /// <summary>
        /// Scale used by every HexToPixel and PixelToHex call, so it must match the size the cells
        /// were built with or position lookups land on the wrong cell.
        /// </summary>
        public float HexSize;
        /// <summary>
        /// Zeroed while saved cells are placed, then set to the saved position and rotation before
        /// terrain snapping.
        /// </summary>
        public Transform Parent;
        /// <summary>
        /// Parent of every cell object. CelarGrid destroys all of its children, and ReSearchCell
        /// rebuilds the index from them.
        /// </summary>
        public Transform Grid;

        public string DeleteHex = string.Empty;

        /// <summary>
        /// Only the two enum values are handled. Any other value falls back to flat.
        /// </summary>
        public HexOrientation _orientation
        {
            get
            {
                switch (layouttype)
                {
                    case LayoutType.layout_flat:
                        return HexOrientation.layout_flat;
                    case LayoutType.layout_pointy:
                        return HexOrientation.layout_pointy;
                    default:
                        return HexOrientation.layout_flat;
                }
            }
        }

        /// <summary>
        /// Coordinate key to cell. Generate() uses its own "q,r,s" string as the key, while the
        /// other paths use the cell's or coordinate's Key, so lookups work only while these produce
        /// the same text.
        /// </summary>
        public Dictionary<string, WuxiaCell> HexInfoList { get; private set; } = new Dictionary<string, WuxiaCell>();
        /// <summary>
        /// Set by the data-driven generators and cleared once BuildAllCell or BuildAllCellAsync has
        /// gone through every cell. The parameterless generators never touch it.
        /// </summary>
        public bool IsGenerating { get; private set; } = false;

        /// <summary>
        /// Builds a full hexagon of radius GridRange at y = 0. Unlike the data-driven path, cells
        /// are not snapped to terrain, and the running counter appears only in the object name.
        /// </summary>
        public void Generate()
        {
            CelarGrid();
            int cell = 0;
            // For each q, r is limited so that s = -q - r also stays within ±GridRange. For
            // example, range 1 with q = 1 gives r from max(-1,-2) = -1 to min(1,0) = 0, so s is 0
            // or -1.
            for (int q = -GridRange; q <= GridRange; q++)
            {
                int r1 = Mathf.Max(-GridRange, -q - GridRange);
                int r2 = Mathf.Min(GridRange, -q + GridRange);
                for (int r = r1; r <= r2; r++)
                {
                    var key = $"{q},{r},{-q - r}";
                    // HexInfoList has just been cleared, so this guard only skips a coordinate
                    // already added during this same pass.
                    if (HexInfoList.ContainsKey(key))
                    {
                        continue;
                    }

                    HexCoord hex = new HexCoord(q, r, -q - r);
                    GameObject frame = Instantiate(HexagonPrefab);
                    frame.name = $"{q},{r},{-q - r}";
                    frame.name += $" : Cell{cell:000}";
                    frame.transform.SetParent(Grid, false);
                    // Pixel coordinates come back as a 2D point and are laid onto the XZ plane.
                    // The rotation about Y turns the prefab to match the chosen orientation.
                    Vector2 pos = HexCoord.HexToPixel(hex, Vector2.zero, _orientation, HexSize);
                    frame.transform.localPosition = new Vector3(pos.x, 0, pos.y);
                    frame.transform.localEulerAngles = new Vector3(0f, _orientation.hexangle, 0);
                    var tcell = frame.GetComponent<WuxiaCell>();
                    tcell.Coord = hex;
                    tcell.Grid = this;
                    HexInfoList.Add(key, tcell);

                    tcell.BuildAndSetDirty();

                    cell++;
                }
            }
        }
        /// <summary>
        /// Same construction as Generate(), but async void. Callers regain control at the first
        /// await and cannot await completion, and IsGenerating is not set to show progress.
        /// </summary>
        public async void GenerateAsync()
        {
            CelarGrid();
            int cell = 0;
            for (int q = -GridRange; q <= GridRange; q++)
            {
                int r1 = Mathf.Max(-GridRange, -q - GridRange);
                int r2 = Mathf.Min(GridRange, -q + GridRange);
                for (int r = r1; r <= r2; r++)
                {
                    var key = $"{q},{r},{-q - r}";
                    if (HexInfoList.ContainsKey(key))
                    {
                        continue;
                    }

                    HexCoord hex = new HexCoord(q, r, -q - r);
                    GameObject frame = Instantiate(HexagonPrefab);
                    frame.name = $"{q},{r},{-q - r}";
                    frame.name += $" : Cell{cell:000}";
                    frame.transform.SetParent(Grid, false);
                    Vector2 pos = HexCoord.HexToPixel(hex, Vector2.zero, _orientation, HexSize);
                    frame.transform.localPosition = new Vector3(pos.x, 0, pos.y);
                    frame.transform.localEulerAngles = new Vector3(0f, _orientation.hexangle, 0);
                    var tcell = frame.GetComponent<WuxiaCell>();
                    tcell.Coord = hex;
                    tcell.Grid = this;
                    HexInfoList.Add(key, tcell);
                    tcell.BuildAndSetDirty();

                    // Suspends the loop after each cell so that creation continues in later
                    // resumptions rather than all in one call.
                    await 0.001f;
                    cell++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from saved data. Null data is ignored. A prefab without WuxiaCell logs
        /// an error and returns after the grid has already been cleared and IsGenerating set.
        /// </summary>
        public void Generate(BattleGrid Data)
        {
            if (Data == null) return;
            IsGenerating = true;
            CelarGrid();
            layouttype = (WuxiaBattleGrid.LayoutType)Data.LayoutType;
            remark = Data.Remark;
            // Parent is reset before placement and given the saved pose only afterwards, so the
            // world positions that BuildAllCell snaps to terrain reflect the final pose.
            Parent.localPosition = Vector3.zero;
            Parent.localEulerAngles = Vector3.zero;
            if (HexagonPrefab.GetComponent<WuxiaCell>() == null)
            {
                Debug.LogError("Invalid hexagon prefab provided");
                return;
            }
            for (int i = 0; i < Data.AllCells.Count; i++)
            {
                CellData cellData = Data.AllCells[i];
                GameObject obj = UnityEngine.Object.Instantiate(HexagonPrefab);
                obj.transform.SetParent(Grid, false);
                // The saved Pos is immediately replaced by the position computed from the saved
                // coordinate, so placement depends only on Coord, HexSize and orientation.
                obj.transform.localPosition = cellData.Pos;
                HexCoord hex = new HexCoord(cellData.Coord);
                Vector2 parent = HexCoord.HexToPixel(hex, Vector2.zero, _orientation, HexSize);
                obj.transform.localPosition = new Vector3(parent.x, 0f, parent.y);
                obj.transform.localEulerAngles = new Vector3(0f, _orientation.hexangle, 0f);
                WuxiaCell gameObject = obj.GetComponent<WuxiaCell>();
                gameObject.Coord = hex;
                gameObject.Walkable = cellData.Walkable;
                gameObject.InActive = cellData.InActive;
                gameObject.Element = cellData.Element;
                gameObject.Grid = this;
                obj.name = gameObject.Key;
                obj.name += string.Format(" : Cell{0:000}", cellData.CellNumber);
                // Dictionary.Add throws if two saved cells share a coordinate key.
                HexInfoList.Add(gameObject.Key, gameObject);
            }
            Parent.localPosition = Data.Position;
            Parent.localEulerAngles = Data.EulerAngles;
            BuildAllCell();
        }
        /// <summary>
        /// Same as Generate(BattleGrid), except that terrain snapping runs through
        /// BuildAllCellAsync, so this returns before snapping ends. IsGenerating stays true until
        /// it finishes.
        /// </summary>
        public void GenerateAsync(BattleGrid Data)
        {
            if (Data == null) return;
            IsGenerating = true;
            CelarGrid();
            layouttype = (WuxiaBattleGrid.LayoutType)Data.LayoutType;
            remark = Data.Remark;
            Parent.localPosition = Vector3.zero;
            Parent.localEulerAngles = Vector3.zero;
            if (HexagonPrefab.GetComponent<WuxiaCell>() == null)
            {
                Debug.LogError("Invalid hexagon prefab provided");
                return;
            }
            for (int i = 0; i < Data.AllCells.Count; i++)
            {
                CellData cellData = Data.AllCells[i];
                GameObject obj = UnityEngine.Object.Instantiate(HexagonPrefab);
                obj.transform.SetParent(Grid, false);
                obj.transform.localPosition = cellData.Pos;
                HexCoord hex = new HexCoord(cellData.Coord);
                Vector2 parent = HexCoord.HexToPixel(hex, Vector2.zero, _orientation, HexSize);
                obj.transform.localPosition = new Vector3(parent.x, 0f, parent.y);
                obj.transform.localEulerAngles = new Vector3(0f, _orientation.hexangle, 0f);
                WuxiaCell gameObject = obj.GetComponent<WuxiaCell>();
                gameObject.Coord = hex;
                gameObject.Walkable = cellData.Walkable;
                gameObject.InActive = cellData.InActive;
                gameObject.Element = cellData.Element;
                gameObject.Grid = this;
                obj.name = gameObject.Key;
                obj.name += string.Format(" : Cell{0:000}", cellData.CellNumber);
                HexInfoList.Add(gameObject.Key, gameObject);
            }
            Parent.localPosition = Data.Position;
            Parent.localEulerAngles = Data.EulerAngles;
            BuildAllCellAsync();
        }
        /// <summary>
        /// Packs a live cell into serializable CellData. The result round-trips through
        /// Generate(BattleGrid).
        /// </summary>
        public CellData ConverToCellData(WuxiaCell cell)
        {
            CellData i = new CellData();
            i.Pos = cell.transform.localPosition;
            // Only the X and Z components are stored. Generate(BattleGrid) rebuilds the HexCoord
            // from this pair.
            i.Coord = new Vector2((float)cell.Coord.X, (float)cell.Coord.Z);
            i.CellNumber = cell.CellNumber;
            i.Walkable = cell.Walkable;
            i.InActive = cell.InActive;
            i.Element = cell.Element;
            return i;
        }
        /// <summary>
        /// Editor-style toggle at a local grid position. It creates a cell where none exists and
        /// adds its data to datalist, or destroys the existing cell and removes the matching entry
        /// from datalist.
        /// </summary>
        public void CreateOrDelete(List<CellData> datalist, Vector3 local)
        {
            // Only x and z matter: the local point is projected onto the grid plane, using the
            // grid origin as the pixel origin.
            var spos = new Vector2(local.x, local.z);
            var coord = HexCoord.PixelToHex(spos, Vector2.zero, _orientation, HexSize);
            Debug.Log(spos);
            if (!HexInfoList.ContainsKey(coord.Key))
            {
                GameObject frame = Instantiate(HexagonPrefab);
                frame.name = $"{coord.X},{coord.Z},{coord.Y}";
                // The literal 0 is formatted here, so each cell created this way is named
                // "Cell000".
                frame.name += $" : Cell{0:000}";
                frame.transform.SetParent(Grid, false);
                Vector2 pos = HexCoord.HexToPixel(coord, Vector2.zero, _orientation, HexSize);
                frame.transform.localPosition = new Vector3(pos.x, 0, pos.y);
                frame.transform.localEulerAngles = new Vector3(0f, _orientation.hexangle, 0);
                var tcell = frame.GetComponent<WuxiaCell>();
                tcell.Coord = coord;
                tcell.Grid = this;
                HexInfoList.Add(coord.Key, tcell);

                tcell.BuildAndSetDirty();

                var data = ConverToCellData(tcell);
                datalist.Add(data);
            }
            else
            {
                // DestroyImmediate removes the object at once, so the cell is gone before the
                // dictionary and datalist entries are removed.
                var cell = HexInfoList[coord.Key];
                UnityEngine.Object.DestroyImmediate(cell.gameObject);
                HexInfoList.Remove(coord.Key);
                var data = datalist.Find(c => c.GetKey() == coord.Key);
                datalist.Remove(data);
            }
        }
        /// <summary>
        /// Moves each cell onto the terrain using its world position, then rebuilds it, and only
        /// then clears IsGenerating.
        /// </summary>
        private void BuildAllCell()
        {
            foreach (var item in HexInfoList)
            {
                item.Value.transform.position = GameObjectOnTerrain.GetTerrainPoint(item.Value.transform.position);
                item.Value.BuildAndSetDirty();
            }
            IsGenerating = false;
        }
        /// <summary>
        /// HexInfoList must not change while this runs, because the dictionary enumerator resumes
        /// after each await and throws InvalidOperationException if the collection was modified in
        /// between.
        /// </summary>
        private async void BuildAllCellAsync()
        {
            foreach (var item in HexInfoList)
            {
                item.Value.transform.position = GameObjectOnTerrain.GetTerrainPoint(item.Value.transform.position);
                item.Value.BuildAndSetDirty();

                await 0.001f;
            }
            IsGenerating = false;
        }

        /// <summary>
        /// Recreates the dictionary if it is null, then destroys every child of Grid, whether or
        /// not it is a cell, and empties the index.
        /// </summary>
        public void CelarGrid()
        {
            if(HexInfoList == null)
            {
                HexInfoList = new Dictionary<string, WuxiaCell>();
            }
            // Children are copied to a list first, because destroying them while iterating the
            // Transform would change the child list under the loop.
            List<GameObject> tempList = new List<GameObject>();
            foreach (Transform item in Grid)
            {
                tempList.Add(item.gameObject);
            }
            tempList.ForEach(c => DestroyImmediate(c));
            HexInfoList.Clear();
        }
        /// <summary>
        /// Removes every cell whose CellNumber matches, not just the first. A snapshot from ToList
        /// allows removal during the loop.
        /// </summary>
        public void RemoveWuxiaCellByNumber(int tileNumber)
        {
            // An empty index is rebuilt from Grid's children before searching.
            if(HexInfoList.Count == 0)
            {
                ReSearchCell();
            }
            foreach (var item in HexInfoList.ToList())
            {
                if (item.Value.CellNumber == tileNumber)
                {
                    HexInfoList.Remove(item.Key);
                    DestroyImmediate(item.Value.gameObject);
                }
            }
        }
        /// <summary>
        /// Linear scan that returns the first cell with that number, or null if none matches.
        /// </summary>
        public WuxiaCell GetWuxiaCellByNumber(int tileNumber)
        {
            if (HexInfoList.Count == 0)
            {
                ReSearchCell();
            }
            foreach (var item in HexInfoList)
            {
                if (item.Value.CellNumber == tileNumber)
                {
                    return item.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Looks a cell up by number, but if that cell holds a unit it returns the nearest free
        /// cell from FindNearCellNoUnit instead. The result is null when the number is absent or no
        /// free cell is reachable.
        /// </summary>
        public WuxiaCell this[int number]
        {
            get
            {
                if (HexInfoList.Count == 0)
                {
                    ReSearchCell();
                }
                WuxiaCell tempCell = null;
                foreach (var item in HexInfoList)
                {
                    if (item.Value.CellNumber == number)
                    {
                        tempCell = item.Value;
                        if (tempCell.Unit != null)
                        {
                            tempCell = FindNearCellNoUnit(tempCell);
                        }
                        break;
                    }
                }
                return tempCell;
            }
        }
        /// <summary>
        /// Every child of Grid must carry WuxiaCell, and keys must be unique. A missing component
        /// or a repeated key makes Add fail.
        /// </summary>
        void ReSearchCell()
        {
            foreach (Transform item in Grid)
            {
                var wxc = item.GetComponent<WuxiaCell>();
                HexInfoList.Add(wxc.Key, wxc);
            }
        }

        /// <summary>
        /// Steps 1 to distance cells from target in one direction, skipping off-grid keys, and
        /// returns the first unoccupied cell. If all existing cells are occupied it returns the
        /// last one seen, or null if none existed. For example, with distance 3, step 1 occupied,
        /// step 2 missing and step 3 occupied, it returns step 3.
        /// </summary>
        public WuxiaCell FindDirtionFist(WuxiaCell target, HexDirtion dirtion, int distance)
        {
            WuxiaCell result = null;
            for (int d = 1; d <= distance; d++)
            {
                var key = target.Coord.NeighborKey(dirtion, d);
                if (!HexInfoList.ContainsKey(key))
                {
                    continue;
                }
                result = HexInfoList[key];
                if (result.Unit == null)
                {
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Searches from dist in the direction given for source, as far as their hex distance, so
        /// the last step can be source's own cell.
        /// </summary>
        public WuxiaCell FindTargetFrontCell(WuxiaCell source, WuxiaCell dist)
        {
            var dir = dist.Coord.Direction(source.Coord);
            var dis = HexCoord.Distance(source.Coord, dist.Coord);
            var tempCell = FindDirtionFist(dist, dir, dis);
            return tempCell;
        }
        /// <summary>
        /// Prefers the single cell directly behind dist, away from source, and falls back to the
        /// front search when that cell is missing or occupied.
        /// </summary>
        public WuxiaCell FindTargetBackCell(WuxiaCell source, WuxiaCell dist)
        {
            var dir = dist.Coord.Direction(source.Coord);
            var dis = HexCoord.Distance(source.Coord, dist.Coord);
            // Adding 3 modulo 6 gives the opposite of six directions, e.g. 1 becomes 4 and 4
            // becomes 1.
            var retDir = (HexDirtion)(((int)dir + 3) % 6);
            var tempCell = FindDirtionFist(dist, retDir, 1);
            // FindDirtionFist with a distance of 1 returns an occupied cell as well, so occupancy
            // is checked again here.
            if(tempCell != null && tempCell.Unit == null) return tempCell;
            var tempCell2 = FindDirtionFist(dist, dir, dis);
            return tempCell2;
        }
        /// <summary>
        /// For each distance from 1 up to the attacker–defender distance, it tests only the six
        /// cells lying straight out from the attacker at that distance. It returns the walkable
        /// free one closest to the defender at the first distance that has one, or null otherwise.
        /// </summary>
        public WuxiaCell FindCatchCell(WuxiaCell attacker, WuxiaCell defender)
        {
            var dis = HexCoord.Distance(attacker.Coord, defender.Coord);
            for (int d = 1; d <= dis; d++)
            {
                int dis2 = int.MaxValue;
                WuxiaCell temp = null;
                for (int i = 0; i < 6; i++)
                {
                    var key = attacker.Coord.NeighborKey((HexDirtion)i, d);
                    if (!HexInfoList.ContainsKey(key))
                    {
                        continue;
                    }
                    var a = HexInfoList[key];
                    if (!a.Walkable) continue;
                    if (a.Unit != null) continue;
                    // The strict comparison keeps the first candidate on ties, so the lower
                    // direction index wins.
                    if (dis2 > HexCoord.Distance(a.Coord, defender.Coord))
                    {
                        dis2 = HexCoord.Distance(a.Coord, defender.Coord);
                        temp = a;
                    }
                }
                if (temp != null) return temp;
            }
            return null;
        }
        /// <summary>
        /// Walks up to dis cells from the defender directly away from the attacker and stops at the
        /// grid edge or an occupied cell. It returns the last free cell reached, or the defender's
        /// own cell when the first step is blocked.
        /// </summary>
        public WuxiaCell FindPushCell(WuxiaCell attacker, WuxiaCell defender,int dis)
        {
            var dir = defender.Coord.Direction(attacker.Coord);
            var retDir = (HexDirtion)(((int)dir + 3) % 6);
            WuxiaCell defCell = defender;
            for (int d = 1; d <= dis; d++)
            {
                var key = defender.Coord.NeighborKey(retDir, d);
                if (!HexInfoList.ContainsKey(key))
                {
                    break;
                }
                var a = HexInfoList[key];
                if (a.Unit != null)
                {
                    break;
                }
                defCell = a;
            }
            return defCell;
        }



        /// <summary>
        /// The int is cast to HexDirtion unchecked. The method returns null when the neighbour is
        /// off the grid.
        /// </summary>
        public WuxiaCell GetNeighborByDir(WuxiaCell cell_, int dir)
        {
            var neighbor = cell_.Coord.NeighborCoord((HexDirtion)dir);
            var key = neighbor.GetKey();
            if (!HexInfoList.ContainsKey(key))
            {
                return null;
            }
            return HexInfoList[key];
        }
        /// <summary>
        /// Returns up to six neighbours in direction-index order. Off-grid ones are omitted.
        /// </summary>
        public List<WuxiaCell> GetNeighbor(WuxiaCell cell_)
        {
            List<WuxiaCell> retList = new List<WuxiaCell>();
            for (int i = 0; i < 6; i++)
            {
                var neighbor = cell_.Coord.NeighborCoord((HexDirtion)i);
                var key = neighbor.GetKey();
                if (!HexInfoList.ContainsKey(key))
                {
                    continue;
                }
                var temp = HexInfoList[key];
                retList.Add(temp);
            }
            return retList;
        }
        /// <summary>
        /// For each distance from 0 to dis, it picks the first free cell among the six
        /// straight-line positions. The break leaves only the direction loop, so each later
        /// distance that has a free cell overwrites the result.
        /// </summary>
        public WuxiaCell FindUnitNearCell(WuxiaCell cell_, int dis = 1)
        {
            WuxiaCell tempCell = null;
            for (int d = 0; d <= dis; d++)
            {
                for (int i = 0; i < 6; i++)
                {
                    var key = cell_.Coord.NeighborKey((HexDirtion)i, d);
                    if (!HexInfoList.ContainsKey(key))
                    {
                        continue;
                    }
                    var a = HexInfoList[key];
                    if (a.Unit == null)
                    {
                        tempCell = a;
                        break;
                    }
                }
            }
            return tempCell;
        }
        /// <summary>
        /// Breadth-first search outward for the nearest unoccupied cell. Each cell is queued at
        /// most once, so null is returned when every reachable cell is occupied.
        /// </summary>
        public WuxiaCell FindNearCellNoUnit(WuxiaCell cell_)
        {
            // Only neighbours are tested, so the starting cell itself is never returned even when
            // it is free. Occupied cells are what get enqueued to extend the search.
            WuxiaCell center = cell_;
            Queue<WuxiaCell> tempCells = new Queue<WuxiaCell>();
            HashSet<string> visited = new HashSet<string> { center.Key };
            tempCells.Enqueue(center);
            while (tempCells.Count != 0)
            {
                var t = tempCells.Dequeue();
                for (int i = 0; i < 6; i++)
                {
                    var key = t.Coord.NeighborKey((HexDirtion)i);
                    if (!HexInfoList.ContainsKey(key))
                    {
                        continue;
                    }
                    var a = HexInfoList[key];
                    if (a.Unit == null)
                    {
                        return a;
                    }
                    if (visited.Add(a.Key)) tempCells.Enqueue(a);
                }
            }
            return null;
        }
        /// <summary>
        /// Searches from start_ toward end_ and returns the path ordered from end_ back to start_,
        /// both included. If end_ is never reached, the list holds only end_.
        /// </summary>
        public List<WuxiaCell> GetWalkPath(WuxiaCell start_, WuxiaCell end_, List<WuxiaCell> range_, Faction faction)
        {
            PriorityQueue<WuxiaCell> open = new PriorityQueue<WuxiaCell>();
            open.Enqueue(start_, 0);
            Dictionary<string,WuxiaCell> came_from = new Dictionary<string, WuxiaCell>
            {
                {start_.Key, null}
            };
            Dictionary<string,int> cost_so_far = new Dictionary<string, int>
            {
                {start_.Key, 0}
            };

            while (open.Count != 0)
            {
                var cur = open.Dequeue();
                // The search stops as soon as end_ is dequeued.
                if (end_.Key == cur.Key)
                {
                    break;
                }
                for (int i = 0; i < 6; i++)
                {
                    var curkey = cur.Coord.NeighborKey((HexDirtion)i);
                    if (!HexInfoList.ContainsKey(curkey))
                    {
                        continue;
                    }
                    if (came_from.ContainsKey(curkey))
                    {
                        continue;
                    }
                    var next = HexInfoList[curkey];
                    // Priority is the hex distance from the neighbour to end_ plus that cell's
                    // move cost. Cost from the start is not accumulated, and a cell keeps the
                    // parent it was first discovered from.
                    var cost = HexCoord.Distance(end_.Coord,next.Coord);
                    if (!next.Walkable) continue;
                    if (start_ == next) continue;
                    if (!next.CanCross(faction)) continue;
                    // Neighbours must also be walkable, crossable for the faction, not the start
                    // and inside range_. The range_ check is a linear list search.
                    if (!range_.Contains(next)) continue;
                    if (!came_from.ContainsKey(next.Key))
                    {
                        open.Enqueue(next, cost + next.GetMoveCost(faction, false));
                        came_from.Add(next.Key, cur);
                    }
                }
            }


            // Walks came_from links back from end_. A missing link ends the walk early.
            var current = end_;
            List<WuxiaCell> path = new List<WuxiaCell>();
            path.Add(current);

            while (current != start_)
            {
                if (!came_from.ContainsKey(current.Key))
                {
                    break;
                }
                current = came_from[current.Key];
                path.Add(current);
            }
            return path;
        }

        /// <summary>
        /// Rejects targets beyond range by hex distance, then runs a sector test on world XZ
        /// positions, with the sector axis pointing from center to target.
        /// </summary>
        public bool CheckInCone60Range(WuxiaCell center, WuxiaCell target, int range)
        {
            var distance = HexCoord.Distance(center.Coord, target.Coord);
            if (distance > range) return false;
            float x2 = center.transform.position.x;
            float y2 = center.transform.position.z;
            var dire = target.transform.position - center.transform.position;
            dire.Normalize();
            float dirx = dire.x;
            float diry = dire.z;
            float Maxlen = 100;
            float _angle = 1.133889f;
            float x3 = target.transform.position.x;
            float y3 = target.transform.position.z;
            return SearchRange.IsPointInCircularSector(x2, y2, dirx, diry, Maxlen, _angle, x3, y3);
        }

        /// <summary>
        /// Takes cells 1 to range steps away from GetRingRange, so center is excluded, and keeps
        /// those inside the sector aimed from center toward target. The axis is the same for every
        /// cell.
        /// </summary>
        public List<WuxiaCell> GetCone60Range(WuxiaCell center, WuxiaCell target, int range)
        {
            var list = GetRingRange(center, 1, range);
            List<WuxiaCell> all = new List<WuxiaCell>();
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                float x2 = center.transform.position.x;
                float y2 = center.transform.position.z;
                var dire = target.transform.position - center.transform.position;
                dire.Normalize();
                float dirx = dire.x;
                float diry = dire.z;
                float Maxlen = 100;
                float _angle = 1.133889f;
                float x3 = item.transform.position.x;
                float y3 = item.transform.position.z;
                bool inCircular = SearchRange.IsPointInCircularSector(x2, y2, dirx, diry, Maxlen, _angle, x3, y3);
                if (inCircular)
                {
                    all.Add(item);
                }
            }
            return all;
        }
        /// <summary>
        /// Rejects by hex distance first, then runs a breadth-first search over walkable cells. The
        /// path back from target must have at most maxRange steps. If the search never reaches
        /// target, the path holds only target and the method returns false.
        /// </summary>
        public bool CheckInRingRange(WuxiaCell center, WuxiaCell target, int minRange, int maxRange)
        {
            // When target is center and minRange is 0, the search breaks immediately with a
            // one-cell path and the method returns true.
            if (HexCoord.Distance(target.Coord, center.Coord) < minRange) return false;
            if (HexCoord.Distance(target.Coord, center.Coord) > maxRange) return false;
            Queue<WuxiaCell> tempCells = new Queue<WuxiaCell>();
            tempCells.Enqueue(center);
            Dictionary<string,WuxiaCell> came_from = new Dictionary<string, WuxiaCell>
            {
                {center.Key, null}

            };

            while (tempCells.Count != 0)
            {
                var t = tempCells.Dequeue();
                if (target.Key == t.Key)
                {
                    break;
                }
                for (int i = 0; i < 6; i++)
                {
                    var curkey = t.Coord.NeighborKey((HexDirtion)i);
                    if (!HexInfoList.ContainsKey(curkey))
                    {
                        continue;
                    }
                    if (came_from.ContainsKey(curkey))
                    {
                        continue;
                    }
                    var next = HexInfoList[curkey];
                    // Only walkable cells are entered, so an unwalkable target is never reached
                    // and fails the check.
                    if (!next.Walkable) continue;
                    if (center == next) continue;
                    if (!came_from.ContainsKey(next.Key))
                    {
                        tempCells.Enqueue(next);
                        came_from.Add(next.Key, t);
                    }
                }
            }


            var current = target;
            List<WuxiaCell> path = new List<WuxiaCell>();
            path.Add(current);

            while (current != center)
            {
                if (!came_from.ContainsKey(current.Key))
                {
                    break;
                }
                current = came_from[current.Key];
                path.Add(current);
            }
            if (current != center) return false;
            // The path counts both ends, so steps equal Count − 1. With a maxRange of 2, a detour
            // center→a→b→target has Count 4, which exceeds 3, so the method returns false.
            if(path.Count() > maxRange + 1) return false;
            return true;  
        }
        /// <summary>
        /// Collects every grid cell reachable within maxRange steps through existing cells whose
        /// hex distance from center is at least minRange. Walkability and units are ignored, and a
        /// gap in the grid can hide a cell that is within hex distance.
        /// </summary>
        public List<WuxiaCell> GetRingRange(WuxiaCell center, int minRange, int maxRange)
        {
            List<WuxiaCell> aroundCell = new List<WuxiaCell>();
            List<WuxiaCell> temp = new List<WuxiaCell>();
            temp.Add(center);
            List<WuxiaCell> temp2 = new List<WuxiaCell>();
            // Center is added only for a minRange of 0. With any larger minRange, its distance of
            // 0 keeps it out below.
            if (minRange == 0) aroundCell.Add(center);
            for (int i = 0; i < maxRange; i++)
            {
                for (int t = 0; t < temp.Count; t++)
                {
                    for (int hex = 0; hex <= 5; hex++)
                    {
                        var temprt = (HexDirtion)hex;
                        var key = temp[t].Coord.NeighborKey(temprt);
                        if (!HexInfoList.ContainsKey(key))
                        {
                            continue;
                        }
                        var a = HexInfoList[key];
                        // The next frontier is not deduplicated, so a cell reached from several
                        // frontier cells is expanded again for each, and cells behind the front
                        // are revisited.
                        temp2.Add(a);
                        if (HexCoord.Distance(a.Coord, center.Coord) < minRange) continue;
                        if (!aroundCell.Contains(a))
                        {
                            aroundCell.Add(a);
                        }
                    }
                }
                temp.Clear();
                temp.AddRange(temp2.ToArray());
                temp2.Clear();
            }
            return aroundCell;
        }
        /// <summary>
        /// Requires the hex distance to lie within min and max, then walks from center along the
        /// direction to target. It returns true only if target's key is met before the grid ends. A
        /// target off that straight line, or the same as center, yields false.
        /// </summary>
        public bool CheckInLineRange(WuxiaCell center, WuxiaCell target, int min_range, int max_range,bool ignoreUnit = true)
        {
            var distance = HexCoord.Distance(center.Coord, target.Coord);
            if(distance > max_range || distance < min_range) return false;
            bool retValue = false;
            var insideDir = center.Coord.Direction(target.Coord);
            var inside = center.Coord;
            for (int d = 1; d <= distance; d++)
            {
                var key = inside.NeighborKey(insideDir, d);
                if (!HexInfoList.ContainsKey(key))
                {
                    retValue = false;
                    break;
                }
                var a = HexInfoList[key];
                // When units block, the first occupied cell ends the walk, and the result is true
                // only if its unit is the target's unit.
                if (!ignoreUnit && a.Unit != null)
                {
                    if (a.Unit == target.Unit) retValue = true;
                    else retValue = false;
                    break;
                }
                if(a.Key == target.Key)
                {
                    retValue = true;
                    break;
                }
            }
            return retValue;
        }
        /// <summary>
        /// Walks out maxRange cells in all six directions, or only in dir unless it is
        /// HexDirtion.all, and stops a direction at the grid edge. For example, a minRange of 2 and
        /// a maxRange of 3 keep steps 2 and 3 along each direction.
        /// </summary>
        public List<WuxiaCell> GetLineRange(WuxiaCell center, int minRange ,int maxRange, bool ignoreUnit = true,HexDirtion dir = HexDirtion.all)
        {
            List<WuxiaCell> aroundCell = new List<WuxiaCell>();
            int startDirt = 0;
            int endDirt = 6;
            if (dir != HexDirtion.all)
            {
                startDirt = (int)dir;
                endDirt = startDirt + 1;
            }
            if (minRange == 0) aroundCell.Add(center);
            for (int d = startDirt; d < endDirt; d++)
            {
                var inside = center.Coord;
                for (int i = 1; i <= maxRange; i++)
                {
                    var key = inside.NeighborKey((HexDirtion)d, i);
                    if (!HexInfoList.ContainsKey(key))
                    {
                        break;
                    }
                    var a = HexInfoList[key];
                    var distance = HexCoord.Distance(center.Coord, a.Coord);
                    // The first occupied cell is still added before the unit check stops that
                    // direction.
                    if(distance >= minRange)  aroundCell.Add(a);
                    if (!ignoreUnit && a.Unit != null)
                    {
                        break;
                    }
                }
            }
            return aroundCell;
        }
        /// <summary>
        /// Flood-fills the cells reachable by a move budget of range. The start key must exist, or
        /// the dictionary indexer throws. Occupied cells are skipped unless ingoreZoc is true, in
        /// which case they can be passed through but are never returned.
        /// </summary>
        public List<WuxiaCell> GetCellRange(HexCoord start, Faction faction, int range, bool ingoreZoc = false)
        {
            List<WuxiaCell> aroundCell = new List<WuxiaCell>();
            WuxiaCell centerCell = HexInfoList[start.GetKey()];
            List<WuxiaCell> temp = new List<WuxiaCell>();
            temp.Add(centerCell);
            // Parallel to temp: the remaining budget of each frontier cell, by index.
            List<int> temp3 = new List<int>();
            temp3.Add(range);
            List<WuxiaCell> temp2 = new List<WuxiaCell>();
            List<int> temp4 = new List<int>();
            for (int move_iter = 0; move_iter < range; ++move_iter)
            {
                for (int t = 0; t < temp.Count; t++)
                {
                    for (int i = (int)0; i <= 5; i++)
                    {
                        var key = temp[t].Coord.NeighborKey((HexDirtion)i);
                        // The budget tested is the parent's, not the new cell's. With a range of 2
                        // and a neighbour costing 3, the neighbour is still added with −1 left,
                        // and its own neighbours are then refused.
                        int range2 = temp3[t];
                        if (!HexInfoList.ContainsKey(key))
                        {
                            continue;
                        }
                        var a = HexInfoList[key];
                        if (!a.Walkable) continue;
                        if (a.Unit != null && !ingoreZoc) continue;//地形不通
                        if (!aroundCell.Contains(a))
                        {
                            // A cell already in the result is not revisited, so it keeps the
                            // budget of its first discovery even when a later route would leave
                            // more.
                            if (range2 < 0) continue;//超过距离限制
                            var r = range2 - a.GetMoveCost(faction,ingoreZoc);
                            if (a.Unit == null) aroundCell.Add(a);
                            temp2.Add(a);
                            temp4.Add(r);
                        }
                    }
                }
                temp.Clear();
                temp.AddRange(temp2.ToArray());
                temp2.Clear();
                temp3.Clear();
                temp3.AddRange(temp4.ToArray());
                temp4.Clear();
            }
            return aroundCell;
        }
        /// <summary>
        /// Returns a new list on each call.
        /// </summary>
        public List<WuxiaCell> GetAllCellList()
        {
            return HexInfoList.Values.ToList();
        }
        /// <summary>
        /// Projects pos and origin onto the XZ plane, converts the point to a hex coordinate, and
        /// returns null when the grid has no cell there.
        /// </summary>
        public WuxiaCell GetCellByPosition(Vector3 pos, Vector3 origin)
        {
            var coord = HexCoord.PixelToHex(new Vector2(pos.x, pos.z), new Vector2(origin.x, origin.z), _orientation, HexSize);
            if (!HexInfoList.ContainsKey(coord.Key))
            {
                return null;
            }
            return HexInfoList[coord.Key];
        }
        /// <summary>
        /// Filled on the first GetAllCell call and returned unchanged afterwards, so cells added or
        /// removed later are not reflected.
        /// </summary>
        private List<WuxiaCell> AllCells = null;
        public List<WuxiaCell> GetAllCell()
        {
            if(AllCells == null)
            {
                AllCells = new List<WuxiaCell>();
                foreach (var item in HexInfoList)
                {
                    AllCells.Add(item.Value);
                }
            }
            return AllCells;
        }
        /// <summary>
        /// True when any of the six adjacent cells holds a unit that is an enemy of the given
        /// faction. A unit on the cell itself is not considered.
        /// </summary>
        public bool IsZoc(Faction _faction,WuxiaCell _cell)
        {
            bool retValue = false;
            for (int i = 0; i < 6; i++)
            {
                var key = _cell.Coord.NeighborKey((HexDirtion)i);
                if (!HexInfoList.ContainsKey(key))
                {
                    continue;
                }
                var cellInfo = HexInfoList[key];
                if (cellInfo.Unit == null) continue;
                bool enemy = cellInfo.Unit.IsEnemy(_faction);
                if (enemy)
                {
                    retValue = true;
                    break;
                }
            }
            return retValue;
        }
    }
}
