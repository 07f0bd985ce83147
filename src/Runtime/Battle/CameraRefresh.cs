/*
 * Turns the same GameObject's Camera off and straight back on once, when the component starts.
 */
using UnityEngine;

namespace RPGMaker.Codebase.Runtime.Battle
{
    public class CameraRefresh : MonoBehaviour
    {
        void Start()
        {
            this.GetComponent<Camera>().enabled = false;
            this.GetComponent<Camera>().enabled = true;
        }
    }
}
