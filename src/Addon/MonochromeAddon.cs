/*
 * Passes grayscale on and off requests, in normal and immediate forms, to the shared
 * GrayscaleEffect.Instance, and skips the call when no instance exists.
 */
using UnityEngine;

namespace RPGMaker.Codebase.Addon
{
    public class MonochromeAddon
    {
        /// <summary>
        /// モノクロにする
        /// </summary>
        public void EnableMonochrome()
        {
            // Only this method logs a warning when the instance is missing; the other three return
            // silently in that case.
            if (GrayscaleEffect.Instance != null)
            {
                GrayscaleEffect.Instance.EnableGrayscale();
            }
            else
            {
                Debug.LogWarning("GrayscaleEffect instance not found. Make sure it's attached to the Main Camera.");
            }
        }

        /// <summary>
        /// カラーに戻す
        /// </summary>
        public void DisableMonochrome()
        {
            // The null check turns a call made without the effect in the scene into a no-op
            // instead of an exception.
            if (GrayscaleEffect.Instance != null)
            {
                GrayscaleEffect.Instance.DisableGrayscale();
            }
        }

        /// <summary>
        /// モノクロにする（即座）
        /// </summary>
        public void EnableMonochromeImmediate()
        {
            if (GrayscaleEffect.Instance != null)
            {
                GrayscaleEffect.Instance.EnableGrayscaleImmediate();
            }
        }

        /// <summary>
        /// カラーに戻す（即座）
        /// </summary>
        public void DisableMonochromeImmediate()
        {
            if (GrayscaleEffect.Instance != null)
            {
                GrayscaleEffect.Instance.DisableGrayscaleImmediate();
            }
        }
    }
}
