/*
 * Keeps a list of SkillCommonDataModel in a ScriptableObject asset. isEquals reports whether
 * another asset holds a list of the same length whose models match one by one, in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCommon;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// SkillCommonデータをスクリプタブルオブジェクト化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class SkillCommonSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<SkillCommonDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(SkillCommonSO skillCommonSO)
        {
            // Different lengths return false before any isEqual call.
            if (this.dataModels.Count != skillCommonSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // The comparison runs from this asset's model toward the other's, and stops at the
                // first false.
                if (!this.dataModels[i].isEqual(skillCommonSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
