/*
 * Forwards string-named effect and message requests to an AvatarMesh, and does nothing while mesh
 * is unassigned. Visual effects load through the mesh with OnVfxLoaded as the callback. That
 * callback binds missiles and magic fields in the loaded object to the owning Actor, rebinds its
 * animators and activates it at the end of the frame.
 */
using System.Collections;
using UnityEngine;

public class AvatarCallbackProxy : MonoBehaviour
{
    public Actor actor = null;
    public AvatarMesh mesh = null;

    public void PlayVfx(string name)
    {
        if (mesh != null)
            mesh.PlayVfx(name, new VisualEffect.EffectLoadedCallback(OnVfxLoaded));
    }

    public void StopVfx(string name)
    {
        if (mesh != null)
            mesh.StopVfx(name);
    }

    public void PlaySfx(string name)
    {
        if (mesh != null)
            mesh.PlaySfx(name);
    }

    public void StopSfx(string name)
    {
        if (mesh != null)
            mesh.StopSfx(name);
    }

    public void CallFunction(string strParam)
    {
        if (mesh != null)
        {
            // The first '_' token names the message. For example, "Shake_2_0.5" calls Shake with
            // the whole array {"Shake","2","0.5"}, so receivers find their arguments from index 1.
            string[] param = strParam.Split('_');
            if (param.Length == 1)
            {
                // With DontRequireReceiver, a name that no component handles is ignored silently.
                mesh.SendMessage(param[0], SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                mesh.SendMessage(param[0], param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnVfxLoaded(GameObject o)
    {
        // Returning here also keeps the StartCoroutine below from being called on an inactive
        // proxy.
        if (mesh == null || gameObject == null || !isActiveAndEnabled) return;
        if (actor == null)
        {
            // The Actor is looked up lazily on this object or its parents and then cached. If
            // there is none, missiles and fields are left untouched.
            var actors = GetComponentsInParent<Actor>();
            if (actors.Length > 0)
                actor = actors[0];
        }
        if (actor != null)
        {
            var missiles = o.GetComponentsInChildren<ClientMissile>();
            var fields = o.GetComponentsInChildren<ClientMagicField>();
            for (var i = 0; i != missiles.Length; i++)
            {
                missiles[i].Launcher = actor;
                missiles[i].enabled = true;
            }
            for (var i = 0; i != fields.Length; i++)
            {
                fields[i].Launcher = actor;
                fields[i].enabled = true;
            }
        }
        var anims = o.GetComponentsInChildren<Animator>();
        foreach (var ani in anims)
            ani.Rebind();
        StartCoroutine(CallFuncNextFrame(o));
    }

    IEnumerator CallFuncNextFrame(GameObject o)
    {
        yield return new WaitForEndOfFrame();
        o.SetActive(true);
    }
}
