using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Event;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// Eventデータをスクリプタブルオブジェクトかしたものをちゃつクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class EventSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public EventDataModel dataModel;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(EventSO eventSO)
        {
            // The whole comparison is left to the model's own isEqual, and a null dataModel on
            // this side throws.
            return this.dataModel.isEqual(eventSO.dataModel);
        }
    }
}
