/*
 * Splits tab-separated text into rows of cell strings, dropping carriage returns and empty lines.
 * Rows pile up in mLstInfo across AnalyzeString calls, and the method returns that same internal
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableFile
{
    private string mName;
    private List<string[]> mLstInfo;

    public TableFile(string name)
    {
        mName = name;
        mLstInfo = new List<string[]>();        
    }
    

    public List<string[]> AnalyzeString(string txt)
    {
        string[] strRows = txt.Replace("\r", string.Empty).Split('\n');
        foreach (string row in strRows)
        {
            if (row.Length > 0)
            {
                // Empty cells are kept, so "a\t\tb" gives three cells with an empty middle one.
                string[] rowInfo = row.Split('\t');
                if (rowInfo == null || rowInfo.Length <= 0)
                {
                    MyDebug.LogError("Table " + mName + "is error! ");                    
                }
                else
                {

                    mLstInfo.Add(rowInfo);
                }
            }
        }
       
        return mLstInfo;
    }    

}
