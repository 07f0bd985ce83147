/*
 * Checks the minimap the dungeon add-on draws into the menu canvas and the explored cells it keeps
 * in game variables. A PNG sheet of numbered chips is written into a temporary asset root, so each
 * drawn cell can be read back as its chip number. The tests cover the wall, event, mask and arrow
 * layers and how they shift with scale. They also cover the per-map strings of explored cells as
 * the player moves between maps, and the minimap turning off or saving nothing under some
 * settings.
 */
using System;
using System.IO;
using BigGustave;
using RPGMaker.Codebase.CoreSystem.Helper.UnityEditorWrapper;
using RPGMaker.Codebase.Runtime.Map;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class MiniMapTests
    {
        /// <summary>
        /// Skips the "m1," prefix and the five cells of row 0, leaving the five cells of row 1.
        /// </summary>
        private static string m1Row1 => Variables[60].Substring(3 + 5, 5);

        /// <summary>
        /// A sheet of 48 chips in the asset folder the stand-in reads, chip k with red k * 5 (green and blue
        /// vary, so that the PNG is not written with a palette).
        /// </summary>
        private static string MakeSheetFolder()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var folder = Path.Combine(root, "Assets/RPGMaker/Codebase/Add-ons/ixtaTorTDDungeon/Resource/MiniMap");
            Directory.CreateDirectory(folder);
            var builder = PngBuilder.Create(48 * 32, 32, false);
            for (var x = 0; x < 48 * 32; x++)
            {
                for (var y = 0; y < 32; y++)
                {
                    builder.SetPixel((byte)(x / 32 * 5), (byte)(x % 32 * 8), (byte)(y * 8), x, y);
                }
            }
            // Disposing the stream finishes the file before anything reads the sheet.
            using (var file = File.Create(Path.Combine(folder, "00.png")))
            {
                builder.Save(file);
            }
            return root;
        }

        private static int ChipAt(RawImage image, int i, int j, int rows)
        {
            var texture = (Texture2D)image.texture;
            // Texture rows count from the bottom, so map row j is flipped. The pixel 5 px into the
            // chip is read and its red divided by 5; for cell (1,1) of a 4-row map that is pixel
            // (37, 69).
            return (int)Math.Round(texture.GetPixels(i * 32 + 5, (rows - 1 - j) * 32 + 5, 1, 1)[0].r * 255 / 5);
        }

        [Fact]
        public void The_minimap_draws_walls_events_and_the_arrow_around_the_player()
        {
            // The root is restored in finally, so later tests see the default asset folder even
            // when an assertion fails.
            var defaultRoot = AssetDatabaseWrapper.RootDirectory;
            AssetDatabaseWrapper.RootDirectory = MakeSheetFolder();
            try
            {
                Start(Corridor + "event d 3 1 Door\n");
                var miniMap = (RectTransform)GameObject.Find(MapManager.MenuWindowPath + "/Canvas/UICanvas/MenuIcon/MiniMap").transform;
                Assert.Equal(new Vector2(288, 288), miniMap.sizeDelta);
                var wall = miniMap.Find("Wall").GetComponent<RawImage>();
                Assert.Equal(1, ChipAt(wall, 0, 0, 4));
                // Walls left and above give chip 7; walls up and down chip 11; left, right and down chip 16.
                Assert.Equal(7, ChipAt(wall, 1, 1, 4));
                Assert.Equal(11, ChipAt(wall, 2, 1, 4));
                Assert.Equal(16, ChipAt(wall, 1, 2, 4));
                Assert.Equal(18, ChipAt(miniMap.Find("Event").GetComponent<RawImage>(), 3, 1, 4));
                Assert.Equal(1, ChipAt(miniMap.Find("UnexploredMask").GetComponent<RawImage>(), 3, 1, 4));
                Assert.Equal(0, ChipAt(miniMap.Find("Arrow").GetComponent<RawImage>(), 0, 0, 1));
                Assert.True(SameRotation(Quaternion.Euler(0, 0, 270), miniMap.Find("Arrow").rotation));
                // Shifting the layer by 1.5 cells of 32 px keeps the player's cell (1,1) under the
                // arrow.
                Assert.Equal(new Vector3(-48, 48, 0), ((RectTransform)miniMap.Find("Wall")).anchoredPosition3D);

                Addon.SetMiniMapSetting(2, 2, 0.5, -10, 10, 1, 0, 1, 0, 1, 0);
                Assert.Equal(new Vector2(80, 80), miniMap.sizeDelta);
                // At half scale the player's cell (1, 1) stays under the arrow: 16 px a cell.
                Seconds(0.02f);
                Assert.Equal(new Vector3(-24, 24, 0), ((RectTransform)miniMap.Find("Wall")).anchoredPosition3D);
                Addon.SwitchDisplayMiniMap(false);
                Assert.False(miniMap.gameObject.activeSelf);
            }
            finally
            {
                AssetDatabaseWrapper.RootDirectory = defaultRoot;
            }
        }

        [Fact]
        public void Explored_cells_are_saved_and_read_back_on_entering_the_map_again()
        {
            var m1 = Corridor;
            Start(m1);
            // Row 1 reads 01100: the player's cell (1,1) and the cell ahead, (2,1), are explored.
            Assert.Equal("m1,00000011000000000000", Variables[60]);

            Open("id m2\nrow ...\nplayer 0 0 Right\n");
            Seconds(0.05f);
            Assert.Equal("m2,110", Variables[61]);
            // Back on m1 facing down from (3,1), cells (3,1) and (3,2) join the ones already kept.
            Open(m1.Replace("player 1 1 Right", "player 3 1 Down"));
            Seconds(0.05f);
            Assert.Equal("01110", m1Row1);
            Assert.Equal("m1,00000011100001000000", Variables[60]);

            Addon.ChangeCurrentToExplored();
            Assert.Equal("m1," + new string('1', 20), Variables[60]);
            Addon.ChangeCurrentToUnexplored();
            // After the reset, only the cells the player sees again, (3,1) and (3,2), are marked.
            Addon.RefreshDungeonAll();
            Seconds(0.05f);
            Assert.Equal("m1,00000000100001000000", Variables[60]);
        }

        [Fact]
        public void An_unusable_sheet_turns_the_minimap_off_and_a_full_range_saves_nothing()
        {
            // With range 1, leaving m1 writes no string for m2 and keeps the one for m1.
            var manager = Start(Corridor, range: 1);
            Addon.SetMiniMapFile(7);
            Addon.SwitchMiniMapFunction(true);
            Assert.False(manager.isFunctinMiniMap);

            Open("id m2\nrow ...\nplayer 0 0 Right\n");
            Seconds(0.05f);
            Assert.StartsWith("m1,", Variables[60]);
            Assert.DoesNotContain(Variables, v => v.StartsWith("m2"));
        }
    }
}
