/*
 * Turns relation strings from configuration into RelationType values through a lookup dictionary
 * built in the constructor; CampManager's loaders use the shared Instance.
 */
using System.Collections.Generic;

public class CharacterRelation
{
    public static readonly CharacterRelation Instance = new CharacterRelation();

    public enum RelationType
    {
        Unknown = -1,
        Neutral,
        Friendly,
        Hostile,
    }

    private Dictionary<string, RelationType> mDicStr2RelationType = new Dictionary<string, RelationType>();

    public CharacterRelation()
    {
        // The literal "Unknown" also maps to Unknown, so the loaders reject it exactly as they
        // reject an unrecognized string.
        mDicStr2RelationType["Unknown"] = RelationType.Unknown;
        mDicStr2RelationType["Neutral"] = RelationType.Neutral;
        mDicStr2RelationType["Friendly"] = RelationType.Friendly;
        mDicStr2RelationType["Hostile"] = RelationType.Hostile;
    }

    // cr: character relation
    public RelationType ParseCharacterRelation(string cr)
    {
        if( mDicStr2RelationType.ContainsKey(cr) )
            return mDicStr2RelationType[cr];

        return RelationType.Unknown;
    }

}
