/*
 * Checks the isEquals methods of the data-holder classes. List holders must match entry by entry
 * in the same order, and holders of one model compare that model's fields. FlagsSO compares its
 * switch list in order, and a new HierarchyFindBookmark starts out enabled. Most comparisons pit
 * holders built from separate model instances with equal values, so they pass only through value
 * comparison, not shared references.
 */
using System;
using System.Collections.Generic;
using RPGMaker.Codebase.Addon;
using RPGMaker.Codebase.CoreSystem.Helper.SO;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Event;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Flag;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Item;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCommon;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCustom;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Sound;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SystemSetting;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Troop;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.UiSetting;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Vehicle;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Weapon;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.WordDefinition;
using Xunit;

namespace Tests
{
    public class DataHolderTests
    {
        /// <summary>
        /// Equal lists, another length, and the same entries in another order.
        /// </summary>
        private static void CheckList<TModel>(Func<List<TModel>, Func<List<TModel>, bool>> holders, Func<string, TModel> model)
        {
            Assert.True(holders(new List<TModel> { model("a"), model("b") })(new List<TModel> { model("a"), model("b") }));
            Assert.False(holders(new List<TModel> { model("a"), model("b") })(new List<TModel> { model("a") }));
            Assert.False(holders(new List<TModel> { model("a"), model("b") })(new List<TModel> { model("b"), model("a") }));
        }

        /// <summary>
        /// Builds a model with only id set, the one field CheckList varies; all other fields keep
        /// what the parameterless constructor gives.
        /// </summary>
        private static T Id<T>(string id) where T : IdDataModel<T>, new()
        {
            return new T { id = id };
        }

        [Fact]
        public void List_holders_compare_entry_by_entry_in_order()
        {
            // MapBaseSO holds its list in dataModel, not dataModels, and EventMapDataModel entries
            // are keyed by eventId, so the last case builds them with its own factory instead of
            // Id.
            CheckList(a => b => new ItemSO { dataModels = a }.isEquals(new ItemSO { dataModels = b }), Id<ItemDataModel>);
            CheckList(a => b => new LoopInfoSO { dataModels = a }.isEquals(new LoopInfoSO { dataModels = b }), Id<LoopInfoModel>);
            CheckList(a => b => new MapBaseSO { dataModel = a }.isEquals(new MapBaseSO { dataModel = b }), Id<MapBaseDataModel>);
            CheckList(a => b => new SkillCommonSO { dataModels = a }.isEquals(new SkillCommonSO { dataModels = b }), Id<SkillCommonDataModel>);
            CheckList(a => b => new SkillCustomSO { dataModels = a }.isEquals(new SkillCustomSO { dataModels = b }), Id<SkillCustomDataModel>);
            CheckList(a => b => new StateSO { dataModels = a }.isEquals(new StateSO { dataModels = b }), Id<StateDataModel>);
            CheckList(a => b => new TileSO { dataModels = a }.isEquals(new TileSO { dataModels = b }), Id<TileDataModel>);
            CheckList(a => b => new TroopSO { dataModels = a }.isEquals(new TroopSO { dataModels = b }), Id<TroopDataModel>);
            CheckList(a => b => new VehicleSO { dataModels = a }.isEquals(new VehicleSO { dataModels = b }), Id<VehiclesDataModel>);
            CheckList(a => b => new WeaponSO { dataModels = a }.isEquals(new WeaponSO { dataModels = b }), Id<WeaponDataModel>);
            CheckList(a => b => new EventMapSO { dataModels = a }.isEquals(new EventMapSO { dataModels = b }), id => new EventMapDataModel { eventId = id });
        }

        [Fact]
        public void One_model_holders_compare_their_model()
        {
            // Maps with the same id but widths 3 and 4 must differ, so MapSO compares more than
            // the id.
            Assert.True(new MapSO { dataModel = new MapDataModel { id = "m", width = 3 } }.isEquals(new MapSO { dataModel = new MapDataModel { id = "m", width = 3 } }));
            Assert.False(new MapSO { dataModel = new MapDataModel { id = "m", width = 3 } }.isEquals(new MapSO { dataModel = new MapDataModel { id = "m", width = 4 } }));
            Assert.True(new TitleSO { dataModel = Id<RuntimeTitleDataModel>("t") }.isEquals(new TitleSO { dataModel = Id<RuntimeTitleDataModel>("t") }));
            Assert.False(new TitleSO { dataModel = Id<RuntimeTitleDataModel>("t") }.isEquals(new TitleSO { dataModel = Id<RuntimeTitleDataModel>("u") }));
            // SystemSO keeps its single model in a member named dataModels.
            Assert.True(new SystemSO { dataModels = Id<SystemSettingDataModel>("s") }.isEquals(new SystemSO { dataModels = Id<SystemSettingDataModel>("s") }));
            Assert.False(new UiSettingSO { dataModel = Id<UiSettingDataModel>("u") }.isEquals(new UiSettingSO { dataModel = Id<UiSettingDataModel>("v") }));
            Assert.False(new WordSO { dataModel = Id<WordDefinitionDataModel>("w") }.isEquals(new WordSO { dataModel = Id<WordDefinitionDataModel>("x") }));
            // Both events share this one commands list, so these two cases test the event's other
            // values, not how commands are compared. Changing the second constructor argument from
            // 0 to 1 must make the events unequal.
            var commands = new List<EventDataModel.EventCommand> { new EventDataModel.EventCommand(101, new List<string> { "hi" }, null, 0) };
            Assert.True(new EventSO { dataModel = new EventDataModel("e", 0, 0, commands) }.isEquals(new EventSO { dataModel = new EventDataModel("e", 0, 0, commands) }));
            Assert.False(new EventSO { dataModel = new EventDataModel("e", 0, 0, commands) }.isEquals(new EventSO { dataModel = new EventDataModel("e", 1, 0, commands) }));
        }

        [Fact]
        public void FlagsSO_compares_its_switches_in_order()
        {
            // Builds a FlagsSO whose switches take each given name as both id and name, in the
            // given order.
            FlagsSO Flags(params string[] names)
            {
                var flags = new FlagDataModel();
                foreach (var name in names)
                {
                    flags.switches.Add(new FlagDataModel.Switch { id = name, name = name });
                }
                return new FlagsSO { dataModel = flags };
            }

            Assert.True(Flags("a", "b").isEquals(Flags("a", "b")));
            Assert.False(Flags("a", "b").isEquals(Flags("a")));
            // The same switches in swapped order must compare unequal.
            Assert.False(Flags("a", "b").isEquals(Flags("b", "a")));
        }

        [Fact]
        public void The_bookmark_setting_starts_enabled()
        {
            // A new HierarchyFindBookmark reports Enabled as true with no setup.
            Assert.True(new HierarchyFindBookmark().Enabled());
        }
    }
}
