/*
 * Holds the ability title data of each level, read from two tab tables, and decides whether the
 * local player can rise to the next level. Load must run first: it builds one AbilityTitle per row
 * and keys it by Level in a shared static dictionary. LoadMagic then appends attribute rows to the
 * entry of their level. Get and AbTitleCanUp read that dictionary, the latter comparing the next
 * level's battle point floor and material costs with the player.
 */
using UnityEngine;
using Networking;
using System.Collections.Generic;
using System;

public class AbilityTitle
{
    public struct EnhMat
    {
        public ItemIndex index;
        /// <summary>
        /// How many of this item the bag must hold to reach the level.
        /// </summary>
        public int cost;
    }
    
    public int lv;
    public int nextLv;
    public string Titleicon;
    public string title;
    /// <summary>
    /// Battle points needed for this level; AbTitleCanUp compares it with Player.me.curBattlePoint.
    /// </summary>
    public int minPoint;
    public EnhMat[] enhMatrial;
    public int addPoint;
    public Color topColor;
    public Color bottomColor;
    public Color outlineColor;
    public Color descBgColor;
    public Vector2 bgSizeOffset;

    /// <summary>
    /// Filled only by LoadMagic, one attribute per row of its table at this level; empty until
    /// then.
    /// </summary>
    public List<MagicAttrib> basicProData;
    
    public AbilityTitle()
    {
        basicProData = new List<MagicAttrib>();
    }
}

public class AbilityTitleMgr
{
    /// <summary>
    /// Keyed by level; a later row of the same level replaces the earlier one.
    /// </summary>
    static Dictionary<int, AbilityTitle> _mDict = new Dictionary<int, AbilityTitle>();

    public static void Load(byte[] bytes)
    {
        TabFileEx te = new TabFileEx(bytes);
        int rows = te.GetHeight();
        // Rows are read from row 2 up to the height inclusive.
        for (int i = 2; i <= rows ; i++ )
        {
            AbilityTitle  curAB = new AbilityTitle();

            curAB.lv = te.GetInteger(i, "Level", 1);
            curAB.nextLv = curAB.lv + 1;
            curAB.title = te.GetString(i, "Title", "");
            curAB.minPoint = te.GetInteger(i, "MinPoint", 0);
            curAB.Titleicon = te.GetString(i, "Titleicon", "");
            int count = te.GetInteger(i, "MaterialCnt", 0);
            curAB.enhMatrial = new AbilityTitle.EnhMat[count];

            for (int j = 0; j < count; j++ )
            {
                // Each MaterialN column, N from 1 to MaterialCnt, holds
                // "genre,detailType,particular,level,cost".
                string macStr = te.GetString(i, string.Format("Material{0}", j + 1), "");
                string[] strs = macStr.Split(',');
                if (strs.Length != 5)
                {
                    Debug.LogErrorFormat(" Setting Error!  [abilityTitle --- Row{0} Title{1}", i, string.Format("Material{0}", j + 1));
                    continue;
                }

                ItemIndex itemId = new ItemIndex();
                itemId.nGenre = int.Parse(strs[0]);
                itemId.nDetailType = int.Parse(strs[1]);
                itemId.nParticular = int.Parse(strs[2]);
                itemId.nLevel = int.Parse(strs[3]);

                AbilityTitle.EnhMat enh = new AbilityTitle.EnhMat();
                enh.index = itemId;
                enh.cost = int.Parse(strs[4]);

                curAB.enhMatrial[j] = enh;
            }

            curAB.addPoint = te.GetInteger(i, "AddPoint", 0);
            string tColor = te.GetString(i, "TopColor", "");
            curAB.topColor = UIHelper.StringToRGBAColor(tColor);
            string bColor = te.GetString(i, "BottomColor", "");
            curAB.bottomColor = UIHelper.StringToRGBAColor(bColor);
            string oColor = te.GetString(i, "OutlineColor", "");
            curAB.outlineColor = UIHelper.StringToRGBAColor(oColor);
            string descBgColor = te.GetString(i, "BgColor", "");
            curAB.descBgColor = UIHelper.StringToRGBAColor(descBgColor);
            
            curAB.bgSizeOffset = UIHelper.String2Vector2(te.GetString(i, "SizeOffset", ""));
            
            
            _mDict[curAB.lv] = curAB;
        }
    }

    public static void LoadMagic(byte[] bytes)
    {
        TabFileEx te = new TabFileEx(bytes);
        int rows = te.GetHeight();

        for (int i = 2; i <= rows; i++)
        {
            int lv = te.GetInteger(i, "Level", 1);

            // Only levels Load has already added take attributes, so LoadMagic must run after
            // Load; other rows are logged and skipped.
            AbilityTitle curAB = Get(lv);
            if (curAB != null)
            {
                string magicName = te.GetString(i, "MagicName", "");
                MAGIC_ATTRIB m = MagicDesc.GetIdFormString(magicName);
                // An empty value reads as -1.
                int Value1 = te.GetInteger(i, "Value1", -1);
                int Value2 = te.GetInteger(i, "Value2", -1);
                int Value3 = te.GetInteger(i, "Value3", -1);
                MagicAttrib curMagic = new MagicAttrib(m, Value1, Value2, Value3);
                curAB.basicProData.Add(curMagic);
            }
            else
            {
                Debug.LogErrorFormat("Dont find AbilityTitle by lv:{0}", lv);
            }
        }
    }

    public static AbilityTitle Get(int lv)
    {
        if (_mDict.ContainsKey(lv))
        {
            return _mDict[lv];
        }

        return null;
    }

    public static bool AbTitleCanUp()
    {
        Npc me = Player.me.GetNpc();
        if (!UIManager.Instance.UICanOpen("UIABTitle") || me == null)
            return false;

        bool can = true;
        // Checks the level above the current one; when there is none, the title is at its top and
        // the result is false. For example, at level 2 it checks level 3: with minPoint 5000 and
        // 4800 battle points it fails there; otherwise every material must be in the bag at least
        // cost times.
        AbilityTitle data = AbilityTitleMgr.Get(me.GetCurABTitleLevel() + 1);
        if (data != null)
        {
            int num = Player.me.curBattlePoint;
            if (data.minPoint > num)
            {
                can = false;
            }
            if (can)
            {
                foreach (AbilityTitle.EnhMat it in data.enhMatrial)
                {
                    num = ItemManager.instance.GetItemNumInBag(it.index);
                    if (it.cost > num)
                    {
                        can = false;
                        break;
                    }
                }
            }
        }
        else
        {
            can = false;
        }

        return can;
    }

    /// <summary>
    /// 获取配置中所有等级
    /// </summary>
    /// <returns></returns>
    public static int[] GetAllLevels()
    {
        List<int> keys = new List<int>();
        // The levels come in the dictionary's enumeration order; the code does not sort them.
        foreach (int key in _mDict.Keys)
        {
            keys.Add(key);
        }

        return keys.ToArray();
    }
}
