/// <summary>
/// Camera shake modes: none, always, or only on hit.
/// </summary>
public enum eCamShakeType
{
    None = 0,
    Always = 1,
    OnlyHit = 2,
};
