/*
 * Checks the dungeon view's input handling from key to result. Each test builds a fresh map with
 * Start, then calls the static key, click and decide entry points on TDDungeonManager as the map's
 * input would. It advances simulated time with Seconds and reads the player's facing and tile
 * coordinates, the dungeon camera's rotation and the ids of started events. Maps are given as
 * text, and tests append "event" lines to Corridor to place an event on a tile.
 */
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.CoreSystem.Knowledge.Enum;
using RPGMaker.Codebase.Runtime.Common;
using RPGMaker.Codebase.Runtime.Common.Enum;
using RPGMaker.Codebase.Runtime.Map;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class ControlTests
    {
        [Fact]
        public void Turning_sweeps_the_camera_then_changes_the_facing()
        {
            // Facing Right, the left key turns to Up. At 0.08 s the facing still reads Right while
            // the camera has already moved off Euler(180, -90, 90). By 0.23 s the facing reads Up
            // and the camera sits at Euler(270, -90, 90), so the facing changes only when the
            // sweep ends.
            var manager = Start(Corridor);
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.08f);
            Assert.Equal(CharacterMoveDirectionEnum.Right, Player.GetCurrentDirection());
            Assert.False(SameRotation(Quaternion.Euler(180, -90, 90), manager.DungeonCamaraObject.transform.rotation));
            Seconds(0.15f);
            Assert.Equal(CharacterMoveDirectionEnum.Up, Player.GetCurrentDirection());
            Assert.True(SameRotation(Quaternion.Euler(270, -90, 90), manager.DungeonCamaraObject.transform.rotation));

            // From Up, the down key reverses the facing to Down within 0.2 s.
            TDDungeonManager.TryToMoveDownCharacterCovered3DD();
            Seconds(0.2f);
            Assert.Equal(CharacterMoveDirectionEnum.Down, Player.GetCurrentDirection());
        }

        [Fact]
        public void The_camera_and_keys_follow_a_facing_changed_outside_the_view()
        {
            var manager = Start(Corridor);
            // An event's command turns the player, and Up is pressed in the same frame.
            Player.ChangeCharacterDirection(CharacterMoveDirectionEnum.Down);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            // The Up key steps forward along the facing the command set, so the player ends at
            // y_now -2 and still faces Down.
            Seconds(0.3f);
            Assert.Equal(-2, Player.y_now);
            Assert.Equal(CharacterMoveDirectionEnum.Down, Player.GetCurrentDirection());

            // The map's own keys walk the player up while the view is off.
            Addon.ProcessSwitch(false);
            Seconds(0.05f);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Seconds(0.3f);
            // Turning the view back on must take up the Up facing left by the map's own walk.
            // After 0.05 s the camera is at Euler(270, -90, 90), the pose the turning test reaches
            // for Up, and the next Up key keeps the facing at Up.
            Addon.ProcessSwitch(true);
            Seconds(0.05f);
            Assert.True(SameRotation(Quaternion.Euler(270, -90, 90), manager.DungeonCamaraObject.transform.rotation));
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Seconds(0.3f);
            Assert.Equal(CharacterMoveDirectionEnum.Up, Player.GetCurrentDirection());
        }

        [Fact]
        public void Stepping_forward_moves_one_tile_and_saves_the_destination()
        {
            // Facing Right, the forward step sets x_next to 2 and writes 2 into the saved player
            // map position in the same call, while the step is still under way. Only after 0.3 s
            // do x_now and the camera's x reach 2.
            var manager = Start(Corridor);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Assert.Equal(2, Player.x_next);
            Assert.Equal(2, DataManager.Self().GetRuntimeSaveDataModel().runtimePlayerDataModel.map.x);
            Assert.True(Player.IsMoving());
            Seconds(0.3f);
            Assert.Equal(2, Player.x_now);
            Assert.Equal(2, manager.DungeonCamaraObject.transform.position.x);
        }

        [Fact]
        public void The_decide_key_talks_to_the_event_in_front_only_when_allowed()
        {
            // The decide key starts the event on the tile ahead, (2, 1), and puts the game into
            // the EVENT state. The second Start builds a fresh map with isDecision false, and the
            // same key then starts nothing.
            Start(Corridor + "event t 2 1 talker through\n");
            TDDungeonManager.DesiceKeyEventCovered3DD();
            Assert.Equal(new[] { "t" }, MapEventExecutionController.Instance.StartedEventIds);
            Assert.Equal(GameStateHandler.GameState.EVENT, GameStateHandler.CurrentGameState());

            Start(Corridor + "event t 2 1 talker through\n", isDecision: false);
            TDDungeonManager.DesiceKeyEventCovered3DD();
            Assert.Empty(MapEventExecutionController.Instance.StartedEventIds);
        }

        [Fact]
        public void The_tap_buttons_turn_and_step()
        {
            // The on-screen buttons sit under MapManager.MenuWindowPath, and GameObject.Find
            // returns them only while every object on that path is active. TurnRight from Right
            // gives Down, and StepForward then walks down to y_now -2.
            Start(Corridor);
            var icons = GameObject.Find(MapManager.MenuWindowPath + "/Canvas/UICanvas/MenuIcon").transform;
            icons.Find("TurnRight").GetComponent<Button>().onClick.Invoke();
            Seconds(0.2f);
            Assert.Equal(CharacterMoveDirectionEnum.Down, Player.GetCurrentDirection());
            icons.Find("StepForward").GetComponent<Button>().onClick.Invoke();
            Seconds(0.3f);
            Assert.Equal(-2, Player.y_now);
        }

        [Fact]
        public void Steps_are_refused_at_the_edge_and_into_what_blocks()
        {
            // This is a two-tile map with the player at x 1 facing Right. The tile ahead lies
            // outside the map, so no step starts, and IsMoving is read at once, with no time
            // advanced.
            Start("id e\nrow ..\nplayer 1 0 Right\n");
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Assert.False(Player.IsMoving());

            // A touch-triggered event on the tile ahead both blocks the step and is started by it.
            Start(Corridor + "event d 2 1 Door touch\n");
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Assert.False(Player.IsMoving());
            Assert.Equal(new[] { "d" }, MapEventExecutionController.Instance.StartedEventIds);

            // Facing down from (1,1) into the wall at (1,2) is refused too.
            Start(Corridor.Replace("row #.#.#", "row #####"));
            TDDungeonManager.TryToMoveRightCharacterCovered3DD();
            Seconds(0.2f);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Assert.False(Player.IsMoving());
        }

        [Fact]
        public void A_second_turn_input_in_the_decide_frame_and_turns_during_events_are_refused()
        {
            // Two left inputs in one frame give a single quarter turn, from Right to Up, not two.
            Start(Corridor + "event t 2 1 talker through\n");
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.3f);
            Assert.Equal(CharacterMoveDirectionEnum.Up, Player.GetCurrentDirection());

            // While Decide is pressed in the current frame, a turn input is ignored.
            InputHandler.Press(HandleType.Decide);
            TDDungeonManager.TryToMoveRightCharacterCovered3DD();
            Seconds(0.3f);
            Assert.Equal(CharacterMoveDirectionEnum.Up, Player.GetCurrentDirection());

            // Once Decide is released, the right key faces the player back to Right, toward event
            // t. The decide key starts t, and a left key during that event leaves the facing at
            // Right.
            InputHandler.ReleaseAll();
            TDDungeonManager.TryToMoveRightCharacterCovered3DD();
            Seconds(0.3f);
            TDDungeonManager.DesiceKeyEventCovered3DD();
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.3f);
            Assert.Equal(CharacterMoveDirectionEnum.Right, Player.GetCurrentDirection());
        }

        [Fact]
        public void With_the_view_off_keys_and_clicks_reach_the_map()
        {
            // With the view on, a click on tile (3, -1) starts no movement.
            Start(Corridor);
            InputHandler.ClickedTile = new Vector2(3, -1);
            TDDungeonManager.TryToMoveCharacterClickCovered3DD();
            Assert.False(Player.IsMoving());

            // With the view off, the same click walks the player, and after 0.3 s x_now is 2, one
            // tile toward x 3. The vehicle down key then sets the facing to Down without starting
            // a step in that call.
            Addon.ProcessSwitch(false);
            TDDungeonManager.TryToMoveCharacterClickCovered3DD();
            Seconds(0.3f);
            Assert.Equal(2, Player.x_now);
            TDDungeonManager.TryToMoveDownVehicleCovered3DD();
            Assert.Equal(CharacterMoveDirectionEnum.Down, Player.GetCurrentDirection());
            Assert.False(Player.IsMoving());
        }
    }
}
