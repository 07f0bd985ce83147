using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    /// <summary>
    /// MapのタイルIDデータを扱う
    /// 1ファイルに1データ
    /// </summary>
    public class MapSO : ScriptableObject
    {
        /// <summary>
        /// 各種データモデル
        /// </summary>
        public MapDataModel dataModel;
        /// <summary>
        /// マップマトリックデータを比べる。
        /// </summary>
        /// <param name="mapSO"></param>
        /// <returns></returns>
        public bool isEquals(MapSO mapSO)
        {
            return this.dataModel.isEqual(mapSO.dataModel);
        }
    }
}
