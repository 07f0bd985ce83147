// Stand-in for the game runtime's common services (data, game state, sound settings, input, HUD, event
// command chains, menus, add-on manager, party, sorting layers, asset loading). The game runtime is not
// here: these hold what the host's part gives them and record what the add-ons ask of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;
using NVorbis;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Event;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State;
using RPGMaker.Codebase.Runtime.Battle.Objects;
using RPGMaker.Codebase.Runtime.Common.Enum;
using UnityEngine;

namespace RPGMaker.Codebase.Runtime.Common
{
    /// <summary>
    /// The running game's data: the save data, the party and the state table.
    /// </summary>
    public class DataManager
    {
        private static DataManager instance;
        private readonly RuntimeSaveDataModel saveData = new RuntimeSaveDataModel();
        private readonly List<StateDataModel> states = new List<StateDataModel>();
        private GameParty gameParty;

        public static DataManager Self()
        {
            return instance ??= new DataManager();
        }

        /// <summary>
        /// Starts a new game's data with the given number of empty variables.
        /// </summary>
        public static void NewGame(int variableCount)
        {
            instance = new DataManager();
            instance.saveData.variables.data.AddRange(Enumerable.Repeat("", variableCount));
        }

        public RuntimeSaveDataModel GetRuntimeSaveDataModel()
        {
            return saveData;
        }

        public List<StateDataModel> GetStateDataModels()
        {
            return states;
        }

        /// <summary>
        /// The party made of the save data's actors, built on first use.
        /// </summary>
        public GameParty GetGameParty()
        {
            return gameParty ??= new GameParty(saveData.runtimeActorDataModels);
        }
    }

    public static class GameStateHandler
    {
        public enum GameState
        {
            NONE,
            TITLE,
            MAP,
            MENU,
            EVENT,
            BATTLE,
            GAME_OVER
        }

        private static GameState current = GameState.NONE;

        public static GameState CurrentGameState()
        {
            return current;
        }

        public static void SetGameState(GameState state)
        {
            current = state;
        }
    }

    public class SoundManager
    {
        private static readonly SoundManager instance = new SoundManager();
        private readonly RuntimeConfigDataModel config = new RuntimeConfigDataModel();

        public static SoundManager Self()
        {
            return instance;
        }

        public RuntimeConfigDataModel GetRuntimeConfigDataModel()
        {
            return config;
        }
    }

    /// <summary>
    /// The keys the host's part holds: a key is down in the frame it was pressed and pressed until
    /// released.
    /// </summary>
    public static class InputHandler
    {
        private static readonly Dictionary<HandleType, int> Pressed = new Dictionary<HandleType, int>();

        /// <summary>
        /// The tile that the host's part clicked or tapped on the map.
        /// </summary>
        public static Vector2 ClickedTile { get; set; }

        public static void Press(HandleType key)
        {
            Pressed[key] = Time.frameCount;
        }

        public static void ReleaseAll()
        {
            Pressed.Clear();
        }

        public static bool OnDown(HandleType key)
        {
            return Pressed.TryGetValue(key, out var frame) && frame == Time.frameCount;
        }

        public static bool OnPress(HandleType key)
        {
            return Pressed.ContainsKey(key);
        }
    }

    public class HudDistributor
    {
        public static readonly HudDistributor Instance = new HudDistributor();
        private readonly HudHandler hud = new HudHandler();

        public HudHandler NowHudHandler()
        {
            return hud;
        }
    }

    /// <summary>
    /// The screen effects; each flash is recorded in Flashes by its name and colour.
    /// </summary>
    public class HudHandler
    {
        public readonly List<(string name, Color color)> Flashes = new List<(string name, Color color)>();

        public void DisplayInit()
        {
        }

        public void Flash(Action callback, Color color, int strength, int frames, bool wait, string name)
        {
            Flashes.Add((name, color));
            callback();
        }
    }

    /// <summary>
    /// Runs an event's commands; each chain launched is recorded in Launched.
    /// </summary>
    public class EventCommandChainLauncher
    {
        public static readonly List<EventDataModel> Launched = new List<EventDataModel>();

        public void LaunchCommandChain(EventMapDataModel eventMapDataModel, EventDataModel eventDataModel)
        {
            Launched.Add(eventDataModel);
        }
    }

    public static class MenuManager
    {
        public static bool IsMenuActive { get; set; }
    }
}

namespace RPGMaker.Codebase.Runtime.Common.Enum
{
    public enum HandleType
    {
        Decide,
        Up
    }
}

namespace RPGMaker.Codebase.Runtime.Scene.Map
{
    using RPGMaker.Codebase.Runtime.Common;

    /// <summary>
    /// The map's menu: a request to open it, and opening it.
    /// </summary>
    public class MenuBase
    {
        public bool MenuWillOpen;

        public void MenuOpen(bool isAnimation)
        {
            MenuManager.IsMenuActive = true;
            GameStateHandler.SetGameState(GameStateHandler.GameState.MENU);
        }
    }
}

namespace RPGMaker.Codebase.Runtime.Addon
{
    /// <summary>
    /// The add-on host: the id of the event whose command is running now.
    /// </summary>
    public class AddonManager
    {
        public static readonly AddonManager Instance = new AddonManager();

        public string CurrentEventId { get; set; }

        public string GetCurrentEventId()
        {
            return CurrentEventId;
        }
    }
}

namespace RPGMaker.Codebase.Runtime.Battle.Objects
{
    /// <summary>
    /// The party in play, one GameActor for each actor of the save data.
    /// </summary>
    public class GameParty
    {
        public List<GameActor> Actors;

        public GameParty(List<RuntimeActorDataModel> actors)
        {
            Actors = actors.Select(actor => new GameActor(actor)).ToList();
        }

        public bool EncounterNone { get; set; }

        public bool EncounterHalf { get; set; }

        public bool HasEncounterNone()
        {
            return EncounterNone;
        }

        public bool HasEncounterHalf()
        {
            return EncounterHalf;
        }
    }

    /// <summary>
    /// An actor in play: HP on its save data, max HP and floor damage rate.
    /// </summary>
    public class GameActor
    {
        private readonly RuntimeActorDataModel actor;

        public GameActor(RuntimeActorDataModel actor)
        {
            this.actor = actor;
            Mhp = actor.hp;
            Fdr = 1.0;
        }

        public int Hp => actor.hp;

        public int Mhp { get; set; }

        public double Fdr { get; set; }

        public void ExecuteFloorDamage(int value)
        {
            actor.hp = Math.Max(0, actor.hp - value);
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Helper.UnityUtil
{
    public static class SortingLayerManager
    {
        public enum SortingLayerIndex
        {
            Runtime_Weather = 7
        }

        public static int GetId(SortingLayerIndex index)
        {
            return (int)index;
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Helper.UnityEditorWrapper
{
    /// <summary>
    /// Loads assets from their "Assets/..." paths under RootDirectory: PNG files as readable textures,
    /// Ogg Vorbis files as clips with their length; null where there is no file.
    /// </summary>
    public static class AssetDatabaseWrapper
    {
        /// <summary>
        /// The folder that holds "Assets": the checkout, found above the program, unless set.
        /// </summary>
        public static string RootDirectory { get; set; } = FindCheckout();

        public static T LoadAssetAtPath<T>(string path) where T : UnityEngine.Object
        {
            var file = Path.Combine(RootDirectory, path);
            if (!File.Exists(file))
            {
                return null;
            }
            if (typeof(T) == typeof(Texture2D))
            {
                return LoadTexture(file) as T;
            }
            if (typeof(T) == typeof(AudioClip))
            {
                using var reader = new VorbisReader(file);
                return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)reader.TotalTime.TotalSeconds } as T;
            }
            return null;
        }

        private static Texture2D LoadTexture(string file)
        {
            var png = Png.Open(File.ReadAllBytes(file));
            var texture = new Texture2D(png.Width, png.Height) { name = Path.GetFileNameWithoutExtension(file) };
            for (var y = 0; y < png.Height; y++)
            {
                for (var x = 0; x < png.Width; x++)
                {
                    var pixel = png.GetPixel(x, y);
                    texture.SetPixels(x, png.Height - 1 - y, 1, 1, new[] { new Color(pixel.R / 255f, pixel.G / 255f, pixel.B / 255f, pixel.A / 255f) });
                }
            }
            return texture;
        }

        private static string FindCheckout()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (directory != null && !Directory.Exists(Path.Combine(directory.FullName, "Assets")))
            {
                directory = directory.Parent;
            }
            return directory?.FullName ?? Directory.GetCurrentDirectory();
        }
    }
}
