/*
 * Keeps a list of TileDataModel in a ScriptableObject asset and compares two assets by length,
 * then by each same-index pair through isEqual.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
using System.Collections.Generic;
using UnityEngine;


namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    public class TileSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<TileDataModel> dataModels;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(TileSO tileSO)
        {
            // A length mismatch returns false before any tile is compared.
            if (this.dataModels.Count != tileSO.dataModels.Count)
            {
                return false;
            }
            for (var i = 0; i < this.dataModels.Count; i++)
            {
                // The first differing pair ends the check with false.
                if (!this.dataModels[i].isEqual(tileSO.dataModels[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
