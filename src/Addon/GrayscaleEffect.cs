using System;
using UnityEngine;

namespace RPGMaker.Codebase.Addon
{
    /// <summary>
    /// メインカメラの画面をグレースケールにするエフェクト
    /// Sits on the Main Camera; MonochromeAddon reaches it through Instance.
    /// </summary>
    public class GrayscaleEffect : MonoBehaviour
    {
        /// <summary>
        /// 有効なエフェクト（起動時に設定、破棄時に解除）
        /// </summary>
        public static GrayscaleEffect Instance { get; private set; }

        /// <summary>
        /// グレースケールの度合い（0:カラー、1:モノクロ）
        /// </summary>
        public float grayscaleAmount;

        /// <summary>
        /// フェードにかかる時間（秒）
        /// </summary>
        public float fadeDuration = 0.5f;

        // フェードの目標値
        private float targetAmount;

        // Grayscale.shader を使うマテリアル
        private Material material;

        private void Awake()
        {
            Instance = this;
            material = new Material(Shader.Find("Hidden/Grayscale"));
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// モノクロへフェード
        /// </summary>
        public void EnableGrayscale()
        {
            targetAmount = 1f;
        }

        /// <summary>
        /// カラーへフェード
        /// </summary>
        public void DisableGrayscale()
        {
            targetAmount = 0f;
        }

        /// <summary>
        /// 即座にモノクロ
        /// </summary>
        public void EnableGrayscaleImmediate()
        {
            targetAmount = 1f;
            grayscaleAmount = 1f;
        }

        /// <summary>
        /// 即座にカラー
        /// </summary>
        public void DisableGrayscaleImmediate()
        {
            targetAmount = 0f;
            grayscaleAmount = 0f;
        }

        private void Update()
        {
            // Moves toward the target by one frame's share of the fade, so a full fade takes
            // fadeDuration seconds.
            var step = Time.deltaTime / fadeDuration;
            grayscaleAmount = targetAmount > grayscaleAmount
                ? Math.Min(targetAmount, grayscaleAmount + step)
                : Math.Max(targetAmount, grayscaleAmount - step);
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            material.SetFloat("_Amount", grayscaleAmount);
            Graphics.Blit(source, destination, material);
        }
    }
}
