/*
 * Plays a full-screen movie from CGMovie/<CGName>.mp4 when the component starts, then waits one
 * fixed-update step and invokes OnVideosOver if a handler is assigned.
 */
using System.Collections;
using UnityEngine;

public class PlayCG : MonoBehaviour
{
    public DelegateVoid OnVideosOver;
    public string CGName;

    IEnumerator Start()
    {
        Debug.LogWarning("PlayMovies:" + CGName);
        yield return Handheld.PlayFullScreenMovie(string.Format("CGMovie/{0}.mp4",CGName), Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        yield return new WaitForFixedUpdate();
        if (OnVideosOver != null)
        {
            OnVideosOver();
        }
    }
}
