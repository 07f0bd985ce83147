// Stand-in for the game runtime's data models (RPGMaker.Codebase.CoreSystem.Knowledge.*): only the fields
// that src/ and the runtime stand-in use, and an isEqual that compares them.
using System.Collections.Generic;
using System.Linq;

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel
{
    /// <summary>
    /// A data model known by its id.
    /// </summary>
    public class IdDataModel<T> where T : IdDataModel<T>
    {
        public string id;

        public virtual bool isEqual(T data)
        {
            return data != null && id == data.id;
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.Enum
{
    public enum CharacterMoveDirectionEnum
    {
        Up,
        Down,
        Left,
        Right
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Encounter
{
    public class EncounterDataModel
    {
        public List<string> enemyList = new List<string>();
        public List<string> troopList = new List<string>();
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Event
{
    public class EventDataModel
    {
        public string id;
        public int page;
        public int type;
        public List<EventCommand> eventCommands;

        public EventDataModel(string id, int page, int type, List<EventCommand> eventCommands)
        {
            this.id = id;
            this.page = page;
            this.type = type;
            this.eventCommands = eventCommands;
        }

        public bool isEqual(EventDataModel data)
        {
            return id == data.id && page == data.page && type == data.type &&
                   eventCommands.Count == data.eventCommands.Count &&
                   eventCommands.Zip(data.eventCommands, (a, b) => a.code == b.code && a.parameters.SequenceEqual(b.parameters)).All(same => same);
        }

        public class EventCommand
        {
            public int code;
            public List<string> parameters;
            public List<EventCommandMoveRoute> route;
            public int indent;

            public EventCommand(int code, List<string> parameters, List<EventCommandMoveRoute> route, int indent)
            {
                this.code = code;
                this.parameters = parameters;
                this.route = route;
                this.indent = indent;
            }
        }

        public class EventCommandMoveRoute
        {
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap
{
    public class EventMapDataModel
    {
        public string eventId = "";
        public string note = "";

        public bool isEqual(EventMapDataModel data)
        {
            return eventId == data.eventId && note == data.note;
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Flag
{
    public class FlagDataModel
    {
        public List<Switch> switches = new List<Switch>();

        public class Switch : IdDataModel<Switch>
        {
            public string name;

            public override bool isEqual(Switch data)
            {
                return base.isEqual(data) && name == data.name;
            }
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Item
{
    public class ItemDataModel : IdDataModel<ItemDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Sound
{
    public class LoopInfoModel : IdDataModel<LoopInfoModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCommon
{
    public class SkillCommonDataModel : IdDataModel<SkillCommonDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCustom
{
    public class SkillCustomDataModel : IdDataModel<SkillCustomDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SystemSetting
{
    public class SystemSettingDataModel : IdDataModel<SystemSettingDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Troop
{
    public class TroopDataModel : IdDataModel<TroopDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.UiSetting
{
    public class UiSettingDataModel : IdDataModel<UiSettingDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Vehicle
{
    public class VehiclesDataModel : IdDataModel<VehiclesDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Weapon
{
    public class WeaponDataModel : IdDataModel<WeaponDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.WordDefinition
{
    public class WordDefinitionDataModel : IdDataModel<WordDefinitionDataModel> { }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map
{
    public class MapBaseDataModel : IdDataModel<MapBaseDataModel> { }

    public class TileDataModelInfo : IdDataModel<TileDataModelInfo> { }

    public class MapDataModel : IdDataModel<MapDataModel>
    {
        public int width;
        public int height;
        public MapScrollType scrollType;

        public override bool isEqual(MapDataModel data)
        {
            return base.isEqual(data) && width == data.width && height == data.height && scrollType == data.scrollType;
        }

        public enum MapScrollType
        {
            NoLoop,
            LoopVertical,
            LoopHorizontal,
            LoopBoth
        }
    }

    public class TileDataModel : IdDataModel<TileDataModel>
    {
        public DamageFloorType damageFloorType;
        public int damageFloorValue;

        public override bool isEqual(TileDataModel data)
        {
            return base.isEqual(data) && damageFloorType == data.damageFloorType && damageFloorValue == data.damageFloorValue;
        }

        public enum DamageFloorType
        {
            None,
            Fix,
            Rate
        }
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State
{
    public class StateDataModel : IdDataModel<StateDataModel>
    {
        public int stateOn;
        public int stepGeneration;
        public int occurrenceFrequencyStep;
        public List<TraitCommonDataModel> traits = new List<TraitCommonDataModel>();
        public int removeByWalking;
        public int stepsToRemove;
    }

    /// <summary>
    /// A trait: category 2, trait 1 changes HP (effect 0), MP (1) or a parameter (2 to 7) by value.
    /// </summary>
    public class TraitCommonDataModel
    {
        public int categoryId;
        public int traitsId;
        public int effectId;
        public int value;
    }
}

namespace RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime
{
    public class RuntimeTitleDataModel : IdDataModel<RuntimeTitleDataModel> { }

    public class RuntimeConfigDataModel
    {
        public int seVolume = 100;
    }

    public class RuntimeActorDataModel
    {
        public int hp;
        public int mp;
        public ParamPlus paramPlus = new ParamPlus();
        public List<State> states = new List<State>();

        public class ParamPlus
        {
            public int attack;
            public int defense;
            public int magicAttack;
            public int magicDefence;
            public int speed;
            public int luck;
        }

        public class State
        {
            public string id;
            public int walkingCount;
        }
    }

    /// <summary>
    /// The save data: variables as strings, the player's map position, the party's steps, the actors
    /// and the system config.
    /// </summary>
    public class RuntimeSaveDataModel
    {
        public Variables variables = new Variables();
        public PlayerData runtimePlayerDataModel = new PlayerData();
        public PartyData runtimePartyDataModel = new PartyData();
        public List<RuntimeActorDataModel> runtimeActorDataModels = new List<RuntimeActorDataModel>();
        public SystemConfig runtimeSystemConfig = new SystemConfig();

        public class Variables
        {
            public List<string> data = new List<string>();
        }

        public class PlayerData
        {
            public MapPosition map = new MapPosition();
        }

        public class MapPosition
        {
            public string mapId;
            public int x;
            public int y;
        }

        public class PartyData
        {
            public int steps;
        }

        public class SystemConfig
        {
            public int encounterEnabled = 1;
        }
    }
}
