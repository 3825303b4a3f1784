/*
 * Shows a shadow plate under this object's actor and hides it when the component is disabled. Show
 * runs only when the local player has an Npc and this actor is not that Npc's own actor. The plate
 * is loaded once and then reused, takes the actor's layer, and uses a template shadow scale when
 * one is set.
 */
using UnityEngine;


public class AvatarShadow : MonoBehaviour
{
    private const  string   ShadowName = "Shadow/Shadow";
    private        GameObject    shadowPlate;  //最初设置为Shadow/Shadow预设的克隆
    private Actor actor;

    /// <summary>
    /// Awake runs before OnEnable, so actor is assigned before CheckShow reads it.
    /// </summary>
    void Awake()
    {
        actor = GetComponent<Actor>();
    }

    void OnEnable()
    {
        if (CheckShow(actor))
        {
            Show();
        }
    }

    void OnDisable()
    {
        Hide();
    }

	// Use this for initialization
	void  Start ()
	{
	    if (!CheckShow(actor))
            return;
        Show();
	}

    bool CheckShow(Actor act)
    {
        Npc npc = Player.me.GetNpc();
        // False when the player has no Npc, which keeps the shadow off the player's own actor.
        return (npc !=null ) && (npc.GetActor()!=act);
    }
    
    void Hide()
    {
        if (shadowPlate != null)
        {
            shadowPlate.SetActive(false);
        }
    }

    void Show()
    {
        // The plate is created only once, sitting at the actor's origin with no local rotation;
        // later calls just reuse and reactivate it.
        if (shadowPlate==null)
        {
            Object obj = Resources.Load(ShadowName);
            shadowPlate = GameObject.Instantiate(obj as GameObject);
            shadowPlate.transform.parent = actor.transform;
            shadowPlate.transform.localRotation = Quaternion.identity;
            shadowPlate.transform.localPosition = Vector3.zero;
        }
        //Shadow图层设置为 "角色"层
        GameObjectTools.SetLayerRecursively(shadowPlate,actor.GetLayer());
        Npc npc = actor.GetUserData() as Npc;
        if (npc != null)
        {
            float scale = 1f;
            if (npc.templateData != null)
            {
                scale = npc.templateData.nShadowScale;
                // Zero or negative keeps the prefab's scale; 1.5 gives (1.5, 1.5, 1.5).
                if (scale > 0)
                {
                    shadowPlate.transform.localScale = new Vector3(scale, scale, scale);
                }
            }
        }

        shadowPlate.SetActive(true);
    }
}
