/*
 * Declares a callback type that receives a CallMeAfterTm when its time is reached.
 */
using UnityEngine;

public delegate void TimeReachedFunc(CallMeAfterTm who);
