using System.Collections.Generic;

/// <summary>
/// The guessing game's questions (table "guessgame_question"): each id has its question and four
/// answers to choose from.
/// </summary>
public class GuessGameSetting
{
    public class Question
    {
        public int id;
        public string question;
        public string[] options;
    }

    static Dictionary<int, Question> mQuestions = new Dictionary<int, Question>();

    /// <summary>
    /// Row 1 holds the column names (Id, Question, Option1 to Option4); rows with id 0 are skipped.
    /// </summary>
    public static void Load(byte[] data)
    {
        mQuestions.Clear();
        TabFileEx tab = new TabFileEx(data);
        for (int row = 2; row <= tab.rows; row++)
        {
            Question q = new Question();
            q.id = tab.GetInteger(row, "Id", 0);
            if (q.id == 0) continue;
            q.question = tab.GetString(row, "Question", "");
            q.options = new string[4];
            for (int i = 0; i < q.options.Length; i++)
                q.options[i] = tab.GetString(row, "Option" + (i + 1), "");
            mQuestions[q.id] = q;
        }
    }

    /// <summary>
    /// The question with this id, or null.
    /// </summary>
    public static Question Get(int id)
    {
        Question q;
        mQuestions.TryGetValue(id, out q);
        return q;
    }
}
