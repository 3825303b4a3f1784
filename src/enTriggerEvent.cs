
/// <summary>
/// Explicit values from 0 to 24, so a new event takes 25.
/// </summary>
public enum enTriggerEvent
{
    ete_none = 0,
    ete_open_ui = 1,                // 打开界面
    ete_open_system = 2,            // 打开系统
    ete_create_system = 3,          // 创建系统
    ete_play_cg = 4,                // 播放动画
    ete_open_subsystem = 5,         // 打开系统的子系统
    ete_system_step = 6,            // 系统开启步骤变量
    ete_open_ui_within_city = 7,    // 打开界面需要在城市内
    ete_play_guide = 8,             // 播放引导
    ete_open_subui = 9,             // 打开子界面
    ete_notice_learn_skill = 10,    // 提示学习技能
    ete_notice_equip_item = 11,     // 提示装备道具
    ete_dungeon = 12,               // 副本
    ete_ibshop = 13,                // 商店
    ete_obtain_res = 14,            // 获得资源
    ete_obtain_type = 15,           // 获得类型
    ete_strength_part = 16,         // 强化部位
    ete_guide_notice = 17,          // 引导提示
    ete_dungeonmap = 18,            // 副本地图
    ete_upgrade_part = 19,          // 升级部位
    ete_ronglian_part = 20,         // 强度部位
    ete_chuancheng_part = 21,       // 传承部位
    ete_inlay_part = 22,            // 镶嵌部位
    ete_hero_dropitem = 23,         // 英雄碎片掉落
    ete_show_mainui_menu = 24,      // 显示主界面菜单
}
