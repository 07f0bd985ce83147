/*
 * Wraps one RuntimeTitleDataModel in a ScriptableObject. isEquals returns whatever that model's
 * isEqual reports for the other asset's model.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime;
using UnityEngine;


namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    public class TitleSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public RuntimeTitleDataModel dataModel;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(TitleSO titleSO)
        {
            return this.dataModel.isEqual(titleSO.dataModel);
        }
    }
}
