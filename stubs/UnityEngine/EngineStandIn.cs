// Stand-in only: the engine's frame loop, which the host's part (the example and the tests) drives by
// hand, since no engine runs here. Not part of the engine's API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineStandIn
    {
        private static readonly List<(Object obj, float at)> PendingDestroys = new List<(Object obj, float at)>();

        /// <summary>
        /// Runs one frame: Start once and then Update on every enabled behaviour of an active object,
        /// OnRenderImage on the behaviours of each enabled camera, then the destroys that are due.
        /// </summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var behaviour in Running())
            {
                if (!behaviour.isStarted && !behaviour.isDestroyed)
                {
                    behaviour.isStarted = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in Running().Where(b => b.isStarted && !b.isDestroyed))
            {
                Call(behaviour, "Update");
            }
            foreach (var camera in GameObject.All.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList())
            {
                foreach (var behaviour in camera.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                {
                    // Each camera behaviour gets two new 1920 by 1080 textures every frame,
                    // whatever the camera's rect or the screen size, where Unity hands over the
                    // camera's own source and target.
                    Call(behaviour, "OnRenderImage", new RenderTexture(1920, 1080), new RenderTexture(1920, 1080));
                }
            }
            foreach (var pending in PendingDestroys.Where(p => p.at <= Time.time).ToList())
            {
                PendingDestroys.Remove(pending);
                DestroyNow(pending.obj);
            }
        }

        /// <summary>
        /// Runs frames for the given number of seconds.
        /// </summary>
        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            for (var t = 0f; t < seconds; t += deltaTime)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>
        /// Destroys every object and forgets the scenes, the clock and what was recorded.
        /// </summary>
        public static void Clear()
        {
            foreach (var obj in GameObject.All.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(obj);
            }
            PendingDestroys.Clear();
            SceneManager.Loaded.Clear();
            AudioSource.PlayedOneShots.Clear();
            Debug.Warnings.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            PendingDestroys.Add((obj, Time.time + t));
        }

        internal static void Call(object target, string method, params object[] args)
        {
            var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == args.Length)
            {
                try
                {
                    info.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // The inner exception is rethrown, so a failing Start, Update or OnDestroy
                    // stops the rest of the frame; Unity logs such an exception and goes on with
                    // the other behaviours.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static List<MonoBehaviour> Running()
        {
            return GameObject.All.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled)
                .ToList();
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in gameObject.components.ToList())
                {
                    DestroyNow(component);
                }
                gameObject.transform.SetParent(null, false);
                GameObject.All.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour)
                {
                    // Only OnDestroy is sent here; Unity sends OnDisable first to an enabled
                    // behaviour.
                    Call(component, "OnDestroy");
                }
                if (!(component is Transform))
                {
                    component.gameObject.components.Remove(component);
                }
            }
            obj.isDestroyed = true;
        }
    }
}
