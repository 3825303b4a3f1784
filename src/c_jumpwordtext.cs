/*
 * Loads floating-text styles from a tab file, keyed by type, and applies one to a UILabel while
 * formatting a number with it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class c_jumpwordtext
{

    public string type;
    public Color color= Color.white;
    public bool applyGradient;
    public Color topcolor = Color.white;
    public Color bottomcolor = Color.white;
    public int fontszie;
    public string style;

    private c_jumpwordtext(TabFileEx file, int row) 
    {
        string templstr = file.GetString(row, "style");
        // Drops the first character of the style cell, so the cell must hold at least one
        // character.
        style = templstr.Substring(1, templstr.Length - 1);
        type = file.GetString(row, "type");
        fontszie = file.GetInteger(row, "fontszie");
        applyGradient = file.GetInteger(row, "applyGradient")==0?false:true;
        templstr = file.GetString(row, "color");
        // The text nil keeps the default white.
        if (templstr != "nil")
        {
            color = UIHelper.HexColorToColor(templstr);
        }
        templstr = file.GetString(row, "topcolor");
        if (templstr != "nil")
        {
            topcolor = UIHelper.HexColorToColor(templstr);
        }
        templstr = file.GetString(row, "bottomcolor");
        if (templstr != "nil")
        {
            bottomcolor = UIHelper.HexColorToColor(templstr);
        }
    }

    static Dictionary<string, c_jumpwordtext> mInfos = new Dictionary<string, c_jumpwordtext>();

    public static void Load( byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        // Reads rows 2 through GetHeight inclusive; a repeated type replaces the earlier style.
        for (int i = 2; i <= file.GetHeight(); i++)
        {
            c_jumpwordtext ctmp = new c_jumpwordtext(file, i);
            mInfos[ctmp.type] = ctmp;
        }

    }

    public static string SetThisLabel(string type, Int64 value, UILabel mDes)
    {
        string styleKey = type.ToString();
        if (mInfos.ContainsKey(styleKey))
        {
            c_jumpwordtext ctmp = mInfos[styleKey];
            mDes.fontSize = ctmp.fontszie;

            // Without a gradient only color is set, and the label's gradient flag and gradient
            // colors stay as they were.
            if (ctmp.applyGradient == true)
            {
                mDes.applyGradient = true;
                mDes.gradientTop = ctmp.topcolor;
                mDes.gradientBottom = ctmp.bottomcolor;
                mDes.color = Color.white;
            }
            else
            {
                mDes.color = ctmp.color;
            }
            // A one-character style is returned as it stands, without formatting; a longer style
            // gets value as {0}, so the style +{0} with value 120 gives +120.
            if (ctmp.style.Length == 1)
            {
                return ctmp.style;
            }
            return string.Format(ctmp.style, value);
        }
        else
        {
            // An unknown type leaves the label unchanged and returns the plain number.
            return value.ToString();
        }
    }
}
