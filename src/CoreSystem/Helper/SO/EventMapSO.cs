/*
 * Keeps a list of EventMapDataModel in a ScriptableObject asset and compares two such assets.
 * isEquals checks the list lengths first, then pairs the models by index through isEqual and stops
 * at the first mismatch.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// MapEventデータをスクリプタブルオブジェクト化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class EventMapSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<EventMapDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(EventMapSO eventMapSO)
        {
            // Lists of different lengths cannot match, so this returns before any model is
            // compared.
            if (this.dataModels.Count != eventMapSO.dataModels.Count)
            {
                return false;
            }
            // Order matters: the same models in a different order compare unequal.
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                if (!this.dataModels[i].isEqual(eventMapSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
