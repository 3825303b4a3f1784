/*
 * Describes an NPC's appearance as two grids of 11 equipment part records. m_asPartInfo holds the
 * wanted resources and color schemes; it is filled from network sync structures and by
 * priority-gated setters. m_asCurPartInfo holds the current parts and is cleared by
 * ResetBaseFeature. The first grid dimension has size 1, so only index 0 is used and the sex
 * arguments select nothing. The part setters compare FEATURE_PART_PRIORITY values and will not
 * overwrite a part stored at a higher priority, so part-level overrides survive later
 * normal-priority updates.
 */
using UnityEngine;
using System.Collections.Generic;
using Networking;


public class NpcFeature
{
    //类型
    public enum FEATURE_PRIORITY
    {
        feature_prior_normal				= 0,
        feature_prior_title					= 8,
        feature_prior_disguise_mask			= 16,
        feature_prior_disguise_script		= 32,
        feature_prior_disguise_skill		= 64,
    };
    public enum FEATURE_PART_PRIORITY
    {
        /// <summary>
        /// Part priorities are compared as numbers: a part stored at part_prior_part (8) rejects
        /// writes made at part_prior_normal (0).
        /// </summary>
        part_prior_normal = 0,
        part_prior_part = 8,
    };
    public enum FEATURE_STATE
    {
        feature_state_normal   = 0,
        feature_state_disguise = 1,
        feature_state_hidden   = 2,
        feature_state_collect  = 3,
        feature_state_wrap     = 4,		//包装
    };
    public enum FEATURE_SHOW_TYPE
    {
        feature_show_normal		= 0,
        feature_show_sculpture	= 1,	//雕塑
    };

    /// <summary>
    /// An nResId of -1 marks a part with no resource; both the constructor and ResetAll restore
    /// that value.
    /// </summary>
    public class KNPCRESPART_BASE
    {
        public int nResId
        {
            get
            {
                return mResId;
            }
            set
            {
                mResId = value;
            }
        }
        private int mResId;
        public uint nChangeColorScheme;
        public uint nChangeColorScheme2;

        public KNPCRESPART_BASE()
        {
            nResId = -1;
            nChangeColorScheme = 0;
            nChangeColorScheme2 = 0;
        }
        public virtual void ResetAll()
        {
            nResId = -1;
            nChangeColorScheme = 0;
            nChangeColorScheme2 = 0;
        }
    }

    /// <summary>
    /// Starts its Last fields at 0 while the inherited nResId starts at -1. It does not override
    /// ResetAll, so the Last fields keep their values through a reset.
    /// </summary>
    public class KNPCRESPART_BUFF : KNPCRESPART_BASE
    {
        public int nLastResId;
        public int nLastChangeColorScheme;
        public int nLastChangeColorScheme2;
        public KNPCRESPART_BUFF()
        {
            nLastResId = 0;
            nLastChangeColorScheme = 0;
            nLastChangeColorScheme2 = 0;
        }
    }

    public class KNPCRESPART : KNPCRESPART_BASE
    {
        public FEATURE_PART_PRIORITY	eFeautrePriority;
        public KNPCRESPART()
        {
            eFeautrePriority = FEATURE_PART_PRIORITY.part_prior_normal;
        }
        /// <summary>
        /// Also drops the priority back to normal, so a reset part accepts writes at any priority
        /// again.
        /// </summary>
        public override void ResetAll()
        {
            base.ResetAll();
            eFeautrePriority = NpcFeature.FEATURE_PART_PRIORITY.part_prior_normal;
        }
    }

    public FEATURE_PRIORITY		m_eFeaturePriority;		//优先级，通过职位或其他
    public FEATURE_STATE		m_eFeatureState;		//特殊状态,通过技能,剧情等切换
    public FEATURE_STATE		m_eFeatureStateBak;		//特殊状态,通过技能,剧情等切换  备份当前状态 记录原来的状态
    public FEATURE_SHOW_TYPE	m_eFeatureShowType;		//NPC的特殊显示类型

    //形象
    public KNPCRESPART[,]		m_asPartInfo = new KNPCRESPART[1, 11];			//形象资源部件
    /// <summary>
    /// Current parts, separate from the wanted parts above. ResetBaseFeature clears only this grid,
    /// and GetNpcAllPartRes reads this grid from another feature.
    /// </summary>
    public KNPCRESPART[,]		m_asCurPartInfo = new KNPCRESPART[1, 11];		//当前装备资源部件
    public int					m_nNpcTemplateId;		//默认所取资源外观的npc模版id
    public int					m_nBaseHairId;			//头发
    public uint					m_nBaseHairColor;		//用户基本发色属性

    /// <summary>
    /// Every slot of both grids is allocated here, so the setters can index any part from 0 to 10
    /// without null checks. A part index outside 0 to 10 throws IndexOutOfRangeException.
    /// </summary>
    public NpcFeature()
    {
        int nSex, nEquipPart;
        for (nSex = 0; nSex < 1; nSex++)
        {
            for (nEquipPart = 0; nEquipPart < 11; nEquipPart++)
            {
                m_asPartInfo[nSex, nEquipPart] = new KNPCRESPART();
                m_asCurPartInfo[nSex, nEquipPart] = new KNPCRESPART();
            }
        }
    }

    /// <summary>
    /// Each sync overload copies the base hair id and passes the hair color through SetHairColor,
    /// which also writes part slot 0.
    /// </summary>
    public void				SetBaseFeatureInfoFrom(PLAYER_FEATURE_SYNC t)
    {
        m_nBaseHairId = t.byBaseHairId;
        SetHairColor(t.dwBaseHairColorScheme);
    }
    public void				SetBaseFeatureInfoFrom(PLAYER_SYNC t)
    {
        m_nBaseHairId = t.byBaseHairId;
        SetHairColor(t.dwBaseHairColorScheme);
    }  

    public void SetBaseFeatureInfoFrom(PLAYER_NORMAL_SYNC_FULL t)
    {
        m_nBaseHairId = t.byBaseHairId;
        SetHairColor(t.dwBaseHairColorScheme);
    }
    public void SetBaseFeatureInfoFrom(NPC_FEATURE_SYNC t)
    {
        m_nBaseHairId = t.byBaseHairId;
        SetHairColor(t.dwBaseHairColorScheme);
    }
    public void				SetNpcWeaponResEffectFrom(PLAYER_FEATURE_SYNC t)
    {
       
    }
    /// <summary>
    /// All four overloads use the same slot order: 0 helm, 1 armor, 2 weapon, 3 horse, 4 foot, 5
    /// belt, 6 back, 7 mask, 8 coat, 9 pants, 10 headdress. These writes bypass the priority check,
    /// and only the armor slot receives color schemes.
    /// </summary>
    public void				SetNpcResBaseForm(PLAYER_FEATURE_SYNC t)
    {
        m_asPartInfo[0, 0].nResId			= t.wHelmResId;
        m_asPartInfo[0, 1].nResId			= t.wArmorResId;
        m_asPartInfo[0, 2].nResId			= t.wWeaponResId;
        m_asPartInfo[0, 3].nResId			= t.wHorseResId;
        m_asPartInfo[0, 4].nResId			= t.wFootResId;
        m_asPartInfo[0, 5].nResId			= t.wBeltResId;
        m_asPartInfo[0, 6].nResId			= t.wBackResId;
        m_asPartInfo[0, 7].nResId			= t.wMaskResId;
        m_asPartInfo[0, 8].nResId			= t.wCoatResId;
        m_asPartInfo[0, 9].nResId			= t.wPantsResId;
        m_asPartInfo[0, 10].nResId			= t.wHeaddressResId;

        m_asPartInfo[0, 1].nChangeColorScheme = t.dwArmorColorScheme;
        m_asPartInfo[0, 1].nChangeColorScheme2 = t.dwArmorColorScheme2;
    }

    public void				SetNpcWeaponResEffectFrom(PLAYER_NORMAL_SYNC_FULL t)
    {
       
    }
    public void				SetNpcResBaseForm(PLAYER_NORMAL_SYNC_FULL t)
    {
        m_asPartInfo[0, 0].nResId			= t.wHelmResId;
        m_asPartInfo[0, 1].nResId			= t.wArmorResId;
        m_asPartInfo[0, 2].nResId			= t.wWeaponResId;
        m_asPartInfo[0, 3].nResId			= t.wHorseResId;
        m_asPartInfo[0, 4].nResId			= t.wFootResId;
        m_asPartInfo[0, 5].nResId			= t.wBeltResId;
        m_asPartInfo[0, 6].nResId			= t.wBackResId;
        m_asPartInfo[0, 7].nResId			= t.wMaskResId;
        m_asPartInfo[0, 8].nResId			= t.wCoatResId;
        m_asPartInfo[0, 9].nResId			= t.wPantsResId;
        m_asPartInfo[0, 10].nResId			= t.wHeaddressResId;

        m_asPartInfo[0, 1].nChangeColorScheme = t.dwArmorColorScheme;
        m_asPartInfo[0, 1].nChangeColorScheme2 = t.dwArmorColorScheme2;
    }
    public void				SetNpcWeaponResEffectFrom(PLAYER_SYNC t)
    {
       
    }
    public void				SetNpcResBaseForm(PLAYER_SYNC t)
    {
        m_asPartInfo[0, 0].nResId			= t.wHelmResId;
        m_asPartInfo[0, 1].nResId			= t.wArmorResId;
        m_asPartInfo[0, 2].nResId			= t.wWeaponResId;
        m_asPartInfo[0, 3].nResId			= t.wHorseResId;
        m_asPartInfo[0, 4].nResId			= t.wFootResId;
        m_asPartInfo[0, 5].nResId			= t.wBeltResId;
        m_asPartInfo[0, 6].nResId			= t.wBackResId;
        m_asPartInfo[0, 7].nResId			= t.wMaskResId;
        m_asPartInfo[0, 8].nResId			= t.wCoatResId;
        m_asPartInfo[0, 9].nResId			= t.wPantsResId;
        m_asPartInfo[0, 10].nResId			= t.wHeaddressResId;

        m_asPartInfo[0, 1].nChangeColorScheme = t.dwArmorColorScheme;
        m_asPartInfo[0, 1].nChangeColorScheme2 = t.dwArmorColorScheme2;
    }

    public void SetNpcWeaponResEffectFrom(NPC_FEATURE_SYNC t)
    {

    }
    public void SetNpcResBaseForm(NPC_FEATURE_SYNC t)
    {
        m_asPartInfo[0, 0].nResId = t.wHelmResId;
        m_asPartInfo[0, 1].nResId = t.wArmorResId;
        m_asPartInfo[0, 2].nResId = t.wWeaponResId;
        m_asPartInfo[0, 3].nResId = t.wHorseResId;
        m_asPartInfo[0, 4].nResId = t.wFootResId;
        m_asPartInfo[0, 5].nResId = t.wBeltResId;
        m_asPartInfo[0, 6].nResId = t.wBackResId;
        m_asPartInfo[0, 7].nResId = t.wMaskResId;
        m_asPartInfo[0, 8].nResId = t.wCoatResId;
        m_asPartInfo[0, 9].nResId = t.wPantsResId;
        m_asPartInfo[0, 10].nResId = t.wHeaddressResId;

        m_asPartInfo[0, 1].nChangeColorScheme = t.dwArmorColorScheme;
        m_asPartInfo[0, 1].nChangeColorScheme2 = t.dwArmorColorScheme2;
    }

    /// <summary>
    /// For each part where this feature's priority is not above the other's, copies the resource id
    /// and the first color scheme; equal priorities also copy. Neither the second color scheme nor
    /// the priority is copied.
    /// </summary>
    public void				AssignBasePartInfo(NpcFeature other)
    {
        for (int i = 0; i < 11; i++)
        {
            if (m_asPartInfo[0, i].eFeautrePriority <= other.m_asPartInfo[0, i].eFeautrePriority)
            {
                m_asPartInfo[0, i].nResId = other.m_asPartInfo[0, i].nResId;
                m_asPartInfo[0, i].nChangeColorScheme = other.m_asPartInfo[0, i].nChangeColorScheme;
            }
        }
    }

    /// <summary>
    /// Builds a new dictionary on each call by casting slot indices 0 to 10 to
    /// ePlayerActorEquipPart, so the enum order has to match the slot order above.
    /// </summary>
    public Dictionary<ePlayerActorEquipPart, int> GetPartResIds()
    {

        Dictionary<ePlayerActorEquipPart, int> partResDic = new Dictionary<ePlayerActorEquipPart, int>();
        for (int i = 0; i < 11; i++)
        {
            partResDic.Add((ePlayerActorEquipPart)i, m_asPartInfo[0, i].nResId);
        }
        return partResDic;
    }
    /// <summary>
    /// Stores the hair id and color directly, without writing part slot 0 as SetHairColor does,
    /// then clears the current grid.
    /// </summary>
    public void				SetBaseFeature(int sex, int baseFeatureId, int baseHairId, uint baseHairColor)
    {
        m_nBaseHairId		= baseHairId;
        m_nBaseHairColor	= baseHairColor;

        ResetBaseFeature(sex);
    }       
    /// <summary>
    /// Sets the base color, copies it into wanted slot 0 whatever that slot's priority is, and
    /// zeroes the color scheme of current slot 0.
    /// </summary>
    public void				SetHairColor(uint baseHairColor)
    {
        m_nBaseHairColor					= baseHairColor;
        m_asPartInfo[0, 0].nChangeColorScheme			= baseHairColor;
        m_asCurPartInfo[0, 0].nChangeColorScheme		= 0;
    }
    public void				ResetBaseFeature(int sex)
    {
        for (int i = 0; i < 11; i++)
        {
            ResetBasePartResource(i, sex);
        }
    }	

    /// <summary>
    /// Sets the current part back to resource -1 with zero color schemes. Its priority and the
    /// wanted grid are left unchanged.
    /// </summary>
    private void			ResetBasePartResource(int part, int sex)
    {
        for (int i = 0; i < 1; i++)
        {
            m_asCurPartInfo[i, part].nResId				= -1;     //defalut resource, is none
            m_asCurPartInfo[i, part].nChangeColorScheme	= 0;
            m_asCurPartInfo[i, part].nChangeColorScheme2 = 0;
        }
    }

    /// <summary>
    /// Writes only when the incoming priority is at least the stored one, then records that
    /// priority. With the part stored at part_prior_part, a call at part_prior_normal is ignored,
    /// while another part_prior_part call overwrites.
    /// </summary>
    public void				SetPartResourceId(int part, int sex, int id, FEATURE_PART_PRIORITY eFeautrePriority = FEATURE_PART_PRIORITY.part_prior_normal)
    {
        if (m_asPartInfo[0, part].eFeautrePriority > eFeautrePriority)
            return;

        m_asPartInfo[0, part].nResId			= id;
        m_asPartInfo[0, part].eFeautrePriority	= eFeautrePriority;
    }
    /// <summary>
    /// The color setters use the same gate and also record the priority. Setting a color at part
    /// priority therefore blocks later normal-priority resource changes to that part too.
    /// </summary>
    public void				SetPartColorScheme(int part, uint value, FEATURE_PART_PRIORITY eFeautrePriority = FEATURE_PART_PRIORITY.part_prior_normal)
    {
        if (m_asPartInfo[0, part].eFeautrePriority > eFeautrePriority)
            return;

        m_asPartInfo[0, part].nChangeColorScheme	= value;
        m_asPartInfo[0, part].eFeautrePriority		= eFeautrePriority;
    }
    public void             SetPartColorScheme2(int part, uint value, FEATURE_PART_PRIORITY eFeautrePriority = FEATURE_PART_PRIORITY.part_prior_normal)
    {
        if (m_asPartInfo[0, part].eFeautrePriority > eFeautrePriority)
            return;

        m_asPartInfo[0, part].nChangeColorScheme2 = value;
        m_asPartInfo[0, part].eFeautrePriority = eFeautrePriority;
    }
    /// <summary>
    /// Pulls the other feature's current resource ids into this feature's wanted grid through
    /// SetPartResourceId, carrying their priorities with them. Colors are not copied.
    /// </summary>
    public void				GetNpcAllPartRes(NpcFeature feature, int sex)
    {
        for (int i = 0; i < 11; i++)
        {
            SetPartResourceId(i, sex, 
                                feature.m_asCurPartInfo[0, i].nResId,
                                feature.m_asCurPartInfo[0, i].eFeautrePriority);
        }
    }
    /// <summary>
    /// Returns every state field to normal and resets every part in both grids, including its
    /// priority.
    /// </summary>
    public void ResetAll()
    {
        m_eFeaturePriority		= FEATURE_PRIORITY.feature_prior_normal;
        m_eFeatureState			= FEATURE_STATE.feature_state_normal;
        m_eFeatureStateBak		= FEATURE_STATE.feature_state_normal;
        m_eFeatureShowType		= FEATURE_SHOW_TYPE.feature_show_normal;     

        //形象
        //部件
        foreach (KNPCRESPART e in m_asPartInfo)
        {
            e.ResetAll();
        }
        foreach (KNPCRESPART e in m_asCurPartInfo)
        {
            e.ResetAll();
        }

        m_nNpcTemplateId					= 0;

        m_nBaseHairId					= 0;
        m_nBaseHairColor				= 0;
    }
}
