using UnityEngine;

/// <summary>
/// Types the text of its label out a few characters at a time (colour tags such as [00ff00] and
/// [-] appear whole). It takes itself off the label when the whole text shows, so while it is on
/// the label a line is still being typed.
/// </summary>
public class TypeWriterEffectEx : MonoBehaviour
{
    public int charsPerSecond = 20;

    UILabel mLabel;
    string mFullText = string.Empty;
    int mOffset;
    float mNextChar;

    /// <summary>The whole text to type; setting it starts typing it from the beginning.</summary>
    public string text
    {
        get { return mFullText; }
        set
        {
            mFullText = value ?? string.Empty;
            mOffset = 0;
            mNextChar = 0f;
            Label.text = string.Empty;
        }
    }

    UILabel Label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = GetComponent<UILabel>();
            }
            return mLabel;
        }
    }

    void Update()
    {
        if (mOffset >= mFullText.Length)
        {
            FinishTypewriter();
            return;
        }
        if (Time.time < mNextChar)
        {
            return;
        }
        mNextChar = Time.time + 1f / Mathf.Max(1, charsPerSecond);
        // A tag is shown whole with the character after it.
        while (mOffset < mFullText.Length && mFullText[mOffset] == '[')
        {
            int close = mFullText.IndexOf(']', mOffset);
            if (close < 0)
            {
                break;
            }
            mOffset = close + 1;
        }
        mOffset = Mathf.Min(mOffset + 1, mFullText.Length);
        Label.text = mFullText.Substring(0, mOffset);
    }

    /// <summary>Shows the whole text at once and takes the typewriter off the label.</summary>
    public void FinishTypewriter()
    {
        mOffset = mFullText.Length;
        Label.text = mFullText;
        Destroy(this);
    }
}
