/*
 * Starts the dungeon view on a small map through Host and checks the 3D scene it builds. The scene
 * has wall, floor and ceiling pieces on three z layers, one object per drawn event, and a camera
 * placed and turned for the player's cell and facing. The second test changes an event's display
 * by memo, then opens another map to see the event layer redrawn and the field rebuilt.
 */
using System.Linq;
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.Runtime.Addon;
using RPGMaker.Codebase.Runtime.Map;
using UnityEngine;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class DungeonViewTests
    {
        /// <summary>
        /// Three of the four events are drawn; the signpost at (1,2) appears only once its display
        /// is changed.
        /// </summary>
        private const string Map = Corridor + "event d 3 1 Door\nevent s 3 2 DownStairs\nevent w 2 1 Wall\nevent n 1 2 signpost\n";

        [Fact]
        public void Builds_walls_floors_events_and_follows_the_player()
        {
            var manager = Start(Map);

            Assert.Same(manager.gameObject, GameObject.Find("TDDungeonManager"));
            // A second add-on built while one is running leaves TDDManagerCommon.Script on the
            // first manager.
            new RPGMaker.Codebase.Addon.ixtaTorTDDungeon(true, true, 61, 20, true, 60);
            Assert.Same(manager, TDDManagerCommon.Script);
            Assert.Same(manager.DungeonCamera, manager.DungeonCamaraObject.GetComponent<Camera>());
            var field = Children(manager.DungeonField);
            // 20 map cells, 15 blocked, and a ring of 22 walls; the Wall event's cell gets floor and ceiling.
            Assert.Equal(37, field.Count(t => t.position.z == 1000));
            Assert.Equal(5, field.Count(t => t.position.z == 1001));
            Assert.Equal(5, field.Count(t => t.position.z == 999));
            Assert.Equal(new[] { 2f, 3f, 3f }, Children(manager.DungeonEvent).Select(t => t.position.x).OrderBy(x => x));
            var camera = manager.DungeonCamaraObject.transform;
            // Map y is negated in the scene, so the player at (1,1) puts the camera at x 1, y -1,
            // just off the wall layer.
            Assert.Equal(new Vector3(1, -1, 1000.2f), camera.position);
            Assert.True(SameRotation(Quaternion.Euler(180, -90, 90), camera.rotation));
            Assert.True(manager.DungeonCamera.enabled);
        }

        [Fact]
        public void Redraws_the_event_layer_on_a_new_memo_and_rebuilds_on_another_map()
        {
            var manager = Start(Map);
            AddonManager.Instance.CurrentEventId = "n";
            Addon.ChangeObjectDisplay(6);
            Seconds(0.05f);
            Assert.Equal(4, Children(manager.DungeonEvent).Count);
            Assert.Contains(Children(manager.DungeonEvent), t => t.position.x == 1 && t.position.y == -2);

            Open("id m2\nrow ...\nplayer 0 0 Down\n");
            Seconds(0.05f);
            // A 3 x 1 map of open cells inside a 5 x 3 ring gives 15 - 3 = 12 wall pieces.
            Assert.Equal(12, Children(manager.DungeonField).Count(t => t.position.z == 1000));
            Assert.Empty(Children(manager.DungeonEvent));
            Assert.True(SameRotation(Quaternion.Euler(90, -90, 90), manager.DungeonCamaraObject.transform.rotation));
        }
    }
}
