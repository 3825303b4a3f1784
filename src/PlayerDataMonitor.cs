/*
 * Polls the local player's map, server id and Npc state and broadcasts a named Messenger event
 * whenever a value differs from the snapshot cached in the CompareData struct, then stores the new
 * value so each changed field is announced once. PlayerManager drives it by calling FixedUpdate
 * from its own Update. On logout it calls Clear, which resets the snapshot to defaults, so the
 * next poll re-announces every value that differs from its default.
 */
using UnityEngine;

public class PlayerDataMonitor
{
	protected CompareData mData = new CompareData();
	protected void Compare()
	{
		if (LevelManager.currentMapId != mData.mapId)
		{
			// The broadcast carries the previous map id and position because the cache is updated
			// only afterwards. A position event follows, so position listeners also hear of every
			// map change.
			Messenger<int, int, int>.Broadcast("Key_PlayerChangeCurMap", mData.mapId, mData.posX, mData.posY);
			Messenger.Broadcast("Key_PlayerChangePos");
			mData.mapId = LevelManager.currentMapId;
		}
		
		if(LevelManager.currentServerId != mData.currentServerId)
		{
			Messenger.Broadcast("Key_PlayerServerIdChange");
			mData.currentServerId = LevelManager.currentServerId;
		}

		// While the player has no Npc, all Npc checks are skipped and their cached values stay as
		// they were.
		Npc npc = Player.me.GetNpc();
		if (npc != null)
		{
			if (npc.IsDead() != mData.isDead)
			{
				Messenger.Broadcast("Key_PlayerDeadChange");
				mData.isDead = npc.IsDead();
			}

            if (npc.currentLife != mData.currentLife)
            {
                Messenger.Broadcast("Key_PlayerLifeChange");
                mData.currentLife = npc.currentLife;
            }

            // Life and its maximum share one event, so a poll where both changed broadcasts it
            // twice. Stamina below works the same way.
            if (npc.currentLifeMax != mData.currentLifeMax)
			{
				Messenger.Broadcast("Key_PlayerLifeChange");
                mData.currentLifeMax = npc.currentLifeMax;
			}
						
			if (npc.currentStamina != mData.currentStamina)
			{
				Messenger.Broadcast("Key_PlayerStaminaChange");
                mData.currentStamina = npc.currentStamina;
			}

            if (npc.currentStaminaMax != mData.currentStaminaMax)
			{
                Messenger.Broadcast("Key_PlayerStaminaChange");
                mData.currentStaminaMax = npc.currentStaminaMax;
			}
            if (npc.level != mData.level)
            {
                Messenger.Broadcast("Key_PlayerLevelUp");
                mData.level = npc.level;
            }

            if (npc.fightModeType != mData.fightModeType)
            {
                Messenger.Broadcast("Key_PlayerFightModeType");
                mData.fightModeType = npc.fightModeType;
            }

            if(npc.isInDomainChangeState != mData.isInDomainChangeState)
            {
                Messenger.Broadcast("KEY_PlayerDomainChangeState");
                mData.isInDomainChangeState = npc.isInDomainChangeState;
            }
			
			Vector3 pos = npc.GetPosition();
			if (LevelManager.loadMapInfo != null)
			{
				// Position is world x and z truncated to int and shifted by the map offset. For
				// example, x 105.7 with offsetX 100 gives 5, so moves within the same whole unit
				// send no event.
				int posX = (int)(pos.x) - LevelManager.loadMapInfo.offsetX;
				int posY = (int)(pos.z) - LevelManager.loadMapInfo.offsetY;
				if (posX != mData.posX || posY != mData.posY)
				{
				    Messenger.Broadcast("Key_PlayerChangePos");
					mData.posX = posX;
					mData.posY = posY;
				}
			}
		}
	}
	
	public void FixedUpdate()
	{
		Compare();
	}

	public void Clear()
	{
		mData = new CompareData();
	}

	protected struct CompareData
	{
		//*地图ID
		public int mapId;
		public int posX;
		public int posY;
		public bool isDead;
		public int currentServerId;
        //*当前生命值
        public long currentLife;
        //*当前生命值上限
        public long currentLifeMax;
		//*当前体力
		public int currentStamina;
		public int currentStaminaMax;
        //*等级
        public int level;
        public int battlePoint;
        public FightModeType fightModeType;

        public bool isInDomainChangeState;
	}
}
