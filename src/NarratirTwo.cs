using System;

/// <summary>
/// One line of a cut scene's second narration (旁白二), shown by the same narrator panel as
/// Narratir: the text and how fast it is typed out, in characters a second.
/// </summary>
[Serializable]
public class NarratirTwo
{
    public string content;
    public float speed;
}
