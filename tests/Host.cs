using System.Collections.Generic;
using System.IO;
using System.Linq;
using RPGMaker.Codebase.Addon;
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.Runtime;
using RPGMaker.Codebase.Runtime.Map;
using RPGMaker.Codebase.Runtime.Map.Component.Character;
using UnityEngine;
using Xunit;

// The engine and runtime stand-ins are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the host's part: a new game, a map written by the test, the add-on created as the game
    /// runtime creates it, and frames.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// A 5 x 4 map: open tiles (1,1) (2,1) (3,1) (1,2) (3,2), the player at (1,1) facing right.
        /// </summary>
        public const string Corridor = "id m1\nrow #####\nrow #...#\nrow #.#.#\nrow #####\nplayer 1 1 Right\n";

        public static ixtaTorTDDungeon Addon { get; private set; }

        public static TDDungeonManager Manager => TDDManagerCommon.Script;

        public static CharacterOnMap Player => MapManager.OperatingCharacter;

        public static TDDungeonManager Start(string map, bool isDecision = true, bool isMapping = true, double range = 20, bool fromStartup = true)
        {
            RuntimeStandIn.NewGame();
            Open(map);
            Addon = new ixtaTorTDDungeon(isDecision, isMapping, 61, range, fromStartup, 60);
            EngineStandIn.RunFrame();
            EngineStandIn.RunFrame();
            return Manager;
        }

        public static void Open(string map)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, map);
            MapManager.OpenMap(path);
        }

        public static void Seconds(float seconds)
        {
            EngineStandIn.RunSeconds(seconds);
        }

        public static List<Transform> Children(GameObject parent)
        {
            return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i)).ToList();
        }

        /// <summary>
        /// Whether two rotations are the same, whatever their Euler angles.
        /// </summary>
        public static bool SameRotation(Quaternion a, Quaternion b)
        {
            return System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.9999f;
        }

        public static List<string> Variables => RPGMaker.Codebase.Runtime.Common.DataManager.Self().GetRuntimeSaveDataModel().variables.data;
    }
}
