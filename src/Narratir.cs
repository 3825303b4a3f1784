using System;

/// <summary>
/// One line of a cut scene's narration (旁白), shown by the narrator panel: the text and how fast
/// it is typed out, in characters a second.
/// </summary>
[Serializable]
public class Narratir
{
    public string content;
    public float speed;
}
