using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.WordDefinition;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// WordDefinitionデータをスクリプタブルオブジェクトかしたものをちゃつクラス。
    /// 1つのファイルにつき1つのデータのみ。
    /// </summary>
    public class WordSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public WordDefinitionDataModel dataModel;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(WordSO wordSO)
        {
            // This side's dataModel must be set. The comparison is entirely the model's isEqual.
            return this.dataModel.isEqual(wordSO.dataModel);
        }
    }
}
