using System;
using Example;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlockBlastTwo.Tests
{
    /// <summary>
    /// Starts a level as the example does: the scene, then a frame, in which GameHandler.Start
    /// creates the board.
    /// </summary>
    static class Level
    {
        public const float Step = 0.02f;

        public static Board Start(int number, Action beforeStart = null)
        {
            GameHandler.LevelNumber = number;
            Scene.Build();
            if (beforeStart != null)
            {
                beforeStart();
            }
            Engine.Frame(Step);
            return Board.instance;
        }

        public static void Frames(float seconds)
        {
            for (float time = 0f; time < seconds; time += Step)
            {
                Engine.Frame(Step);
            }
        }
    }
}
