using UnityEngine;

/// <summary>
/// The camp page of the role choice: one toggle a camp (camp id = place + 1, 0 for none chosen).
/// </summary>
public class LoginChooseCamp : MonoBehaviour
{
    public UIToggle[] mCampToggles;

    /// <summary>
    /// Shows the page with the given camp chosen (none when 0 or less).
    /// </summary>
    public void OpenChooseCampPage(sbyte camp)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < mCampToggles.Length; i++)
        {
            mCampToggles[i].value = camp == i + 1;
        }
    }

    /// <summary>
    /// Chooses a camp at random, as the random-camp button says.
    /// </summary>
    public void SelectDefaultCamp()
    {
        if (mCampToggles.Length == 0)
            return;
        int camp = Random.Range(0, mCampToggles.Length);
        for (int i = 0; i < mCampToggles.Length; i++)
        {
            mCampToggles[i].value = i == camp;
        }
    }

    public sbyte GetSelectCampId()
    {
        for (int i = 0; i < mCampToggles.Length; i++)
        {
            if (mCampToggles[i].value)
                return (sbyte)(i + 1);
        }
        return 0;
    }
}
