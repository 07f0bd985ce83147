/*
 * Keeps a list of MapBaseDataModel in a ScriptableObject asset, under a field named dataModel.
 * isEquals compares it with another asset's list: lengths first, then models pairwise by index
 * through isEqual.
 */
using System.Collections.Generic;
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// Mapの基本情報データを扱う。
    /// 例：画面スクロール
    /// マッピングファイル名
    /// ラップ
    /// 先頭座標
    /// 配色（ツール用）
    /// 会話枠情報
    /// 1ファイルに1データ
    /// </summary>
    public class MapBaseSO : ScriptableObject
    {
        /// <summary>
        /// 各種データモデル
        /// </summary>
        public List<MapBaseDataModel> dataModel;
        /// <summary>
        /// マップマトリックデータを比べる。
        /// </summary>
        /// <param name="mapBaseSO"></param>
        /// <returns></returns>
        public bool isEquals(MapBaseSO mapBaseSO)
        {
            // Despite its singular name, dataModel is a list here, and its Count is the first
            // thing compared.
            if (this.dataModel.Count != mapBaseSO.dataModel.Count)
            {
                return false;
            }
            // Pairs are matched by position, so a reordered list compares unequal even with
            // identical models.
            for (var i = 0; i < this.dataModel.Count; i++)
            {
                if (!this.dataModel[i].isEqual(mapBaseSO.dataModel[i]))
                {
                    return false;
                }
            }
            // Reached only when the lengths agree and every pair matched, which includes two empty
            // lists.
            return true;
        }
    }
}
