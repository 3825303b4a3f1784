// Stands in for the YouMe voice and IM SDK: like the SDK, which answers on the game's main thread, its
// answers are queued (from any thread) and handed to the game on the next frame by this component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YouMe
{
    internal sealed class SdkPump : MonoBehaviour
    {
        private static SdkPump pump;
        private static readonly Queue<Action> answers = new Queue<Action>();

        /// <summary>Makes the pump, on the game's thread.</summary>
        internal static void Ready()
        {
            if (pump == null)
            {
                GameObject owner = new GameObject("YouMeSdk");
                DontDestroyOnLoad(owner);
                pump = owner.AddComponent<SdkPump>();
            }
        }

        internal static void Answer(Action answer)
        {
            Ready();
            lock (answers)
                answers.Enqueue(answer);
        }

        private void Update()
        {
            Action[] due;
            lock (answers)
            {
                due = answers.ToArray();
                answers.Clear();
            }
            foreach (Action answer in due)
                answer();
        }
    }
}
