/*
 * Keeps a list of TroopDataModel in a ScriptableObject asset. isEquals needs the same list length
 * and then matching models at every index, checked in order through isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Troop;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// Troopデータをスクリプタブルオブジェクトかしたものをちゃつクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class TroopSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<TroopDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(TroopSO troopSO)
        {
            // Different lengths return false immediately, and two empty lists are equal.
            if (this.dataModels.Count != troopSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // Troops are compared by position, so reordering them breaks equality.
                if (!this.dataModels[i].isEqual(troopSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
