using System.Collections.Generic;
using System.Globalization;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// One saved cell of a battle grid. The coordinate is kept as (X, Z); Y follows from them.
    /// </summary>
    public class CellData
    {
        public Vector3 Pos;
        public Vector2 Coord;
        public int CellNumber;
        public bool Walkable = true;
        public bool InActive = false;
        public int Element = 0;

        public string GetKey()
        {
            int x = Mathf.RoundToInt(Coord.x);
            int z = Mathf.RoundToInt(Coord.y);
            return $"{x},{-x - z},{z}";
        }
    }

    /// <summary>
    /// A unit that stands on the grid when the battle begins: a character, its side and the
    /// number of its cell.
    /// </summary>
    public class BattleGridUnit
    {
        public string CharacterId;
        public Faction Faction;
        public int Tile;
    }

    /// <summary>
    /// A battle map: the scene it is fought in, the layout and cells of its hex grid, the units
    /// placed on it, and the conditions that win or lose it.
    /// </summary>
    public class BattleGrid : Item
    {
        [FieldOrder(10)]
        [DisplayName("場景編號")]
        public string MapId { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("網格排列(0 : 尖頂  1 : 平頂)")]
        public int LayoutType { get; set; }

        [FieldOrder(30)]
        [DisplayName("備註")]
        public string Remark { get; set; } = string.Empty;

        [FieldOrder(40)]
        [DisplayName("網格位置")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 Position { get; set; }

        [FieldOrder(50)]
        [DisplayName("網格旋轉")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 EulerAngles { get; set; }

        [FieldOrder(60)]
        [DisplayName("格子 (X, Z, 編號, 可走, 隱藏, 屬性)")]
        [FieldConverter(typeof(CellDataListConverter))]
        public List<CellData> AllCells { get; set; } = new List<CellData>();

        [FieldOrder(70)]
        [DisplayName("部隊 (角色編號, 陣營, 格子編號)")]
        [FieldConverter(typeof(BattleGridUnitListConverter))]
        public List<BattleGridUnit> Units { get; set; } = new List<BattleGridUnit>();

        [FieldOrder(80)]
        [DisplayName("勝利條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph WinCondition { get; set; }

        [FieldOrder(90)]
        [DisplayName("失敗條件")]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph LoseCondition { get; set; }
    }

    /// <summary>
    /// "(x, z, number, walkable, inactive, element)(...)"; the last three may be left out
    /// (walkable 1, inactive 0, element 0).
    /// </summary>
    public class CellDataListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            var list = new List<CellData>();
            foreach (var g in CellParser.Groups(from))
            {
                var cell = new CellData
                {
                    Coord = new Vector2(float.Parse(g[0], CultureInfo.InvariantCulture), float.Parse(g[1], CultureInfo.InvariantCulture)),
                    CellNumber = int.Parse(g[2])
                };
                if (g.Length > 3) cell.Walkable = g[3] != "0";
                if (g.Length > 4) cell.InActive = g[4] == "1";
                if (g.Length > 5) cell.Element = int.Parse(g[5]);
                list.Add(cell);
            }
            return list;
        }

        public override string FieldToString(object from)
        {
            var sb = new System.Text.StringBuilder();
            if (from is List<CellData> list)
            {
                foreach (var c in list)
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5})",
                        c.Coord.x, c.Coord.y, c.CellNumber, c.Walkable ? 1 : 0, c.InActive ? 1 : 0, c.Element));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// "(characterId, faction, tile)(...)"; the faction by name or number.
    /// </summary>
    public class BattleGridUnitListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            var list = new List<BattleGridUnit>();
            foreach (var g in CellParser.Groups(from))
            {
                list.Add(new BattleGridUnit
                {
                    CharacterId = g[0],
                    Faction = (Faction)System.Enum.Parse(typeof(Faction), g[1], true),
                    Tile = int.Parse(g[2])
                });
            }
            return list;
        }

        public override string FieldToString(object from)
        {
            var sb = new System.Text.StringBuilder();
            if (from is List<BattleGridUnit> list)
            {
                foreach (var u in list)
                    sb.Append($"({u.CharacterId},{u.Faction},{u.Tile})");
            }
            return sb.ToString();
        }
    }
}
