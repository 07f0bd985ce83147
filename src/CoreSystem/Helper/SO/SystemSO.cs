/*
 * Wraps one SystemSettingDataModel in a ScriptableObject. isEquals leaves the whole comparison to
 * that model's isEqual, called with the other asset's model.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.SystemSetting;
using UnityEngine;


namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// The field named dataModels holds a single model, not a list.
    /// </summary>
    public class SystemSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public SystemSettingDataModel dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(SystemSO systemSO)
        {
            return this.dataModels.isEqual(systemSO.dataModels);
        }
    }
}
