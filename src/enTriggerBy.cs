
/// <summary>
/// Explicit values from 0 to 24, so a new trigger takes 25.
/// </summary>
public enum enTriggerBy
{
    etb_none = 0,
    etb_task = 1,                   // 任务
    etb_level_up = 2,               // 升级
    etb_level_at = 3,               // 等级为
    etb_enter_map = 4,              // 进入某个地图
    etb_task_state = 5,             // 任务状态
    etb_system_opened = 6,          // 系统已打开
    etb_ui_opened = 7,              // 某个界面已打开    
    etb_ui_closed = 8,              // 某个界面已关闭
    etb_item_equiped = 9,           // 某件装备已装备
    etb_button_clicked = 10,        // 某个按钮被点击
    etb_after_seconds = 11,         // 过n秒后
    etb_first_ingame = 12,          // 游戏开始
    etb_system_open_finished = 13,  // 系统开启完毕
    etb_cg_finished = 14,           // CG结束
    etb_mouse_clicked = 15,         // 鼠标点击指定圈子（仅指额外的点击)
    etb_guide_finished = 16,        // 当前引导结束
    etb_obtain_item = 17,           // 获得物品
    etb_first_pass_dungeon = 18,    // 第一次通过副本
    etb_has_item = 19,              // 拥有某个道具
    etb_equiped_item = 20,          // 装备某件装备
    etb_passed_dungeon = 21,        // 通关。
    etb_has_any_item = 22,          // 获得任意物品
    etb_equiped_any_item = 23,      // 获得任意装备
	etb_battle_start_count = 24,	// 战场副本开始倒计时
}
