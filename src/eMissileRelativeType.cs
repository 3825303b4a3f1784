/// <summary>
/// TYPE_NONE is measured against the camera.
/// </summary>
public enum eMissileRelativeType
{
    TYPE_NONE = 0,   //无相对，相对摄像机  
    TYPE_BORNPOS = 1,   //相对效果出生点 
    TYPE_LAUNCHERPOS = 2,   //相对施放者
    TYPE_TARGETPOS = 3,     //相对目标点
    TYPE_PARENTPOS = 4,     //相对父级
}
