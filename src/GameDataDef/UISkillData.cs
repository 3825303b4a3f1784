/*
 * Holds one skill's display data for the UI: id, name, description, icon, required, maximum, base
 * and current levels, and a client type byte.
 */
namespace GameDataDef
{
    public class UISkillData
    {
        public int sklId;
        public string sklName;
        public string staticDesc;
        public string icon;

        //前置技能要求
        
        public int reqLevel;
        public int maxLevel;
        public int baseLevel;
        public int curLevel;

        //客户端技能类型
        public byte clientSklType;
    }
}
