/*
 * Stores a list of TileDataModelInfo in a ScriptableObject asset, and defines no equality method
 * of its own.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
using System.Collections.Generic;
using UnityEngine;

namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    public class TileTableSO : ScriptableObject
    {
        /// <summary>
        /// データモデル群。
        /// </summary>
        public List<TileDataModelInfo> dataModels;
    }
}
