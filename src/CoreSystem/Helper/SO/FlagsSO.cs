/*
 * Wraps a FlagDataModel in a ScriptableObject and compares two assets by their switches list
 * alone: lengths first, then each switch by index through isEqual.
 */
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Flag;
using UnityEngine;


namespace RPGMaker.Codebase.CoreSystem.Helper.SO
{
    public class FlagsSO : ScriptableObject
    {
        /// <summary>
        /// データ
        /// </summary>
        public FlagDataModel dataModel;
        /// <summary>
        /// データによるイコール判定
        /// </summary>
        /// <returns> bool </returns>
        public bool isEquals(FlagsSO flagsSO)
        {
            if (dataModel.switches.Count != flagsSO.dataModel.switches.Count)
            {
                return false;
            }
            // Only the switches list takes part, and both models must have it assigned; the first
            // unequal pair ends the loop with false.
            for (var i = 0; i < dataModel.switches.Count; i++)
            {
                if (!dataModel.switches[i].isEqual(flagsSO.dataModel.switches[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
