/*
 * Holds static lookup tables for magic attributes and builds recommended attribute sets from them.
 * The static constructor maps every MAGIC_ATTRIB value to its text name and then inverts that map,
 * so the loaders can turn names read from tab files into enum IDs. MagicAttLoader fills the
 * per-attribute level rows, AttribTypeLoader fills the recommended attribute lists per type, and
 * AttribLevelLoader fills the level chosen per level ID. GetRecommendMagicAttribs reads all three
 * tables together. It returns an empty list until AttribTypeLoader and AttribLevelLoader have run,
 * and it skips any entry that has no row from MagicAttLoader.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// All state is static, so every caller shares the same tables. The loaders add to those tables and
/// never clear them.
/// </summary>
public class MagicDesc
{

    //魔法属性
    static Dictionary<string, MAGIC_ATTRIB> mNameToID = new Dictionary<string, MAGIC_ATTRIB>();
    /// <summary>
    /// Filled through the dictionary indexer, so a later assignment to the same key replaces the
    /// earlier value instead of throwing.
    /// </summary>
    static Dictionary<MAGIC_ATTRIB, string> mIDToName = new Dictionary<MAGIC_ATTRIB, string>();

    /*
     *min max模式
     */
    private static Dictionary<MAGIC_ATTRIB, List<BASICPROP_MAGICATTRIB>> mMagicDes = new Dictionary<MAGIC_ATTRIB, List<BASICPROP_MAGICATTRIB>>();

    /*
     *id value
     */
    private static Dictionary<int, int> mMagicAttLvlInfo = new Dictionary<int, int>();

    /*
     * typeId, List<recommendId + magic id>
     */
    private static Dictionary<int, List<int>> mMagicAttTypeInfo = new Dictionary<int, List<int>>();

    /// <summary>
    /// Reads the table that the static constructor builds; nothing adds names after construction.
    /// </summary>
    public static string GetStringFromId(MAGIC_ATTRIB attrib)
    {
        return mIDToName.GetValue(attrib);
    }
    /// <summary>
    /// The loaders use this to convert name columns into enum IDs. AttribTypeLoader treats a result
    /// of zero or below as unusable.
    /// </summary>
    public static MAGIC_ATTRIB GetIdFormString(string magicAttribName)
    {
        return mNameToID.GetValue(magicAttribName);
    }

    /// <summary>
    /// Runs once, before the first access to any static member, so the name tables are complete
    /// before any loader calls GetIdFormString. It assigns the explicit names, then adds the
    /// generated state names, then inverts the table. The inversion must stay last, because entries
    /// added after it would never reach mNameToID.
    /// </summary>
    static MagicDesc()
    {
        mIDToName[MAGIC_ATTRIB.magic_invalid] = "magic_begin";
        mIDToName[MAGIC_ATTRIB.magic_invalid] = "item_begin";
        mIDToName[MAGIC_ATTRIB.magic_armordefense_v] = "armordefense_v";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve2] = "item_reserve2";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve3] = "item_reserve3";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve4] = "item_reserve4";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve5] = "item_reserve5";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve6] = "item_reserve6";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve7] = "item_reserve7";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve8] = "item_reserve8";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve9] = "item_reserve9";
        mIDToName[MAGIC_ATTRIB.magic_item_reserve10] = "item_reserve10";
        mIDToName[MAGIC_ATTRIB.magic_item_end] = "item_end";
        mIDToName[MAGIC_ATTRIB.magic_normal_begin] = "normal_begin";
        mIDToName[MAGIC_ATTRIB.magic_weapondamagemin_v] = "weapondamagemin_v";
        mIDToName[MAGIC_ATTRIB.magic_weapondamagemax_v] = "weapondamagemax_v";
        mIDToName[MAGIC_ATTRIB.magic_weaponmagicmin_v] = "weaponmagicmin_v";
        mIDToName[MAGIC_ATTRIB.magic_weaponmagicmax_v] = "weaponmagicmax_v";
        mIDToName[MAGIC_ATTRIB.magic_lifemax_v] = "lifemax_v";
        mIDToName[MAGIC_ATTRIB.magic_lifemax_p] = "lifemax_p";
        mIDToName[MAGIC_ATTRIB.magic_life_v] = "life_v";
        mIDToName[MAGIC_ATTRIB.magic_curlife2life_p] = "curlife2life_p";
        mIDToName[MAGIC_ATTRIB.magic_maxlife2life_p] = "maxlife2life_p";
        mIDToName[MAGIC_ATTRIB.magic_lifereplenish_v] = "lifereplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_fastlifereplenish_v] = "fastlifereplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_fastlifereplenish_p] = "fastlifereplenish_p";
        mIDToName[MAGIC_ATTRIB.magic_manamax_v] = "manamax_v";
        mIDToName[MAGIC_ATTRIB.magic_manamax_p] = "manamax_p";
        mIDToName[MAGIC_ATTRIB.magic_mana_v] = "mana_v";
        mIDToName[MAGIC_ATTRIB.magic_manareplenish_v] = "manareplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_fastmanareplenish_v] = "fastmanareplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_staminamax_v] = "staminamax_v";
        mIDToName[MAGIC_ATTRIB.magic_staminamax_p] = "staminamax_p";
        mIDToName[MAGIC_ATTRIB.magic_stamina_v] = "stamina_v";
        mIDToName[MAGIC_ATTRIB.magic_staminareplenish_v] = "staminareplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_faststaminareplenish_v] = "faststaminareplenish_v";
        mIDToName[MAGIC_ATTRIB.magic_strength_v] = "strength_v";
        mIDToName[MAGIC_ATTRIB.magic_dexterity_v] = "dexterity_v";
        mIDToName[MAGIC_ATTRIB.magic_vitality_v] = "vitality_v";
        mIDToName[MAGIC_ATTRIB.magic_energy_v] = "energy_v";
        mIDToName[MAGIC_ATTRIB.magic_poisontimereduce_p] = "poisontimereduce_p";
        mIDToName[MAGIC_ATTRIB.magic_poisondamagereduce_v] = "poisondamagereduce_v";
        mIDToName[MAGIC_ATTRIB.magic_fastwalkrun_p] = "fastwalkrun_p";
        mIDToName[MAGIC_ATTRIB.magic_fastwalkrun_v] = "fastwalkrun_v";
        mIDToName[MAGIC_ATTRIB.magic_attackspeed_v] = "attackspeed_v";
        mIDToName[MAGIC_ATTRIB.magic_castspeed_v] = "castspeed_v";
        mIDToName[MAGIC_ATTRIB.magic_meleedamagereturn_v] = "meleedamagereturn_v";
        mIDToName[MAGIC_ATTRIB.magic_meleedamagereturn_p] = "meleedamagereturn_p";
        mIDToName[MAGIC_ATTRIB.magic_rangedamagereturn_v] = "rangedamagereturn_v";
        mIDToName[MAGIC_ATTRIB.magic_rangedamagereturn_p] = "rangedamagereturn_p";
        mIDToName[MAGIC_ATTRIB.magic_addphysicsdamage_v] = "addphysicsdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addgolddamage_v] = "addgolddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addwooddamage_v] = "addwooddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addfiredamage_v] = "addfiredamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addcolddamage_v] = "addcolddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addlightingdamage_v] = "addlightingdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addpoisondamage_v] = "addpoisondamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addseriesdamage_v] = "addseriesdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_addphysicsdamage_p] = "addphysicsdamage_p";
        mIDToName[MAGIC_ATTRIB.magic_addphysicsmagic_p] = "addphysicsmagic_p";
        mIDToName[MAGIC_ATTRIB.magic_slowmissile_b] = "slowmissile_b";
        mIDToName[MAGIC_ATTRIB.magic_changecamp_b] = "changecamp_b";
        mIDToName[MAGIC_ATTRIB.magic_damage2addmana_p] = "damage2addmana_p";
        mIDToName[MAGIC_ATTRIB.magic_lucky_v] = "lucky_v";
        mIDToName[MAGIC_ATTRIB.magic_steallifeenhance_p] = "steallifeenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_stealmanaenhance_p] = "stealmanaenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_stealstaminaenhance_p] = "stealstaminaenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_skill_v] = "skill1_v";
        mIDToName[MAGIC_ATTRIB.magic_skill1_v] = "skill2_v";
        mIDToName[MAGIC_ATTRIB.magic_skill2_v] = "skill3_v";
        mIDToName[MAGIC_ATTRIB.magic_skill3_v] = "skill4_v";
        mIDToName[MAGIC_ATTRIB.magic_metalskill_v] = "metalskill_v";
        mIDToName[MAGIC_ATTRIB.magic_woodskill_v] = "woodskill_v";
        mIDToName[MAGIC_ATTRIB.magic_waterskill_v] = "waterskill_v";
        mIDToName[MAGIC_ATTRIB.magic_fireskill_v] = "fireskill_v";
        mIDToName[MAGIC_ATTRIB.magic_earthskill_v] = "earthskill_v";
        mIDToName[MAGIC_ATTRIB.magic_deadlystrikeenhance_r] = "deadlystrikeenhance_r";
        mIDToName[MAGIC_ATTRIB.magic_deadlystrikeenhance_p] = "deadlystrikeenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_manashield_p] = "manashield_p";
        mIDToName[MAGIC_ATTRIB.magic_adddefense_v] = "adddefense_v";
        mIDToName[MAGIC_ATTRIB.magic_adddefense_p] = "adddefense_p";
        mIDToName[MAGIC_ATTRIB.magic_fatallystrikeenhance_p] = "fatallystrikeenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_lifepotion_v] = "lifepotion_v";
        mIDToName[MAGIC_ATTRIB.magic_manapotion_v] = "manapotion_v";
        mIDToName[MAGIC_ATTRIB.magic_attackratingenhance_v] = "attackratingenhance_v";
        mIDToName[MAGIC_ATTRIB.magic_attackratingenhance_p] = "attackratingenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_addphysicsmagic_v] = "addphysicsmagic_v";
        mIDToName[MAGIC_ATTRIB.magic_addcoldmagic_v] = "addcoldmagic_v";
        mIDToName[MAGIC_ATTRIB.magic_addfiremagic_v] = "addfiremagic_v";
        mIDToName[MAGIC_ATTRIB.magic_addlightingmagic_v] = "addlightingmagic_v";
        mIDToName[MAGIC_ATTRIB.magic_addpoisonmagic_v] = "addpoisonmagic_v";
        mIDToName[MAGIC_ATTRIB.magic_statusimmunity_b] = "statusimmunity_b";
        mIDToName[MAGIC_ATTRIB.magic_expenhance_v] = "expenhance_v";
        mIDToName[MAGIC_ATTRIB.magic_expenhance_p] = "expenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_add120skillexpenhance_p] = "add120skillexpenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_seriesres_p] = "seriesres_p";
        mIDToName[MAGIC_ATTRIB.magic_seriesconquar_r] = "seriesconquar_r";
        mIDToName[MAGIC_ATTRIB.magic_seriesenhance_r] = "seriesenhance_r";
        mIDToName[MAGIC_ATTRIB.magic_createnpc] = "createnpc";
        mIDToName[MAGIC_ATTRIB.magic_autoattacknpc] = "autoattacknpc";
        mIDToName[MAGIC_ATTRIB.magic_dynamicmagicshield_v] = "dynamicmagicshield_v";
        mIDToName[MAGIC_ATTRIB.magic_nomovespeed] = "nomovespeed";
        mIDToName[MAGIC_ATTRIB.magic_changefeature1] = "changefeature1";
        mIDToName[MAGIC_ATTRIB.magic_changefeature2] = "changefeature2";
        mIDToName[MAGIC_ATTRIB.magic_forbidskill] = "forbidskill";
        mIDToName[MAGIC_ATTRIB.magic_forbidjump] = "forbidjump";
        mIDToName[MAGIC_ATTRIB.magic_forbidride] = "forbidride";
        mIDToName[MAGIC_ATTRIB.magic_enablefly] = "enablefly";
        mIDToName[MAGIC_ATTRIB.magic_stealfeature] = "stealfeature";
        mIDToName[MAGIC_ATTRIB.magic_addstealfeatureskill] = "addstealfeatureskill";
        mIDToName[MAGIC_ATTRIB.magic_lucky_v_partner] = "lucky_v_partner";
        mIDToName[MAGIC_ATTRIB.magic_deadlystrikedamageenhance_p] = "deadlystrikedamageenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_deadlystrikedamageenhance] = "deadlystrikedamageenhance";
        mIDToName[MAGIC_ATTRIB.magic_listen_msg] = "listen_msg";
        mIDToName[MAGIC_ATTRIB.magic_nothing] = "magic_nothing";
        mIDToName[MAGIC_ATTRIB.magic_lifereplenish_p] = "lifereplenish_p";
        mIDToName[MAGIC_ATTRIB.magic_manareplenish_p] = "manareplenish_p";
        mIDToName[MAGIC_ATTRIB.magic_returnskill_p] = "returnskill_p";
        mIDToName[MAGIC_ATTRIB.magic_poisondamagereturn_v] = "poisondamagereturn_v";
        mIDToName[MAGIC_ATTRIB.magic_poisondamagereturn_p] = "poisondamagereturn_p";
        mIDToName[MAGIC_ATTRIB.magic_autoskill] = "autoskill";
        mIDToName[MAGIC_ATTRIB.magic_hide] = "hide";
        mIDToName[MAGIC_ATTRIB.magic_poison2decmana_p] = "poison2decmana_p";
        mIDToName[MAGIC_ATTRIB.magic_staticmagicshield_v] = "staticmagicshield_v";
        mIDToName[MAGIC_ATTRIB.magic_staticmagicshieldmax_p] = "staticmagicshieldmax_p";
        mIDToName[MAGIC_ATTRIB.magic_staticmagicshieldcur_p] = "staticmagicshieldcur_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_all_resist] = "damage_all_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_physics_resist] = "damage_physics_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_poison_resist] = "damage_poison_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_cold_resist] = "damage_cold_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_fire_resist] = "damage_fire_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_light_resist] = "damage_light_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_series_resist] = "damage_series_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_gold_resist] = "damage_gold_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_wood_resist] = "damage_wood_resist";
        mIDToName[MAGIC_ATTRIB.magic_damage_physics_receive_p] = "damage_physics_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_poison_receive_p] = "damage_poison_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_cold_receive_p] = "damage_cold_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_fire_receive_p] = "damage_fire_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_light_receive_p] = "damage_light_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_damage_return_receive_p] = "damage_return_receive_p";
        mIDToName[MAGIC_ATTRIB.magic_prop_invincibility] = "prop_invincibility";
        mIDToName[MAGIC_ATTRIB.magic_manareplenish_p] = "manareplenish_p";
        mIDToName[MAGIC_ATTRIB.magic_revive] = "revive";
        mIDToName[MAGIC_ATTRIB.magic_ignoreskill] = "ignoreskill";
        mIDToName[MAGIC_ATTRIB.magic_ignoreinitiative] = "ignoreinitiative";
        mIDToName[MAGIC_ATTRIB.magic_prop_showhide] = "prop_showhide";
        mIDToName[MAGIC_ATTRIB.magic_prop_ignoretrap] = "prop_ignoretrap";
        mIDToName[MAGIC_ATTRIB.magic_suddendeath] = "suddendeath";
        mIDToName[MAGIC_ATTRIB.magic_infectcurse] = "infectcurse";
        mIDToName[MAGIC_ATTRIB.magic_infectpoison] = "infectpoison";
        mIDToName[MAGIC_ATTRIB.magic_ignoredefenseenhance_v] = "ignoredefenseenhance_v";
        mIDToName[MAGIC_ATTRIB.magic_ignoredefenseenhance_p] = "ignoredefenseenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_expxiuwei_v] = "expxiuwei_v";
        mIDToName[MAGIC_ATTRIB.magic_setblurstate] = "movewithshadow";
        mIDToName[MAGIC_ATTRIB.magic_lifegrow_v] = "lifegrow_v";
        mIDToName[MAGIC_ATTRIB.magic_managrow_v] = "managrow_v";
        mIDToName[MAGIC_ATTRIB.magic_staminagrow_v] = "staminagrow_v";
        mIDToName[MAGIC_ATTRIB.magic_addexpshare] = "addexpshare";
        mIDToName[MAGIC_ATTRIB.magic_subexplose] = "subexplose";
        mIDToName[MAGIC_ATTRIB.magic_ignoreattackontime] = "ignoreattackontime";
        mIDToName[MAGIC_ATTRIB.magic_poisontimeenhance_p] = "poisontimeenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_protected] = "protected";
        mIDToName[MAGIC_ATTRIB.magic_removestate] = "removestate";
        mIDToName[MAGIC_ATTRIB.magic_removeshield] = "removeshield";
        mIDToName[MAGIC_ATTRIB.magic_skilldamageptrim] = "skilldamageptrim";
        mIDToName[MAGIC_ATTRIB.magic_defencedeadlystrikedamagetrim] = "defencedeadlystrikedamagetrim";
        mIDToName[MAGIC_ATTRIB.magic_defencedeadlystrikedamagetrim_p] = "defencedeadlystrikedamagetrim_p";
        mIDToName[MAGIC_ATTRIB.magic_defencedeadlystrike] = "defencedeadlystrike";
        mIDToName[MAGIC_ATTRIB.magic_defencedeadlystrike_p] = "defencedeadlystrike_p";
        mIDToName[MAGIC_ATTRIB.magic_seriesenhance] = "seriesenhance";
        mIDToName[MAGIC_ATTRIB.magic_seriesabate] = "seriesabate";
        mIDToName[MAGIC_ATTRIB.magic_weaponbasedamagetrim] = "weaponbasedamagetrim";
        mIDToName[MAGIC_ATTRIB.magic_posionweaken] = "posionweaken";
        mIDToName[MAGIC_ATTRIB.magic_skillselfdamagetrim] = "skillselfdamagetrim";
        mIDToName[MAGIC_ATTRIB.magic_skillexpaddtion_p] = "skillexpaddtionp";
        mIDToName[MAGIC_ATTRIB.magic_allseriesstateresisttime] = "allseriesstateresisttime";
        mIDToName[MAGIC_ATTRIB.magic_allseriesstateresistrate] = "allseriesstateresistrate";
        mIDToName[MAGIC_ATTRIB.magic_allseriesstateattacktime] = "allseriesstateattacktime";
        mIDToName[MAGIC_ATTRIB.magic_allseriesstateattackrate] = "allseriesstateattackrate";
        mIDToName[MAGIC_ATTRIB.magic_allspecialstateresisttime] = "allspecialstateresisttime";
        mIDToName[MAGIC_ATTRIB.magic_allspecialstateresistrate] = "allspecialstateresistrate";
        mIDToName[MAGIC_ATTRIB.magic_domainchangeself] = "domainchangeself";
        mIDToName[MAGIC_ATTRIB.magic_adddomainskill1] = "adddomainskill1";
        mIDToName[MAGIC_ATTRIB.magic_adddomainskill2] = "adddomainskill2";
        mIDToName[MAGIC_ATTRIB.magic_adddomainskill3] = "adddomainskill3";
        mIDToName[MAGIC_ATTRIB.magic_adddomainskill4] = "adddomainskill4";
        mIDToName[MAGIC_ATTRIB.magic_adddomainskill5] = "adddomainskill5";
        mIDToName[MAGIC_ATTRIB.magic_stealskillstate] = "stealskillstate";
        mIDToName[MAGIC_ATTRIB.magic_wastemanap] = "wastemanap";
        mIDToName[MAGIC_ATTRIB.magic_addenchant] = "addenchant";
        mIDToName[MAGIC_ATTRIB.magic_expxianlin_v] = "expxianlin_v";
        mIDToName[MAGIC_ATTRIB.magic_normal_end] = "normal_end";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_begin] = "damage_begin";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_attackrating_v] = "attackrating_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_attackrating_p] = "attackrating_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_ignoredefense_v] = "ignoredefense_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_ignoredefense_p] = "ignoredefense_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_physicsenhance_v] = "physicsenhance_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_golddamage_v] = "golddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_wooddamage_v] = "wooddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_colddamage_v] = "colddamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_firedamage_v] = "firedamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_lightingdamage_v] = "lightingdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_poisondamage_v] = "poisondamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_magicdamage_v] = "magicdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_physicsenhance_p] = "physicsenhance_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_steallife_p] = "steallife_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_stealmana_p] = "stealmana_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_stealstamina_p] = "stealstamina_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_fatallystrike_p] = "fatallystrike_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_seriesdamage_r] = "seriesdamage_r";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_physicsdamage_v] = "physicsdamage_v";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_angerdamage_p] = "angerdamage_p";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_stealstate] = "stealstate";
        mIDToName[MAGIC_ATTRIB.magic_trice_eff_damage_end] = "damage_end";
        mIDToName[MAGIC_ATTRIB.magic_skill_begin] = "skill_begin";
        mIDToName[MAGIC_ATTRIB.magic_skill_cost_v] = "skill_cost_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_costtype_v] = "skill_costtype_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_mintimepercast_v] = "skill_mintimepercast_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_missilenum_v] = "skill_missilenum_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_missilesform_v] = "skill_missilesform_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_param1_v] = "skill_param1_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_param2_v] = "skill_param2_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_skillexp_v] = "skill_skillexp_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_waittime] = "skill_waittime";
        mIDToName[MAGIC_ATTRIB.magic_skill_statetime] = "skill_statetime";
        mIDToName[MAGIC_ATTRIB.magic_skill_mintimepercastonhorse_v] = "skill_mintimepercastonhorse_v";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill] = "skill_appendskill";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill2] = "skill_appendskill2";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill3] = "skill_appendskill3";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill4] = "skill_appendskill4";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill5] = "skill_appendskill5";
        mIDToName[MAGIC_ATTRIB.magic_skill_appendskill6] = "skill_appendskill6";
        mIDToName[MAGIC_ATTRIB.magic_skill_eventskilllevel] = "skill_eventskilllevel";
        mIDToName[MAGIC_ATTRIB.magic_skill_deadlystrike_r] = "skill_deadlystrike_r";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage1] = "skill_addskilldamage1";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage2] = "skill_addskilldamage2";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage3] = "skill_addskilldamage3";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage4] = "skill_addskilldamage4";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage5] = "skill_addskilldamage5";
        mIDToName[MAGIC_ATTRIB.magic_skill_addskilldamage6] = "skill_addskilldamage6";
        mIDToName[MAGIC_ATTRIB.magic_skill_attackradius] = "skill_attackradius";
        mIDToName[MAGIC_ATTRIB.magic_skill_startevent] = "skill_startevent";
        mIDToName[MAGIC_ATTRIB.magic_skill_flyevent] = "skill_flyevent";
        mIDToName[MAGIC_ATTRIB.magic_skill_collideevent] = "skill_collideevent";
        mIDToName[MAGIC_ATTRIB.magic_skill_vanishedevent] = "skill_vanishedevent";
        mIDToName[MAGIC_ATTRIB.magic_skill_showevent] = "skill_showevent";
        mIDToName[MAGIC_ATTRIB.magic_skill_shotnumber] = "skill_shotnumber";
        mIDToName[MAGIC_ATTRIB.magic_skill_maxmissile] = "skill_maxmissile";
        mIDToName[MAGIC_ATTRIB.magic_skilldamage_p] = "skilldamage_p";
        mIDToName[MAGIC_ATTRIB.magic_appenddamage_p] = "appenddamage_p";
        mIDToName[MAGIC_ATTRIB.magic_curlife2damage_p] = "curlife2damage_p";
        mIDToName[MAGIC_ATTRIB.magic_maxlife2damage_p] = "maxlife2damage_p";
        mIDToName[MAGIC_ATTRIB.magic_skill_end] = "skill_end";
        mIDToName[MAGIC_ATTRIB.magic_missile_begin] = "missile_begin";
        mIDToName[MAGIC_ATTRIB.magic_missile_movekind_v] = "missile_movekind_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_speed_v] = "missile_speed_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_lifetime_v] = "missile_lifetime_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_height_v] = "missile_height_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_damagerange_v] = "missile_damagerange_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_radius_v] = "missile_radius_v";
        mIDToName[MAGIC_ATTRIB.magic_missile_missrate] = "missile_missrate";
        mIDToName[MAGIC_ATTRIB.magic_missile_hitcount] = "missile_hitcount";
        mIDToName[MAGIC_ATTRIB.magic_missile_range] = "missile_range";
        mIDToName[MAGIC_ATTRIB.magic_missile_dmginterval] = "missile_dmginterval";
        mIDToName[MAGIC_ATTRIB.magic_missile_zspeed] = "missile_zspeed";
        mIDToName[MAGIC_ATTRIB.magic_missile_ablility] = "missile_ablility";
        mIDToName[MAGIC_ATTRIB.magic_missile_param] = "missile_param";
        mIDToName[MAGIC_ATTRIB.magic_missile_drag] = "missile_drag";
        mIDToName[MAGIC_ATTRIB.magic_missile_callnpc] = "missile_callnpc";
        mIDToName[MAGIC_ATTRIB.magic_missile_random] = "missile_random";
        mIDToName[MAGIC_ATTRIB.magic_missile_end] = "missile_end";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent] = "addskilldamagep";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent2] = "addskilldamagep2";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent3] = "addskilldamagep3";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent4] = "addskilldamagep4";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent5] = "addskilldamagep5";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_adddamagepercent6] = "addskilldamagep6";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addhidetime] = "addskillhidetime";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_decreasepercasttime] = "decreaseskillcasttime";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addallskilllevel] = "addskilllevel";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange] = "addmissilerange";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange2] = "addmissilerange2";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange3] = "addmissilerange3";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange4] = "addmissilerange4";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange5] = "addmissilerange5";
        mIDToName[MAGIC_ATTRIB.magic_missileaaddition_addrange6] = "addmissilerange6";
        mIDToName[MAGIC_ATTRIB.magic_ignoreattack] = "ignoreattack";
        mIDToName[MAGIC_ATTRIB.magic_damage_added] = "npcdamageadded";
        mIDToName[MAGIC_ATTRIB.magic_seriesstate_added] = "seriesstate_added";
        mIDToName[MAGIC_ATTRIB.magic_locked] = "locked_state";
        mIDToName[MAGIC_ATTRIB.magic_no_slaughter] = "no_slaughter";
        mIDToName[MAGIC_ATTRIB.magic_ignoreresist_p] = "ignoreresist_p";
        mIDToName[MAGIC_ATTRIB.magic_defense_state] = "defense_state";
        mIDToName[MAGIC_ATTRIB.magic_hide_all] = "hide_all";
        mIDToName[MAGIC_ATTRIB.magic_clearcd] = "clear_cd";
        mIDToName[MAGIC_ATTRIB.magic_rdclifewithdis] = "rdclifewithdis";
        mIDToName[MAGIC_ATTRIB.magic_runattackmany] = "runattack_many";
        mIDToName[MAGIC_ATTRIB.magic_addedwithenemycount] = "addedwith_enemycount";
        mIDToName[MAGIC_ATTRIB.magic_runattack_damageadded] = "runattack_damageadded";
        mIDToName[MAGIC_ATTRIB.magic_attackenhancebycostmana_p] = "attackenhancebycostmana_p";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed1] = "addmissilespeed1";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed2] = "addmissilespeed2";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed3] = "addmissilespeed3";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed4] = "addmissilespeed4";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed5] = "addmissilespeed5";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed6] = "addmissilespeed6";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilespeed7] = "addmissilespeed7";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilethroughrate] = "addmissilethroughrate";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addpowerwhencol] = "addpowerwhencol";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addrangewhencol] = "addrangewhencol";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addstartskill] = "addstartskill";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_decautoskillcdtime] = "decautoskillcdtime";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmissilenum] = "addmissilenum";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addflyskill] = "addflyskill";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addvanishskill] = "addvanishskill";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_addmagicbydist] = "addmagicbydist";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_superpose_magic] = "superposemagic";
        mIDToName[MAGIC_ATTRIB.magic_skilladdition_keephide] = "keephide";
        mIDToName[MAGIC_ATTRIB.magic_ignore_debuff] = "ignoredebuff";
        mIDToName[MAGIC_ATTRIB.magic_amplify_damage] = "amplifydamage";
        mIDToName[MAGIC_ATTRIB.magic_coerce_damage] = "coercedamage";
        mIDToName[MAGIC_ATTRIB.magic_temp_partner] = "temp_partner";
        mIDToName[MAGIC_ATTRIB.magic_amplify_player_damage] = "amplifyplayerdamage";
        mIDToName[MAGIC_ATTRIB.magic_amplify_monster_damage] = "amplifymonsterdamage";
        mIDToName[MAGIC_ATTRIB.magic_defence_player_damage] = "defenceplayerdamage";
        mIDToName[MAGIC_ATTRIB.magic_defence_monster_damage] = "defencemonsterdamage";
        mIDToName[MAGIC_ATTRIB.magic_change_scale] = "change_scale";
        mIDToName[MAGIC_ATTRIB.magic_ignoreskillbydist] = "ignoreskillbydist";
        mIDToName[MAGIC_ATTRIB.magic_decreasecd] = "decreasecd";
        mIDToName[MAGIC_ATTRIB.magic_decreasecd1] = "decreasecd1";
        mIDToName[MAGIC_ATTRIB.magic_decreasecd2] = "decreasecd2";
        mIDToName[MAGIC_ATTRIB.magic_ignoreresist_v] = "ignoreresist_v";
        mIDToName[MAGIC_ATTRIB.magic_change_part_feature] = "ChangePartFeature";
        mIDToName[MAGIC_ATTRIB.magic_equip_active_all_ornament] = "active_all_ornament";
        mIDToName[MAGIC_ATTRIB.magic_equip_active_suit] = "active_suit";
        mIDToName[MAGIC_ATTRIB.magic_equip_active_end] = "active_and";
        mIDToName[MAGIC_ATTRIB.magic_ride] = "ride";
        mIDToName[MAGIC_ATTRIB.magic_angertime] = "angertime";
        mIDToName[MAGIC_ATTRIB.magic_angerdelta] = "angerdelta";
        mIDToName[MAGIC_ATTRIB.magic_replenishanger] = "replenishanger";
        mIDToName[MAGIC_ATTRIB.magic_end] = "magic_end";

        // Each call adds nine consecutive IDs, and the base values are ten apart. For example,
        // state_hurt takes 513 to 521, leaving 522 unassigned before state_weak starts at 523.
        // These integers are cast straight to MAGIC_ATTRIB inside AddDesc, so no enum name checks
        // them.
        AddDesc("state_hurt", 513);
        AddDesc("state_weak", 523);
        AddDesc("state_slowall", 533);
        AddDesc("state_burn", 543);
        AddDesc("state_stun", 553);
        AddDesc("state_fixed", 563);
        AddDesc("state_palsy", 573);
        AddDesc("state_slowrun", 583);
        AddDesc("state_freeze", 593);
        AddDesc("state_confuse", 603);
        AddDesc("state_knock", 613);
        AddDesc("state_drag", 623);
        AddDesc("state_silence", 633);
        AddDesc("state_zhican", 643);
        AddDesc("state_float", 653);

        // Copies every pair into the name-to-ID table, including the generated state names, so
        // names read from data files resolve in both directions.
        foreach (var kvp in mIDToName)
        {
            mNameToID[kvp.Value] = kvp.Key;
        }
    }

    /// <summary>
    /// Gives ID begin+i the name base plus postfix[i]. It therefore covers begin through begin+8
    /// and overwrites any entry already stored at those IDs. For example, AddDesc("state_stun",
    /// 553) maps 553 to state_stun_attack and 561 to state_stun_ignore.
    /// </summary>
    private static void AddDesc(string pszBaseName, int begin)
    {
        string[] postfix = { "_attack", "_resisttime", "_resistrate", "_attacktime", "_attackrate", "_resisttimerate", "_attacktimerate", "_clear", "_ignore" };
        for (int i = 0; i < postfix.Length; ++i)
        {
            mIDToName[(MAGIC_ATTRIB)(begin + i)] = string.Format("{0}{1}", pszBaseName, postfix[i]);
        }
    }
    /// <summary>
    /// Row 1 is skipped and rows 2 through file.rows are read, with the bound inclusive. Each row
    /// becomes one entry appended to the list for its attribute, so the row's position among that
    /// attribute's rows is its level in GetMagicDes. A second call appends another copy of every
    /// row after the first.
    /// </summary>
    public static void MagicAttLoader(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        for (int i = 2; i <= file.rows; i++)
        {
            BASICPROP_MAGICATTRIB info = new BASICPROP_MAGICATTRIB();
            info.szDisplayName = file.GetString(i, "Name");
            info.nLevel = file.GetInteger(i, "Level");
            // Any nonzero IsDarkness value counts as true, not just 1.
            info.bDarkness = file.GetInteger(i, "IsDarkness") == 0 ? false : true;
            info.nSeries = file.GetInteger(i, "Series");
            info.szWeaponSeries = file.GetString(i, "WeaponSeries");
            info.nValue = file.GetInteger(i, "ItemValue");
            
            // Exactly three ranges are allocated. GetRecommendMagicAttribs relies on this when it
            // copies three values.
            info.sMA = new ItemSetting.BPT_ATTR();    
            info.sMA.aryRange = new ItemSetting.BPT_RANGE[3];
            // The MagicName text is converted through the reverse name table. The resulting ID is
            // both stored in the entry and used as the mMagicDes key below.
            info.sMA.nAttrib = (int)GetIdFormString(file.GetString(i, "MagicName"));

            // Reads columns MA1Min/MA1Max through MA3Min/MA3Max. For j = 0 the format gives
            // "MA1Min".
            for (int j = 0; j < 3; ++j)
            {
                info.sMA.aryRange[j].nMin = file.GetInteger(i, string.Format("MA{0}Min", j + 1));
                info.sMA.aryRange[j].nMax = file.GetInteger(i, string.Format("MA{0}Max", j + 1));
            }
            // The list for an attribute is created on its first row and reused for later rows,
            // which keeps rows in file order.
            List<BASICPROP_MAGICATTRIB> theList = null;
            if (false == mMagicDes.TryGetValue((MAGIC_ATTRIB)info.sMA.nAttrib, out theList))
            {
                theList = new List<BASICPROP_MAGICATTRIB>();
                mMagicDes[(MAGIC_ATTRIB)info.sMA.nAttrib] = theList;
            }
            theList.Add(info);
        }
    }

    /// <summary>
    /// lvl is 1-based, and valid values run from 1 to the list count. With five rows, lvl 5 returns
    /// index 4, while lvl 0 or lvl 6 returns null. ContainsKey is tested first so the indexer never
    /// throws on a missing attribute.
    /// </summary>
    public static BASICPROP_MAGICATTRIB GetMagicDes(MAGIC_ATTRIB magic, int lvl)
    {
        if (mMagicDes.ContainsKey(magic)
            && mMagicDes[magic].Count >= lvl
            && lvl > 0)
        {
            return mMagicDes[magic][lvl - 1];
        }
        return null;
    }

    /// <summary>
    /// Keeps only rows with a nonzero recommend ID and a magic name that resolves to an ID above
    /// zero. Each kept row is grouped under its nId as a packed value. All lists are sorted once
    /// every row has been added, so repeated calls merge new rows into the same sorted lists.
    /// </summary>
    public static void AttribTypeLoader(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        for (int i = 2; i <= file.rows; i++)
        {
            // The third argument 0 is passed as a default, and a zero recommend ID means the row
            // is skipped.
            int nRecommendId = file.GetInteger(i, "nRecommendId", 0);
            if (nRecommendId == 0)
                continue;
            string szMagicName = file.GetString(i, "szMagicName");
            int nMagicId = (int)GetIdFormString(szMagicName);
            if (nMagicId <= 0)
                continue;
            int nTypeId = file.GetInteger(i, "nId");
            List<int> theList = null;
            if (false == mMagicAttTypeInfo.TryGetValue(nTypeId, out theList))
            {
                theList = new List<int>();
                mMagicAttTypeInfo[nTypeId] = theList;
            }
            // Packing places the recommend ID above the magic ID, so the later Sort orders by
            // recommend ID first. For example, recommend 1 with magic 300 gives 65836, and
            // recommend 2 with magic 57 gives 131129, so the first sorts ahead.
            theList.Add(MakeValue(nRecommendId, nMagicId));
        }
        // Sorting happens after the whole file is read, so rows can arrive in any order.
        var enumList = mMagicAttTypeInfo.GetEnumerator();
        while (enumList.MoveNext())
        {
            enumList.Current.Value.Sort();
        }
    }

    /// <summary>
    /// Magic IDs must fit in 16 bits to survive the &amp; 0xFFFF unpacking in
    /// GetRecommendMagicAttribs. A recommend ID of 32768 or more sets the sign bit, making the
    /// value negative, so it sorts ahead of all others.
    /// </summary>
    static int MakeValue(int reconmendId, int magic)
    {
        return (reconmendId << 16) | magic;
    }

    /// <summary>
    /// Row 1 is skipped, as in the other loaders. Rows whose nRight is zero or below are ignored.
    /// For each nId only the largest nLevel is kept. For example, rows for nId 4 with levels 3, 7
    /// and 5 leave 7.
    /// </summary>
    public static void AttribLevelLoader(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        for (int i = 2; i <= file.rows; i++)
        {
            int nIndex = file.GetInteger(i, "nId");
            int nRight = file.GetInteger(i, "nRight");
            if (nRight <= 0)
                continue;
            int nLevel = file.GetInteger(i, "nLevel");
            int nCurrent = 0;
            // When the key is missing, the || short-circuits and the level is stored. When it is
            // present, the stored level is replaced only by a strictly larger one.
            if (false == mMagicAttLvlInfo.TryGetValue(nIndex, out nCurrent)
                || nLevel > nCurrent)
            {
                mMagicAttLvlInfo[nIndex] = nLevel;
            }
        }
    }

    /// <summary>
    /// Both the type list and the level must exist for the given IDs, or an empty list is returned.
    /// The limit counts list positions examined, not entries returned. An entry with no description
    /// at the chosen level still uses up a slot, so fewer than nRANumLimit results can come back. A
    /// limit of zero or below returns an empty list.
    /// </summary>
    public static List<RandomMaSet> GetRecommendMagicAttribs(int nRATypeID, int nRALevelID, int nRANumLimit)
    {
        List<RandomMaSet> outList = new List<RandomMaSet>();
        List<int> theList = null;
        int nLvl = 0;
        if(mMagicAttTypeInfo.TryGetValue(nRATypeID, out theList) 
            && mMagicAttLvlInfo.TryGetValue(nRALevelID, out nLvl))
        {
            for(int i=0;i<theList.Count; ++i)
            {
                if (i >= nRANumLimit)
                    break;
                // Masking the low 16 bits undoes MakeValue and drops the recommend ID, which only
                // affected the sort order.
                MAGIC_ATTRIB magic = (MAGIC_ATTRIB)(theList[i] & 0xFFFF);
                // nLvl is the highest level recorded for nRALevelID, used as the 1-based position
                // into this attribute's rows.
                var desc = GetMagicDes(magic, nLvl);
                if (null == desc)
                    continue;

                RandomMaSet sRMA = new RandomMaSet();
                sRMA.bActive = true;
                sRMA.bVisible = true;
                // The level stored is the level-table value, not the Level column of the matched
                // row.
                sRMA.nLvl = nLvl;

                sRMA.sMagicAttrib = new MagicAttrib();
                sRMA.sMagicAttrib.attribType = magic;
                sRMA.sMagicAttrib.value = new int[3];
                // The value array has three slots to match the three ranges that MagicAttLoader
                // allocates.
                for (int j = 0; j < sRMA.sMagicAttrib.value.Length; j++)
                {
                    // Every slot takes the top of its range, so a recommended set always shows the
                    // maximum roll for that level.
                    sRMA.sMagicAttrib.value[j] = desc.sMA.aryRange[j].nMax;
                }
                outList.Add(sRMA);
            }
        }
        return outList;
    }
}
