/*
 * Wraps one UiSettingDataModel in a ScriptableObject. isEquals hands the comparison to that
 * model's isEqual, passing the other asset's model, and both models must be assigned.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.UiSetting;
using UnityEngine;


namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    public class UiSettingSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public UiSettingDataModel dataModel;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(UiSettingSO uiSettingSO)
        {
            return this.dataModel.isEqual(uiSettingSO.dataModel);
        }
    }
}
