/// <summary>
/// Implicit from 0, so the order of members sets each layer's index.
/// </summary>
public enum eActorShaderLayer
{
    basic,        //基础层
    hideEffect,   //原有材质是无效果，将基础层的弄缩小
    depth,        //原有材质是深度图，将基础层弄缩小
    flashColor,   //原有材质是flashColor，上身屏蔽不显示
    fade,
    Shadow,         //角色shader1
    Reflection,        //角色shader3
}
