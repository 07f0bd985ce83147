/*
 * Drives the add-on's setting calls on a running dungeon and checks their effect on the manager's
 * objects and saved variables. The view switch is kept in Variables[59] as "1" or "2" and applied
 * again on entering a map. Light, camera and tile group settings reach the scene, and footsteps
 * follow the SE volume and their switch. Event display memos wait for the map that holds the
 * event.
 */
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.CoreSystem.Knowledge.Enum;
using RPGMaker.Codebase.Runtime.Addon;
using RPGMaker.Codebase.Runtime.Common;
using UnityEngine;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class SettingTests
    {
        [Fact]
        public void ProcessSwitch_hides_and_shows_the_view_and_saves_it()
        {
            var manager = Start(Corridor);
            Addon.ProcessSwitch(false);
            Assert.False(manager.DungeonCamaraObject.activeSelf);
            Assert.False(manager.MiniMap.gameObject.activeSelf);
            // Turning the view off stores "2", which the next test sets by hand to hide the view
            // on a new map.
            Assert.Equal("2", Variables[59]);

            Addon.ProcessSwitch(true);
            Seconds(0.05f);
            Assert.True(manager.DungeonCamaraObject.activeSelf);
            Assert.True(manager.MiniMap.gameObject.activeSelf);
            Assert.Equal("1", Variables[59]);

            // Turning on again brings a player who left a looping map back inside it.
            Start("id loop\nloop LoopBoth\nrow ...\nrow ...\nplayer 0 0 Right\n");
            Addon.ProcessSwitch(false);
            // On the 3 x 2 looping map, (-3, 2) wraps back to (0, 0).
            Player.SetToPositionOnTile(new Vector2(-3, 2));
            Addon.ProcessSwitch(true);
            Assert.Equal(new Vector2(0, 0), Player.GetCurrentPositionOnTile());
        }

        [Fact]
        public void The_saved_switch_applies_on_entering_a_map_and_startup_can_hide_the_view()
        {
            var manager = Start(Corridor);
            Variables[59] = "2";
            Open("id m2\nrow ...\nplayer 0 0 Right\n");
            Seconds(0.05f);
            Assert.False(manager.DungeonCamaraObject.activeSelf);
            Assert.False(TDDungeonManager.isEnable);

            // Starting with fromStartup false leaves the view hidden from the first frames.
            manager = Start(Corridor, fromStartup: false);
            Assert.False(manager.DungeonCamaraObject.activeSelf);
            Assert.False(TDDungeonManager.isEnable);
        }

        [Fact]
        public void Light_camera_and_tile_group_settings_take_effect()
        {
            var manager = Start(Corridor);
            Addon.SetDungeonLightSetting(3);
            Assert.Equal(3, manager.DungeonLight.range);
            Assert.Equal(3, manager.DungeonLight.intensity);

            // Field of view and far clip change at once. The camera's place and tilt follow on the
            // next frame: x 1 to 1.5, z 1000.2 to 1000.5, and an extra -30 degrees about its x
            // axis.
            Addon.SetDungeonCameraSetting(0.5, 0, 0.5, 30, 60, 0.1, 20);
            Assert.Equal(60, manager.DungeonCamera.fieldOfView);
            Assert.Equal(20, manager.DungeonCamera.farClipPlane);
            Seconds(0.02f);
            Assert.Equal(new Vector3(1.5f, -1, 1000.5f), manager.DungeonCamaraObject.transform.position);
            Assert.True(SameRotation(Quaternion.Euler(180, -90, 90) * Quaternion.Euler(-30, 0, 0), manager.DungeonCamaraObject.transform.rotation));

            Addon.SetTileGroup(3);
            // The group number is kept as two digits.
            Assert.Equal("03", manager.DungeonTileGroup);
        }

        [Fact]
        public void Footsteps_play_at_the_se_volume_until_switched_off()
        {
            Start(Corridor);
            SoundManager.Self().GetRuntimeConfigDataModel().seVolume = 80;
            AudioSource.PlayedOneShots.Clear();
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.3f);
            var played = Assert.Single(AudioSource.PlayedOneShots);
            // An SE volume of 80 out of 100 gives a one-shot volume of 0.8.
            Assert.Equal(0.8f, played.volume);
            Assert.True(played.clip.length > 0);

            Addon.SwitchFootStepSound(false);
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.3f);
            Addon.SwitchFootStepSound(true);
            Addon.SetFootStepSoundSetting(9);
            TDDungeonManager.TryToMoveLeftCharacterCovered3DD();
            Seconds(0.3f);
            // Neither the switched-off move nor the move after setting 9 plays a sound.
            Assert.Single(AudioSource.PlayedOneShots);
            // Starting from Right, three calls end facing Down, a quarter turn left each.
            Assert.Equal(CharacterMoveDirectionEnum.Down, Player.GetCurrentDirection());
        }

        [Fact]
        public void ChangeObjectDisplay_redraws_the_event_and_holds_a_memo_for_another_map()
        {
            var manager = Start(Corridor + "event d 2 1 Door\n");
            AddonManager.Instance.CurrentEventId = "d";
            Addon.ChangeObjectDisplay(40);
            AddonManager.Instance.CurrentEventId = "ghost";
            // No event with this id is on the map, so the value is held as a memo.
            Addon.ChangeObjectDisplay(2);
            Seconds(0.05f);
            // Value 40 leaves the door undrawn.
            Assert.Empty(Children(manager.DungeonEvent));

            Open("id m2\nrow ...\nplayer 0 0 Right\nevent ghost 2 0 signpost\n");
            Seconds(0.05f);
            var door = Assert.Single(Children(manager.DungeonEvent));
            // The held memo draws the ghost event at x 2 once m2 is entered.
            Assert.Equal(2, door.position.x);
        }
    }
}
