/*
 * Checks the grayscale fade on a tagged main camera. The gradual pair moves the amount handed to
 * the blit material over about half a second, and the immediate pair sets it at once. Enabling
 * without an effect instance warns while the other calls stay quiet. CameraRefresh leaves a
 * disabled camera enabled after its first frame.
 */
using System.Reflection;
using RPGMaker.Codebase.Addon;
using RPGMaker.Codebase.Runtime;
using RPGMaker.Codebase.Runtime.Battle;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MonochromeTests
    {
        private static GrayscaleEffect AddToMainCamera()
        {
            RuntimeStandIn.NewGame();
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            return camera.AddComponent<GrayscaleEffect>();
        }

        [Fact]
        public void The_fade_reaches_gray_and_back_on_the_blitted_material()
        {
            var effect = AddToMainCamera();
            // The material that the camera's image is blitted with, as each frame hands it the amount.
            var material = (Material)typeof(GrayscaleEffect).GetField("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);
            var monochrome = new MonochromeAddon();
            monochrome.EnableMonochrome();
            // A quarter second reaches about half, so the fade runs near 2 per second; at 0.55 s
            // the amount is held at 1, not past it.
            EngineStandIn.RunSeconds(0.25f);
            Assert.Equal(0.5f, material.GetFloat("_Amount"), 0.05f);
            EngineStandIn.RunSeconds(0.3f);
            Assert.Equal(1f, material.GetFloat("_Amount"));

            monochrome.DisableMonochrome();
            // At the same rate, 0.6 s is enough to bring the amount from 1 to 0.
            EngineStandIn.RunSeconds(0.6f);
            Assert.Equal(0f, material.GetFloat("_Amount"));
        }

        [Fact]
        public void The_immediate_pair_sets_the_amount_at_once()
        {
            var effect = AddToMainCamera();
            var monochrome = new MonochromeAddon();
            monochrome.EnableMonochromeImmediate();
            Assert.Equal(1f, effect.grayscaleAmount);
            EngineStandIn.RunFrame();
            Assert.Equal(1f, effect.grayscaleAmount);
            monochrome.DisableMonochromeImmediate();
            Assert.Equal(0f, effect.grayscaleAmount);
        }

        [Fact]
        public void Without_the_effect_only_enabling_warns()
        {
            // Destroying the component and running a frame clears GrayscaleEffect.Instance.
            Object.Destroy(AddToMainCamera());
            EngineStandIn.RunFrame();
            Assert.Null(GrayscaleEffect.Instance);
            var monochrome = new MonochromeAddon();
            // Disabling and the immediate enable give no warning; the gradual enable gives exactly
            // one.
            monochrome.DisableMonochrome();
            monochrome.EnableMonochromeImmediate();
            Assert.Empty(Debug.Warnings);
            monochrome.EnableMonochrome();
            Assert.Contains("GrayscaleEffect instance not found", Assert.Single(Debug.Warnings));
        }

        [Fact]
        public void CameraRefresh_turns_its_camera_off_and_on_at_start()
        {
            RuntimeStandIn.NewGame();
            var camera = new GameObject("Battle Camera").AddComponent<Camera>();
            camera.enabled = false;
            camera.gameObject.AddComponent<CameraRefresh>();
            EngineStandIn.RunFrame();
            Assert.True(camera.enabled);
        }
    }
}
