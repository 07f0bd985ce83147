/*
 * Keeps a list of ItemDataModel in a ScriptableObject asset and decides equality with another
 * asset by comparing lengths, then each pair of models at the same index through isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Item;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// ItemDataモデルをスクリプタブル化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class ItemSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<ItemDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(ItemSO itemSO)
        {
            // A length mismatch returns false at once; two empty lists pass straight through to
            // true.
            if (this.dataModels.Count != itemSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // Element i is compared only with element i of the other list.
                if (!this.dataModels[i].isEqual(itemSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
