/*
 * Lazily created single instance that splits a link of the form [flag=info] into its flag and its
 * info text.
 */
using System;
using UnityEngine;


public class LinkManager
{
    protected static LinkManager mInstance;
    public static LinkManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LinkManager();
            }

            return mInstance;
        }
    }

    public LinkInfo GetLinkInfo(string szMsg)
    {
        LinkInfo info = new LinkInfo();
        try
        {
            // Only the first '[' is used: "go [pos= ,a,1,2]" gives flag "pos" and info " ,a,1,2".
            // A missing '=' or ']' makes Substring throw. The exception is swallowed, and any
            // parts not yet set keep their defaults.
            int indexTag = szMsg.IndexOf('[');
            if (indexTag < 0)
            {
                return info;
            }

            int indexEqual = szMsg.IndexOf('=', indexTag);
            info.szFlag = szMsg.Substring(indexTag + 1, indexEqual - indexTag - 1);

            indexTag = indexEqual;
            int indexPosClose = szMsg.IndexOf(']', indexTag);
            info.szInfo = szMsg.Substring(indexTag + 1, indexPosClose - indexTag - 1);
        }
        catch (Exception)
        {
        }
        
        return info;
    }


}
