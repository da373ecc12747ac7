// Stand-in for the Unity engine: time, coroutines and the frame loop, written from the project's calls.
// Engine.Frame is the one call that Unity has no name for: the host calls it once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int steppedFrame;
        internal float resumeTime;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Engine
    {
        static int frameCount;
        static List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
        static List<Coroutine> running = new List<Coroutine>();

        /// <summary>
        /// Advances Time.time by deltaTime, calls Start once on each behaviour not yet started whose
        /// object is active, then resumes each running coroutine whose wait is over. A coroutine
        /// ends when its object is inactive or destroyed.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.Advance(deltaTime);

            foreach (MonoBehaviour behaviour in notStarted.ToArray())
            {
                bool destroyed = behaviour == null;
                if (destroyed || behaviour.gameObject.activeInHierarchy)
                {
                    notStarted.Remove(behaviour);
                    if (!destroyed)
                    {
                        Call(behaviour, "Start");
                    }
                }
            }

            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    running.Remove(coroutine);
                }
                else if (coroutine.steppedFrame < frameCount && Time.time >= coroutine.resumeTime)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            notStarted.Add(behaviour);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine() { owner = owner, routine = routine };
            running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// yield return null waits for the next frame; WaitForSeconds waits that long.
        /// </summary>
        static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frameCount;
            if (!coroutine.routine.MoveNext())
            {
                running.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeTime = Time.time + (wait == null ? 0f : wait.seconds);
        }

        /// <summary>
        /// Calls the named message method, private or public, when the behaviour has one.
        /// </summary>
        internal static void Call(Component target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
