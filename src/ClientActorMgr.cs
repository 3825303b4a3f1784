/*
 * Single scene-wide manager that creates, pools and queries actors. Create takes an actor from a
 * queue of deactivated actors or makes a new GameObject, parents it under the manager and
 * initialises it. Remove resets and deactivates the actor, then returns it to the pool. The pool
 * is emptied and its objects destroyed when a level-load end message arrives. The range and
 * direction queries use physics box overlaps on the Npc and Player layers and return the Actor
 * components found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClientActorMgr : MonoBehaviour {
    static ClientActorMgr _instance = null;

    Queue<Actor> actorPool_ = new Queue<Actor>();

    Actor SpawnActor()
    {
        Actor actor = null;
        if( actorPool_.Count > 0 )
        {
            // Pooled actors were deactivated when despawned, so both the GameObject and the
            // component are switched back on.
            actor = actorPool_.Dequeue();
            actor.gameObject.SetActive(true);
            actor.enabled = true;
        }
        else
        {
            var go = new GameObject( "Actor" );
            actor = go.AddComponent<Actor>();
        }

        return actor;
    }

    void DeSpawnActor(Actor actor)
    {
        actor.Reset();
        actor.gameObject.SetActive( false );
        actorPool_.Enqueue( actor );
    }

    void ClearPool( int above )
    {
        // Destroys pooled actors until only 'above' remain; with 0, every pooled actor is
        // destroyed.
        for (int i = actorPool_.Count; i > above; --i )
        {
            var act = actorPool_.Dequeue();
            Destroy( act.gameObject );
        }
    }

    void OnSceneLoaded( MSG_LevelLoad load )
    {
        if( load.operaType == MSG_LevelLoad.OperaType.End )
        {
            ClearPool( 0 );
        }
    }

    public static ClientActorMgr GetInstance()
    {
        return _instance;
    }

    GameObject ActorRoot
    {
        get
        {
            return gameObject;
        }
    }

    public Actor Create(ActorDesc desc, Vector3 pos, Vector3 scale, float faceDeg, object userData = null, bool showShadow = true )
    {
        Actor actor = SpawnActor();

        actor.gameObject.name = desc.name;
        actor.SetUserData( userData );
        
        actor.transform.parent = ActorRoot.transform;

        actor.transform.position = pos;
        actor.transform.rotation = Quaternion.AngleAxis(faceDeg, Vector3.up);
        actor.WithShadow( showShadow );

        actor.InitActor( desc, scale );

        return actor;
    }

    public void Remove(Actor actor)
    {
        RemoveImmediate( actor );
    }

    public void RemoveImmediate( Actor actor )
    {
        // The actor is reparented before pooling, so a returned actor sits under the manager root
        // even if it was moved elsewhere.
        actor.transform.parent = ActorRoot.transform;
        actor.StopAllCoroutines();

        DestroyActorImmediate( actor );
    }

	public List<Actor> GetActorInRange( Vector3 pos, float radius, Actor excludeActor )
	{
		int layerMask = (1 << Layers.Npc) | (1 << Layers.Player);

		Collider[] colliders = Physics.OverlapBox( pos, new Vector3(1,1,1) * radius, Quaternion.identity, layerMask );

		List<Actor> actors = new List<Actor>();
		for(int i = 0; i != colliders.Length; ++i )
		{
			var actor = colliders[i].GetComponent<Actor>();
			if( actor != null && actor != excludeActor )
			{
				actors.Add( actor );
			}
		}

		return actors;
	}

    public List<Actor> GetActorOnDir( Vector3 pos, Vector3 dir, float radius, float len, bool sort = false, Actor excludeActor = null)
    {
        int layerMask = (1 << Layers.Npc) | (1 << Layers.Player);

        Quaternion rot = Quaternion.LookRotation(dir.normalized);
        // The half-extents are radius, 5 and len/2, and the box is centred half a length along
        // dir. This makes it span from pos to pos+dir*len when dir has unit length.
        Vector3 size = new Vector3( radius, 5, len * 0.5f );
        Collider[] colliders = Physics.OverlapBox( pos + dir*0.5f*len, size, rot, layerMask );

        List<Actor> actors = new List<Actor>();
        for (int i = 0; i != colliders.Length; ++i)
        {
            var actor = colliders[i].GetComponent<Actor>();
            if (actor != null && actor != excludeActor)
            {
                actors.Add( actor );
            }
        }

        if( sort )
        {
            // Sorts nearest first. The distance difference is truncated to int, so 2.9 against 2.1
            // compares as equal.
            actors.Sort(( x,y ) =>
                {
                    return (int)(Vector3.Distance( x.transform.position, pos ) - Vector3.Distance( y.transform.position, pos));
                } );
        }

        return actors;
    }

    void Awake()
    {
        // A second instance logs an error and then replaces the first as the static instance.
        if( null != _instance )
        {
            Debug.LogError("More than one instance of client actor manager");
        }

        _instance = this;

        // Subscribes to level-load messages; OnDestroy removes the handler so the static delegate
        // stops calling this manager once it is destroyed.
        GameMessage<MSG_LevelLoad>.msgHandlers += OnSceneLoaded;
     
    }

    void OnDestroy()
    {
        GameMessage<MSG_LevelLoad>.msgHandlers -= OnSceneLoaded;
    }

    void DestroyActorImmediate( Actor actor )
    {
        DeSpawnActor( actor );
    }
}
