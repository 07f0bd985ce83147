/*
 * Walks the player one cell at a time through the dungeon manager and checks what each step sets
 * off. That covers the party step count, floor damage with its flash, touch events, walking
 * states, random encounters, game over when the party falls, held input and a queued menu. Step
 * puts the game in the map state before each move and waits for the move to finish, so each call
 * is one completed step.
 */
using System.Linq;
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State;
using RPGMaker.Codebase.Runtime.Common;
using RPGMaker.Codebase.Runtime.Common.Enum;
using RPGMaker.Codebase.Runtime.Map;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class StepTests
    {
        /// <summary>
        /// Adds the actor to the save data's actor list, which the game party reads as its members.
        /// </summary>
        private static RuntimeActorDataModel AddActor(int hp)
        {
            var actor = new RuntimeActorDataModel { hp = hp };
            DataManager.Self().GetRuntimeSaveDataModel().runtimeActorDataModels.Add(actor);
            return actor;
        }

        private static void Step()
        {
            GameStateHandler.SetGameState(GameStateHandler.GameState.MAP);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            Seconds(0.3f);
        }

        [Fact]
        public void A_step_counts_hurts_on_a_damage_floor_and_fires_touch_events()
        {
            // Facing right from (1,1), the first step lands on the fixed-damage trap cell (2,1)
            // and the second on the sign cell (3,1).
            Start(Corridor + "damage 2 1 Fix 10\nevent trap 2 1 trap touch below\nevent sign 3 1 sign below\n");
            var actor = AddActor(100);
            Step();
            Assert.Equal(1, DataManager.Self().GetRuntimeSaveDataModel().runtimePartyDataModel.steps);
            Assert.Equal(90, actor.hp);
            Assert.Equal("Damage_Flash", HudDistributor.Instance.NowHudHandler().Flashes.Single().name);
            Assert.Equal(new[] { "trap" }, MapEventExecutionController.Instance.StartedEventIds);

            MapEventExecutionController.Instance.EndEvent();
            Step();
            Assert.Equal(new[] { "trap", "sign" }, MapEventExecutionController.Instance.StartedEventIds);
        }

        [Fact]
        public void Damage_follows_the_floor_rate_and_the_party_falling_ends_the_game()
        {
            Start(Corridor + "damage 2 1 Rate 10\ndamage 3 1 Fix 10\nevent trap 3 1 trap touch below\n");
            var actor = AddActor(300);
            var unhurt = AddActor(50);
            var party = DataManager.Self().GetGameParty();
            party.Actors[0].Mhp = 500;
            party.Actors[0].Fdr = 0.5;
            party.Actors[1].Fdr = 0;
            Step();
            // Rate 10 takes 10% of the 500 max HP, halved by Fdr 0.5: 300 - 25 = 275. Fdr 0 spares
            // the second actor.
            Assert.Equal(275, actor.hp);
            Assert.Equal(50, unhurt.hp);
            Assert.Equal("Damage_Flash", HudDistributor.Instance.NowHudHandler().Flashes.Single().name);

            actor.hp = 5;
            unhurt.hp = 0;
            // Fix 10 halved by Fdr 0.5 takes the last 5 HP. With the other actor at 0, the game
            // ends before the trap on that cell starts.
            Step();
            Assert.Equal(GameStateHandler.GameState.GAME_OVER, GameStateHandler.CurrentGameState());
            Assert.Empty(MapEventExecutionController.Instance.StartedEventIds);
        }

        [Fact]
        public void Each_state_counts_every_step_changes_hp_every_n_steps_and_wears_off()
        {
            Start("id long\nrow .....\nplayer 0 0 Right\n");
            var actor = AddActor(100);
            // Held before poison but listed after it in the state table; it wears off on the first step.
            actor.states.Add(new RuntimeActorDataModel.State { id = "sleep" });
            actor.states.Add(new RuntimeActorDataModel.State { id = "poison" });
            DataManager.Self().GetStateDataModels().Add(new StateDataModel
            {
                id = "poison", stateOn = 1, stepGeneration = 1, occurrenceFrequencyStep = 2, removeByWalking = 1, stepsToRemove = 3,
                traits = { new TraitCommonDataModel { categoryId = 2, traitsId = 1, effectId = 0, value = -7 } }
            });
            DataManager.Self().GetStateDataModels().Add(new StateDataModel { id = "sleep", stateOn = 1, removeByWalking = 1, stepsToRemove = 1 });
            // Sleep lasts one step and goes; poison counts its first step but changes no HP yet.
            Step();
            Assert.Equal(100, actor.hp);
            Assert.Equal(1, Assert.Single(actor.states).walkingCount);
            Step();
            // On the second step, the every-2-steps trait value -7 brings HP from 100 to 93,
            // launching one command with code 224.
            Assert.Equal(93, actor.hp);
            Assert.Equal(224, EventCommandChainLauncher.Launched.Single().eventCommands.Single().code);
            // The third step reaches poison's stepsToRemove of 3 and removes it.
            Step();
            Assert.Empty(actor.states);
        }

        [Fact]
        public void Encounters_start_battles_unless_halved_none_or_turned_off()
        {
            Start("id field\nrow .....\nplayer 0 0 Right\nencounter 1 slimes\n");
            Step();
            Assert.Equal("slimes", MapManager.Battles.Single().troopList.Single());
            Assert.Equal(GameStateHandler.GameState.BATTLE, GameStateHandler.CurrentGameState());

            DataManager.Self().GetGameParty().EncounterHalf = true;
            // With half encounters, two steps add one battle.
            Step();
            Step();
            Assert.Equal(2, MapManager.Battles.Count);

            DataManager.Self().GetGameParty().EncounterHalf = false;
            DataManager.Self().GetRuntimeSaveDataModel().runtimeSystemConfig.encounterEnabled = 0;
            // An encounterEnabled of 0 stops battles even at rate 1.
            Step();
            Assert.Equal(2, MapManager.Battles.Count);
        }

        [Fact]
        public void Holding_up_keeps_walking_and_a_menu_asked_for_opens()
        {
            Start("id long\nrow .....\nplayer 0 0 Right\n");
            InputHandler.Press(HandleType.Up);
            TDDungeonManager.TryToMoveUpCharacterCovered3DD();
            // One call with Up held for 0.55 s walks two cells, from x 0 to 2.
            Seconds(0.55f);
            Assert.Equal(2, Player.x_now);

            InputHandler.ReleaseAll();
            // The queued menu opens on the next frames and the flag is cleared.
            MapManager.menu.MenuWillOpen = true;
            Seconds(0.3f);
            Assert.Equal(GameStateHandler.GameState.MENU, GameStateHandler.CurrentGameState());
            Assert.False(MapManager.menu.MenuWillOpen);
        }
    }
}
