/*
 * Creates the actor model for one cut-scene slot and owns it until Release. Load takes the actor
 * description from the local player, from a teammate or the local player's faction when
 * coupleIndex is positive, or else from this slot's own actorDesc. It then creates the actor at
 * this transform's position, scale and yaw on the cut-scene layer, shows it, and renames this
 * GameObject after it.
 */
using UnityEngine;

public class CutSceneActor : MonoBehaviour
{
	public ActorDesc actorDesc;
	public bool localPlayer;
	public int coupleIndex;
	public CutScene cutSceneParent;
	public bool hideShadow;

	private Actor _mActor;

	public Actor GetActor()
	{
		return _mActor;
	}

	public string GetName()
	{
		return _mActor.name;
	}

	public void RemoveModels()
	{
		for(int i = this.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(this.transform.GetChild(i).gameObject);
		}
	}

	public void Load()
	{
		// Turns the transform's facing into a signed yaw from world forward, made negative when
		// the cross product points up or is zero. Example: facing +X gives a cross of (0,-1,0), so
		// the result is 90; facing -X gives -90; facing forward gives 0.
		float degree = Vector3.Angle(this.transform.forward, Vector3.forward);
		if(Vector3.Dot(Vector3.Cross(this.transform.forward, Vector3.forward), Vector3.up) >= 0f)
			degree = -degree;

		if(localPlayer)
		{
			if(PlayerView.GetLocal()!= null)
			{
				actorDesc = PlayerView.GetLocal().GetActor().GetDesc();
				_mActor = ClientActorMgr.GetInstance().Create(actorDesc,
				                                              this.transform.position,
				                                              this.transform.localScale,
				                                              degree,
				                                              this,
				                                              !hideShadow);
	            _mActor.SetDefaultLayer(Layers.CutScene);
	            _mActor.GetAvatarMesh().CopyMeshFrom(PlayerView.GetLocal().GetActor().GetAvatarMesh());
			}
		}
		else if(coupleIndex > 0)
		{
            // coupleIndex is 1-based: teammate coupleIndex-1 is looked up, and that teammate's
            // faction picks cutDynamicActorDesc[faction-1]. If no teammate is found, the local
            // player's faction and name are used instead.
            var pMate = TeamMgr.Instance.GetTeammateByIndex(coupleIndex - 1);
            if (pMate != null)
            {
                actorDesc = cutSceneParent.cutDynamicActorDesc[pMate.mFaction-1];
                actorDesc.name = pMate.mPlayerName;
            }
            else
            {
                actorDesc = cutSceneParent.cutDynamicActorDesc[Player.me.GetNpc().factionId - 1];
                actorDesc.name = Player.me.GetPlayerName();
            }
            actorDesc.queue = eAssetLoadQueue.Front;
            _mActor = ClientActorMgr.GetInstance().Create(actorDesc,
                                                          this.transform.position,
                                                          this.transform.localScale,
                                                          degree,
                                                          this,
                                                          !hideShadow);
            _mActor.SetDefaultLayer(Layers.CutScene);
		}
		else
		{
            actorDesc.queue = eAssetLoadQueue.Front;  // must wait avatar to be ready
			_mActor = ClientActorMgr.GetInstance().Create(actorDesc,
			                                              this.transform.position,
			                                              this.transform.localScale,
			                                              degree,
			                                              this,
			                                              !hideShadow);
            _mActor.SetDefaultLayer(Layers.CutScene);

		}
		if( _mActor != null )
		{
			_mActor.HideModel(false, false);
			_mActor.SetMoveRate(1f);
			gameObject.name = _mActor.name;
		}
	}

	public void Release()
	{
		// Cleared in every case, so a second Release does nothing.
		if(_mActor != null)
			ClientActorMgr.GetInstance().RemoveImmediate(_mActor);
		_mActor = null;
	}
}
