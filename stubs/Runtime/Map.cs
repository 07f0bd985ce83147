// Stand-in for the game runtime's map (RPGMaker.Codebase.Runtime.Map): a map opened from a small text
// file, the player and the events on it, one-tile moves over a few frames, the map's own movement
// handlers, events that start on talk or touch, encounters, battles and game over. No game runtime is
// here; this does the work from the map it was given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Encounter;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
using RPGMaker.Codebase.CoreSystem.Knowledge.Enum;
using RPGMaker.Codebase.Runtime.Addon;
using RPGMaker.Codebase.Runtime.Common;
using RPGMaker.Codebase.Runtime.Map.Component.Character;
using RPGMaker.Codebase.Runtime.Scene.Map;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RPGMaker.Codebase.Runtime.Map
{
    /// <summary>
    /// The open map, its player and its own movement handlers.
    /// </summary>
    public static class MapManager
    {
        public const string MenuWindowPath = "Menu/MenuWindow01(Clone)";
        private static bool[,] blocked;
        private static Dictionary<(int x, int y), TileDataModel> damageTiles = new Dictionary<(int x, int y), TileDataModel>();

        public static MapDataModel CurrentMapDataModel { get; private set; }

        public static CharacterOnMap OperatingCharacter { get; private set; }

        public static CharacterOnMap OperatingActor => OperatingCharacter;

        /// <summary>
        /// The followers, who step onto the tile of the one ahead.
        /// </summary>
        public static List<CharacterOnMap> OperatingParty { get; } = new List<CharacterOnMap>();

        public static MenuBase menu = new MenuBase();

        public static readonly EncountManager encountManager = new EncountManager();

        public static readonly MapLoop LoopInstance = new MapLoop();

        /// <summary>
        /// Each battle started, with its encounter.
        /// </summary>
        public static readonly List<EncounterDataModel> Battles = new List<EncounterDataModel>();

        /// <summary>
        /// Opens a map file: "id", "loop", "row" (# blocked, . open), "player x row facing",
        /// "event id x row note [touch] [below] [through]", "damage x row Fix|Rate value" and
        /// "encounter steps troop...". Rows count down from 0; on the map y is -row.
        /// </summary>
        public static void OpenMap(string path)
        {
            var map = new MapDataModel { scrollType = MapDataModel.MapScrollType.NoLoop };
            var rows = new List<string>();
            var events = new List<string[]>();
            string[] player = null;
            EncounterDataModel encounter = null;
            var encounterSteps = 0;
            damageTiles = new Dictionary<(int x, int y), TileDataModel>();
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("//")))
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "id": map.id = words[1]; break;
                    case "loop": map.scrollType = Enum.Parse<MapDataModel.MapScrollType>(words[1]); break;
                    case "row": rows.Add(words[1]); break;
                    case "player": player = words; break;
                    case "event": events.Add(words); break;
                    case "damage":
                        damageTiles[(int.Parse(words[1]), -int.Parse(words[2]))] = new TileDataModel
                        {
                            damageFloorType = Enum.Parse<TileDataModel.DamageFloorType>(words[3]),
                            damageFloorValue = int.Parse(words[4])
                        };
                        break;
                    case "encounter":
                        encounterSteps = int.Parse(words[1]);
                        encounter = new EncounterDataModel { troopList = words.Skip(2).ToList() };
                        break;
                    default: throw new InvalidDataException("Unknown map line: " + line);
                }
            }
            map.height = rows.Count;
            map.width = rows.Max(r => r.Length);
            blocked = new bool[map.width, map.height];
            for (var j = 0; j < map.height; j++)
            {
                for (var i = 0; i < map.width; i++)
                {
                    blocked[i, j] = i >= rows[j].Length || rows[j][i] == '#';
                }
            }
            CurrentMapDataModel = map;
            encountManager.SetEncounter(encounter, encounterSteps);
            SceneManager.LoadScene("SceneMap");
            GameStateHandler.SetGameState(GameStateHandler.GameState.MAP);

            if (OperatingCharacter == null)
            {
                OperatingCharacter = new GameObject("Actor").AddComponent<CharacterOnMap>();
                var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
                cameraObject.AddComponent<Camera>();
                cameraObject.transform.SetParent(OperatingCharacter.transform, false);
                cameraObject.transform.localPosition = new Vector3(0, 0, -10);
            }
            OperatingCharacter.SetToPositionOnTile(new Vector2(int.Parse(player[1]), -int.Parse(player[2])));
            OperatingCharacter.ChangeCharacterDirection(Enum.Parse<CharacterMoveDirectionEnum>(player[3]));

            MapEventExecutionController.Instance?.EventsOnMap.ForEach(e => UnityEngine.Object.Destroy(e.gameObject));
            MapEventExecutionController.Instance = new MapEventExecutionController(events.Select(CreateEvent).ToList());

            if (GameObject.Find(MenuWindowPath) == null)
            {
                var canvas = Child("Canvas", Child(MenuWindowPath.Split('/')[1], new GameObject("Menu")));
                canvas.AddComponent<Canvas>();
                Child("MenuIcon", Child("UICanvas", canvas));
            }
        }

        private static GameObject Child(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static EventOnMap CreateEvent(string[] words)
        {
            var mapEvent = new GameObject("Event " + words[1]).AddComponent<EventOnMap>();
            mapEvent.MapDataModelEvent = new EventMapDataModel { eventId = words[1], note = words[4] };
            mapEvent.isTouch = words.Contains("touch");
            mapEvent.isPriorityNormal = !words.Contains("below");
            mapEvent.SetCharacterThrough(words.Contains("through"));
            mapEvent.SetToPositionOnTile(new Vector2(int.Parse(words[2]), -int.Parse(words[3])));
            return mapEvent;
        }

        public static bool IsActiveMap()
        {
            return CurrentMapDataModel != null && SceneManager.GetSceneByName("SceneMap").IsValid();
        }

        public static Camera GetCamera()
        {
            return Camera.main;
        }

        /// <summary>
        /// The tiles at a map position, wrapped on looping maps; outside the map they block.
        /// </summary>
        public static TilesOnThePosition CurrentTileData(Vector2 positionOnTile)
        {
            var x = (int)positionOnTile.x;
            var row = -(int)positionOnTile.y;
            var loop = CurrentMapDataModel.scrollType;
            if (loop == MapDataModel.MapScrollType.LoopHorizontal || loop == MapDataModel.MapScrollType.LoopBoth)
            {
                x = (x % CurrentMapDataModel.width + CurrentMapDataModel.width) % CurrentMapDataModel.width;
            }
            if (loop == MapDataModel.MapScrollType.LoopVertical || loop == MapDataModel.MapScrollType.LoopBoth)
            {
                row = (row % CurrentMapDataModel.height + CurrentMapDataModel.height) % CurrentMapDataModel.height;
            }
            var inside = x >= 0 && row >= 0 && x < CurrentMapDataModel.width && row < CurrentMapDataModel.height;
            return new TilesOnThePosition(!inside || blocked[x, row], damageTiles.GetValueOrDefault((x, -row)));
        }

        /// <summary>
        /// Whether the player's next tile that way can be entered.
        /// </summary>
        public static bool CheckCanMove(CharacterMoveDirectionEnum direction)
        {
            return CurrentTileData(OperatingCharacter.GetCurrentPositionOnTile() + CharacterOnMap.Step(direction)).CanEnterThisTiles(direction, null);
        }

        /// <summary>
        /// Moves each follower onto the tile of the one ahead.
        /// </summary>
        public static void PartyMoveCharacter(bool isFollow)
        {
            var ahead = OperatingCharacter.GetCurrentPositionOnTile();
            foreach (var follower in OperatingParty)
            {
                var here = follower.GetCurrentPositionOnTile();
                follower.SetToPositionOnTile(ahead);
                ahead = here;
            }
        }

        public static void ShowGameOver()
        {
            GameStateHandler.SetGameState(GameStateHandler.GameState.GAME_OVER);
        }

        public static void StartBattle(EncounterDataModel encounter)
        {
            Battles.Add(encounter);
            GameStateHandler.SetGameState(GameStateHandler.GameState.BATTLE);
        }

        public static void TryToMoveLeftCharacter()
        {
            TryToStep(CharacterMoveDirectionEnum.Left);
        }

        public static void TryToMoveRightCharacter()
        {
            TryToStep(CharacterMoveDirectionEnum.Right);
        }

        public static void TryToMoveUpCharacter()
        {
            TryToStep(CharacterMoveDirectionEnum.Up);
        }

        public static void TryToMoveDownCharacter()
        {
            TryToStep(CharacterMoveDirectionEnum.Down);
        }

        /// <summary>
        /// One step toward the tile in InputHandler.ClickedTile, across first.
        /// </summary>
        public static void TryToMoveCharacterClick()
        {
            var dx = (int)InputHandler.ClickedTile.x - OperatingCharacter.x_now;
            var dy = (int)InputHandler.ClickedTile.y - OperatingCharacter.y_now;
            if (dx != 0)
            {
                TryToStep(dx < 0 ? CharacterMoveDirectionEnum.Left : CharacterMoveDirectionEnum.Right);
            }
            else if (dy != 0)
            {
                TryToStep(dy < 0 ? CharacterMoveDirectionEnum.Down : CharacterMoveDirectionEnum.Up);
            }
        }

        /// <summary>
        /// Talks to the event in front of the player.
        /// </summary>
        public static void DesiceKeyEvent()
        {
            if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP)
            {
                return;
            }
            var position = OperatingCharacter.GetCurrentPositionOnTile();
            var step = CharacterOnMap.Step(OperatingCharacter.GetCurrentDirection());
            MapEventExecutionController.Instance.TryToTalkToEvent(position + step, position + step * 2, CurrentTileData(position));
        }

        // The player rides no vehicle in this stand-in, so the vehicle handlers move the player.
        public static void TryToMoveLeftVehicle()
        {
            TryToMoveLeftCharacter();
        }

        public static void TryToMoveRightVehicle()
        {
            TryToMoveRightCharacter();
        }

        public static void TryToMoveUpVehicle()
        {
            TryToMoveUpCharacter();
        }

        public static void TryToMoveDownVehicle()
        {
            TryToMoveDownCharacter();
        }

        public static void TryToMoveVehicleClick()
        {
            TryToMoveCharacterClick();
        }

        /// <summary>
        /// The 2D map's step: face that way, then walk, or touch what blocks the way.
        /// </summary>
        private static void TryToStep(CharacterMoveDirectionEnum direction)
        {
            var controller = MapEventExecutionController.Instance;
            if (!IsActiveMap() || GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP ||
                OperatingCharacter.IsMoving() || controller.CheckRunningEvent())
            {
                return;
            }
            OperatingCharacter.ChangeCharacterDirection(direction);
            var position = OperatingCharacter.GetCurrentPositionOnTile();
            var next = position + CharacterOnMap.Step(direction);
            if (!CheckCanMove(direction) || controller.EventsOnMap.Any(e =>
                    e.isValid && e.IsPriorityNormal() && !e.GetTrough() && e.IsMoveCheck((int)next.x, (int)next.y)))
            {
                controller.TryToContactFromThePlayerToEvent(position, next, CurrentTileData(position), true);
                return;
            }
            OperatingCharacter.MoveOneUnit(direction, () =>
                controller.TryToContactFromThePlayerToEvent(next, next, CurrentTileData(next), false));
        }

        internal static void Close()
        {
            CurrentMapDataModel = null;
            OperatingCharacter = null;
            OperatingParty.Clear();
            menu = new MenuBase();
            Battles.Clear();
            MapEventExecutionController.Instance = null;
        }
    }

    /// <summary>
    /// The tiles at one position: whether they block, and the damage floor there.
    /// </summary>
    public class TilesOnThePosition
    {
        private readonly bool isBlocked;

        internal TilesOnThePosition(bool isBlocked, TileDataModel damageTile)
        {
            this.isBlocked = isBlocked;
            DamageTile = damageTile;
        }

        internal TileDataModel DamageTile { get; }

        public bool CanEnterThisTiles(CharacterMoveDirectionEnum moveDirection, TilesOnThePosition fromTiles)
        {
            return !isBlocked;
        }
    }

    /// <summary>
    /// Counts steps down to the next encounter of the map.
    /// </summary>
    public class EncountManager
    {
        private EncounterDataModel encounter;
        private int steps;
        private int count;

        internal void SetEncounter(EncounterDataModel encounterData, int encounterSteps)
        {
            encounter = encounterData;
            steps = encounterSteps;
            count = encounterSteps;
        }

        public void UpdateCount()
        {
            count--;
        }

        public bool IsEncount()
        {
            return encounter != null && count <= 0;
        }

        public void MakeCount()
        {
            count = steps;
        }

        /// <summary>
        /// The map's encounter; the stand-in's map has one table, so the flag is not read.
        /// </summary>
        public EncounterDataModel GetEncounterDataModel(bool isVehicle)
        {
            return encounter;
        }
    }

    public class MapLoop
    {
        /// <summary>
        /// Brings a character that left a looping map back in on the other side.
        /// </summary>
        public void MapLoopDirection(CharacterOnMap character, CharacterMoveDirectionEnum direction)
        {
            var map = MapManager.CurrentMapDataModel;
            var x = (character.x_now % map.width + map.width) % map.width;
            var y = -((-character.y_now % map.height + map.height) % map.height);
            if (map.scrollType != MapDataModel.MapScrollType.NoLoop && (x != character.x_now || y != character.y_now))
            {
                character.SetToPositionOnTile(new Vector2(x, y));
            }
        }
    }

    /// <summary>
    /// The map's events; starts the one that is talked to or touched, and ends it when the host's
    /// part says so.
    /// </summary>
    public class MapEventExecutionController
    {
        private EventOnMap running;

        public MapEventExecutionController(List<EventOnMap> events)
        {
            EventsOnMap = events;
        }

        public static MapEventExecutionController Instance { get; internal set; }

        public List<EventOnMap> EventsOnMap { get; }

        /// <summary>
        /// The ids of the events started, in order.
        /// </summary>
        public List<string> StartedEventIds { get; } = new List<string>();

        public List<EventOnMap> GetEvents()
        {
            return EventsOnMap.ToList();
        }

        public bool CheckRunningEvent()
        {
            return running != null;
        }

        /// <summary>
        /// Touching: a touch event in front (normal priority) or under the player (other priorities).
        /// </summary>
        public void TryToContactFromThePlayerToEvent(Vector2 positionOnTile, Vector2 positionOnTileForward, TilesOnThePosition tiles, bool checkForward)
        {
            StartEventAt(checkForward ? positionOnTileForward : positionOnTile, true, checkForward);
        }

        public void TryToTalkToEvent(Vector2 positionOnTileForward, Vector2 positionOnTileForwardForward, TilesOnThePosition tiles)
        {
            StartEventAt(positionOnTileForward, false, true);
        }

        public void TryToTalkToEventSamePoint(Vector2 positionOnTile, TilesOnThePosition tiles)
        {
            StartEventAt(positionOnTile, false, false);
        }

        /// <summary>
        /// Starts the autorun events due after a move; the stand-in's maps have none.
        /// </summary>
        public void TryToAutoEventMoveEnd(Vector2 positionOnTile)
        {
        }

        /// <summary>
        /// Ends the running event and returns to the map.
        /// </summary>
        public void EndEvent()
        {
            running = null;
            GameStateHandler.SetGameState(GameStateHandler.GameState.MAP);
        }

        private void StartEventAt(Vector2 position, bool isTouch, bool isPriorityNormal)
        {
            var found = EventsOnMap.FirstOrDefault(e => e.isValid && e.isTouch == isTouch &&
                                                        e.IsPriorityNormal() == isPriorityNormal && e.IsMoveCheck((int)position.x, (int)position.y));
            if (running != null || found == null)
            {
                return;
            }
            running = found;
            StartedEventIds.Add(found.MapDataModelEvent.eventId);
            AddonManager.Instance.CurrentEventId = found.MapDataModelEvent.eventId;
            GameStateHandler.SetGameState(GameStateHandler.GameState.EVENT);
        }
    }
}

namespace RPGMaker.Codebase.Runtime.Map.Component.Character
{
    /// <summary>
    /// A character on the map: its tile, facing and one-tile moves, which take MoveSeconds of frames.
    /// </summary>
    public class CharacterOnMap : MonoBehaviour
    {
        public const float MoveSeconds = 0.25f;
        public int x_now;
        public int y_now;
        public int x_next;
        public int y_next;
        private CharacterMoveDirectionEnum direction = CharacterMoveDirectionEnum.Down;
        private readonly List<object> moveRoute = new List<object>();
        private object currentMove;
        private bool isThrough;
        private float progress;
        private Action onArrival;

        internal static Vector2 Step(CharacterMoveDirectionEnum moveDirection)
        {
            return moveDirection switch
            {
                CharacterMoveDirectionEnum.Left => Vector2.left,
                CharacterMoveDirectionEnum.Right => Vector2.right,
                CharacterMoveDirectionEnum.Up => Vector2.up,
                _ => Vector2.down
            };
        }

        public void SetToPositionOnTile(Vector2 position)
        {
            x_now = x_next = (int)position.x;
            y_now = y_next = (int)position.y;
            transform.position = new Vector3(x_now, y_now, 0);
        }

        public Vector2 GetCurrentPositionOnTile()
        {
            return new Vector2(x_now, y_now);
        }

        public CharacterMoveDirectionEnum GetCurrentDirection()
        {
            return direction;
        }

        public void ChangeCharacterDirection(CharacterMoveDirectionEnum moveDirection, bool isAnimation = true)
        {
            direction = moveDirection;
        }

        public bool IsMoving()
        {
            return x_now != x_next || y_now != y_next;
        }

        public bool GetCharacterThrough()
        {
            return isThrough;
        }

        public void SetCharacterThrough(bool through)
        {
            isThrough = through;
        }

        /// <summary>
        /// The moves left in the route, the one under way included.
        /// </summary>
        public int MoveRouteCount()
        {
            return moveRoute.Count;
        }

        public void ResetMoveRoute()
        {
            moveRoute.Clear();
        }

        /// <summary>
        /// Resets the move settings; the stand-in's characters have none but their route.
        /// </summary>
        public void ResetSetting()
        {
        }

        public void MoveUpOneUnit(Action callback)
        {
            MoveOneUnit(CharacterMoveDirectionEnum.Up, callback);
        }

        public void MoveDownOneUnit(Action callback)
        {
            MoveOneUnit(CharacterMoveDirectionEnum.Down, callback);
        }

        public void MoveLeftOneUnit(Action callback)
        {
            MoveOneUnit(CharacterMoveDirectionEnum.Left, callback);
        }

        public void MoveRightOneUnit(Action callback)
        {
            MoveOneUnit(CharacterMoveDirectionEnum.Right, callback);
        }

        /// <summary>
        /// The damage floor under the character, or null.
        /// </summary>
        public TileDataModel GetDamageTileData()
        {
            return MapManager.CurrentTileData(GetCurrentPositionOnTile()).DamageTile;
        }

        internal void MoveOneUnit(CharacterMoveDirectionEnum moveDirection, Action callback)
        {
            direction = moveDirection;
            var step = Step(moveDirection);
            x_next = x_now + (int)step.x;
            y_next = y_now + (int)step.y;
            currentMove = new object();
            moveRoute.Add(currentMove);
            onArrival = callback;
            progress = 0;
        }

        private void Update()
        {
            if (!IsMoving())
            {
                return;
            }
            progress += Time.deltaTime / MoveSeconds;
            if (progress < 1f)
            {
                transform.position = new Vector3(x_now + (x_next - x_now) * progress, y_now + (y_next - y_now) * progress, 0);
                return;
            }
            SetToPositionOnTile(new Vector2(x_next, y_next));
            var arrived = onArrival;
            var move = currentMove;
            onArrival = null;
            arrived?.Invoke();
            moveRoute.Remove(move);
        }
    }

    /// <summary>
    /// An event on the map: its data with the note, whether it starts on touch or on talk, its
    /// priority (normal blocks the way) and whether it lets characters through.
    /// </summary>
    public class EventOnMap : CharacterOnMap
    {
        public EventMapDataModel MapDataModelEvent;
        public bool isValid = true;
        public bool isTouch;
        public bool isPriorityNormal = true;

        public bool IsPriorityNormal()
        {
            return isPriorityNormal;
        }

        public bool GetTrough()
        {
            return GetCharacterThrough();
        }

        public bool IsMoveCheck(int x, int y)
        {
            return x_now == x && y_now == y;
        }
    }
}
