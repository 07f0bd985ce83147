/*
 * Keeps a list of LoopInfoModel in a ScriptableObject asset and compares two such assets. The
 * lengths must agree, and then every pair at the same index must satisfy isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Sound;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// LoopInfoデータをスクリプタブルオブジェクト化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class LoopInfoSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<LoopInfoModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(LoopInfoSO loopInfoSO)
        {
            // Both assets must have their list assigned, since Count is read on each.
            if (this.dataModels.Count != loopInfoSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // The first pair that differs returns false, so the remaining pairs are not
                // examined.
                if (!this.dataModels[i].isEqual(loopInfoSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
