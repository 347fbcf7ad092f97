// A plain stand-in for Unity's player loop (UnityEngine): Engine is the one entry through which
// the host (the example, the tests) runs frames of a fixed length. Time, Input, Debug, Random and
// WaitForSeconds stand in for Unity's, with only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new();
        internal static readonly List<GameObject> Doomed = new();
        private static readonly List<Routine> Routines = new();
        internal static KeyCode Pressed;

        /// <summary>
        /// Marks a prefab that the host built as an asset: it gets no Awake, Start or Update, and
        /// is not found.
        /// </summary>
        public static GameObject Asset(GameObject prefab)
        {
            prefab.asset = true;
            return prefab;
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void Press(KeyCode key) => Pressed = key;

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++) Step();
        }

        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                Call(behaviour, "Update");
            foreach (Routine routine in Routines.ToArray())
                if (!Advance(routine)) Routines.Remove(routine);

            Pressed = KeyCode.None;
            foreach (GameObject gameObject in Doomed)
            {
                gameObject.destroyed = true;
                gameObject.transform.parent = null;
            }
            Doomed.Clear();
            Objects.RemoveAll(o => o.Destroyed);
            Routines.RemoveAll(r => r.Owner.Destroyed);

            if (SceneManager.loading is int index)
            {
                SceneManager.loading = null;
                Objects.Clear();
                Routines.Clear();
                SceneManager.active = index;
                SceneManager.sceneBuilder(index);
                Awake(Object.FindObjectsOfType<MonoBehaviour>());
            }
        }

        internal static void Awake(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.Live).ToList()) Call(behaviour, "Awake");
        }

        /// <summary>
        /// Runs body each frame while its owner lives. A coroutine runs to its first yield at
        /// once; a tween waits for the next frame.
        /// </summary>
        internal static void Schedule(GameObject owner, IEnumerator body, bool now)
        {
            Routine routine = new() { Owner = owner, Body = body };
            if (!now || Advance(routine)) Routines.Add(routine);
        }

        private static bool Advance(Routine routine)
        {
            if ((routine.Wait -= Time.deltaTime) > 0) return true;
            if (!routine.Body.MoveNext()) return false;
            routine.Wait = routine.Body.Current is WaitForSeconds wait ? wait.seconds : 0;
            return true;
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }

        private sealed class Routine
        {
            public GameObject Owner;
            public IEnumerator Body;
            public float Wait;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        None,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.Pressed;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random Source = new();

        public static int Range(int minInclusive, int maxExclusive) => Source.Next(minInclusive, maxExclusive);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
