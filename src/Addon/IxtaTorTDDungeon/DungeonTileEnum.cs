/*
 * Names what can occupy one dungeon square, with implicit values running in declared order from
 * None at 0 through Dark at 33.
 */
namespace RPGMaker.Codebase.Addon.IxtaTorTDDungeon
{
    /// <summary>
    /// ダンジョンの各マスに置くオブジェクトの種類
    /// </summary>
    public enum DungeonTileEnum
    {
        None,
        Floor,
        Ceiling,
        Wall,
        Door,
        DownStairs,
        UpStairs,
        /// <summary>
        /// EventA through EventZ hold the consecutive values 7 to 32.
        /// </summary>
        EventA,
        EventB,
        EventC,
        EventD,
        EventE,
        EventF,
        EventG,
        EventH,
        EventI,
        EventJ,
        EventK,
        EventL,
        EventM,
        EventN,
        EventO,
        EventP,
        EventQ,
        EventR,
        EventS,
        EventT,
        EventU,
        EventV,
        EventW,
        EventX,
        EventY,
        EventZ,
        Dark
    }
}
