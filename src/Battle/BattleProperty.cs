/*
 * Defines two named dictionary types keyed by string, one holding int values and one holding
 * GameFormula values.
 */
using Fenratro.Data;
using Fenratro.Utility;
using Newtonsoft.Json;
using UnityEngine;
using Fenratro.Resource;

namespace Fenratro.Battle
{
    public class BattleFormulaProperty : InheritableDictionary<string, int>
    {

    }

    public class BattleComputerFormula : InheritableDictionary<string, GameFormula>
    {
    }
}
