/*
 * Keeps a list of StateDataModel in a ScriptableObject asset. isEquals checks the list lengths,
 * then walks both lists in step, calling isEqual on each pair until one fails.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// StateDataモデルをスクリプタブル化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class StateSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<StateDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(StateSO stateSO)
        {
            // Returns false at once when the counts differ, and two empty lists count as equal.
            if (this.dataModels.Count != stateSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // Element i here is compared only with element i in the other asset.
                if (!this.dataModels[i].isEqual(stateSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
