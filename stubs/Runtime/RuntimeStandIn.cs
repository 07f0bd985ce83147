// Stand-in only: starts the game runtime stand-in afresh for the host's part (the example and the
// tests). Not part of the game runtime's API.
using RPGMaker.Codebase.Runtime.Addon;
using RPGMaker.Codebase.Runtime.Common;
using RPGMaker.Codebase.Runtime.Map;
using UnityEngine;

namespace RPGMaker.Codebase.Runtime
{
    public static class RuntimeStandIn
    {
        /// <summary>
        /// Clears the engine and starts a new game with the given number of empty variables; no map
        /// is open until MapManager.OpenMap.
        /// </summary>
        public static void NewGame(int variableCount = 100)
        {
            EngineStandIn.Clear();
            MapManager.Close();
            DataManager.NewGame(variableCount);
            GameStateHandler.SetGameState(GameStateHandler.GameState.NONE);
            SoundManager.Self().GetRuntimeConfigDataModel().seVolume = 100;
            InputHandler.ReleaseAll();
            HudDistributor.Instance.NowHudHandler().Flashes.Clear();
            EventCommandChainLauncher.Launched.Clear();
            MenuManager.IsMenuActive = false;
            AddonManager.Instance.CurrentEventId = null;
        }
    }
}
