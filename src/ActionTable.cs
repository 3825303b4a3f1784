/*
 * Static registry that maps an action type name to the factory for that action's node and editor
 * class. The static constructor builds every factory once and stores each one under its GetName
 * value, and GetFactory looks factories up by that string.
 */
using System.Collections.Generic;

/// <summary>
/// ActionType和IAction类的映射表
/// </summary>
public static class ActionTable
{
    static ActionTable()
    {
        // A new action type must be listed here, or GetFactory returns null for its name. The
        // order of entries matters only when names repeat.
        ActionNodeFactoryBase[] factories =
        {

            new ActionNodeFactory<ActionNodeWait, ActionWait>(),
            new ActionNodeFactory<ActionNodePlayAnim, ActionPlayAnim>(),
            new ActionNodeFactory<ActionNodeBeginAction, ActionBeginAction>(),
            new ActionNodeFactory<ActionNodeMoveActor, ActionMoveActor>(),
            new ActionNodeFactory<ActionNodeWrapActor, ActionWrapActor>(),
            new ActionNodeFactory<ActionNodeActorAnim, ActionActorAnim>(),
            new ActionNodeFactory<ActionNodePlayVfx, ActionPlayVfx>(),
            new ActionNodeFactory<ActionNodeEndCutScene, ActionEndCutScene>(),
            new ActionNodeFactory<ActionSetTimeScalarNode, ActionSetTimeScalar>(),
            new ActionNodeFactory<ActionAnimatorParamNode, ActionAnimatorParam>(),
            new ActionNodeFactory<ActionActorToObjectNode, ActionActorToObject>(),
            new ActionNodeFactory<ActionSetCurrCameraNode, ActionSetCurrCamera>(),
            new ActionNodeFactory<ActionKillActorNode, ActionKillActor>(),
            new ActionNodeFactory<ActionDoDialogNode,ActionDoDialog>(),
            new ActionNodeFactory<ActionFadeInAndOutNode,ActionFadeInAndOut>(),
            new ActionNodeFactory<ActionBGMNode,ActionBGM>(),
            new ActionNodeFactory<ActionPlaySoundNode,ActionPlaySound>(),
            new ActionNodeFactory<ActionShakeCamNode,ActionShakeCam>(),
            new ActionNodeFactory<ActionHideCutSceneUINode, ActionHideCutSceneUI>(),
            new ActionNodeFactory<ActionDisplayBossUINode, ActionDisplayBossUI>(),
            new ActionNodeFactory<ActionNodeActorHideAndShow, ActionActorHideAndShow>(),
            new ActionNodeFactory<ActionPlayPreBGMNode, ActionPlayPreBGM>(),
            new ActionNodeFactory<ActionPlayCGNode,ActionPlayCG>(),
            new ActionNodeFactory<ActionDisplayNarratorNode,ActionDisplayNarratorUI>(),
            new ActionNodeFactory<ActionDisplayNarratorNodeTwo,ActionDisplayNarratorUITwo>(),
        };
        RegFactories(factories);
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public static ActionNodeFactoryBase GetFactory(string typeName)
    {
        ActionNodeFactoryBase factory = null;
        if(_mFactories.TryGetValue(typeName, out factory))
        {
            return factory;
        }
        return null;
    }

    private static void RegFactories(ActionNodeFactoryBase[] factories)
    {
        // Builds a fresh dictionary on each call. When two factories share a name, the later one
        // in the array replaces the earlier one.
        _mFactories = new Dictionary<string, ActionNodeFactoryBase>();
        for (int i = 0; i != factories.Length; ++i)
        {
            _mFactories[factories[i].GetName()] = factories[i];
        }
    }

    /// <summary>
    /// Filled by the static constructor, which runs before GetFactory can first execute.
    /// </summary>
    private static Dictionary<string, ActionNodeFactoryBase> _mFactories;
}
