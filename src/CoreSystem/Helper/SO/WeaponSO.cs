/*
 * Keeps a list of WeaponDataModel in a ScriptableObject asset. isEquals checks that another
 * asset's list has the same length and that every model matches its counterpart at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Weapon;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// WeaponDataモデルをスクリプタブル化したものを扱うクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class WeaponSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<WeaponDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(WeaponSO weaponSO)
        {
            // A length mismatch returns false at once, and both lists must be assigned.
            if (this.dataModels.Count != weaponSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // The same weapons in a different order compare unequal.
                if (!this.dataModels[i].isEqual(weaponSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
