// Stands in for the YouMe voice and IM SDK: like the SDK, which answers on the game's main thread, its
// answers are queued and handed to the game on the next frame by this component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YouMe
{
    internal sealed class SdkPump : MonoBehaviour
    {
        private static SdkPump pump;
        private readonly Queue<Action> answers = new Queue<Action>();

        internal static void Answer(Action answer)
        {
            if (pump == null)
            {
                GameObject owner = new GameObject("YouMeSdk");
                DontDestroyOnLoad(owner);
                pump = owner.AddComponent<SdkPump>();
            }
            pump.answers.Enqueue(answer);
        }

        private void Update()
        {
            int count = answers.Count;
            for (int i = 0; i < count; i++)
                answers.Dequeue()();
        }
    }
}
