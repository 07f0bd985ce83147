/*
 * Keeps a list of SkillCustomDataModel in a ScriptableObject asset and compares two assets:
 * lengths first, then each model against the one at the same index through isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SkillCustom;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// SkillCustomデータをスクリプタブルオブジェクト化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class SkillCustomSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<SkillCustomDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(SkillCustomSO skillCustomSO)
        {
            // Lists of unequal length return false immediately, and both lists must be assigned.
            if (this.dataModels.Count != skillCustomSO.dataModels.Count)
            {
                return false;
            }
            // Position matters: the same models in a different order give false.
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                if (!this.dataModels[i].isEqual(skillCustomSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
