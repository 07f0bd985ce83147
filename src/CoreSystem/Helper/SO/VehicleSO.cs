/*
 * Keeps a list of VehiclesDataModel in a ScriptableObject asset and compares two assets: lengths
 * first, then each model against the one at the same index through isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Vehicle;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// Vehicleデータをスクリプタブルオブジェクトかしたものをちゃつクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class VehicleSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<VehiclesDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(VehicleSO vehicleSO)
        {
            // Lists of unequal length return false before any model comparison.
            if (this.dataModels.Count != vehicleSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // Order matters, and the loop stops at the first pair that fails.
                if (!this.dataModels[i].isEqual(vehicleSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
