/// <summary>
/// Sent when a cut scene has ended or was skipped, after MSG_StartPlayCutScene.
/// </summary>
public struct MSG_EndPlayCutScene
{
}
