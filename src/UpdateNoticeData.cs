/*
 * Value struct for an update notice: type, title, status and content text.
 */
using System;

public struct UpdateNoticeData
{
    public int Type;
    public string Title;
    public int    Status; //1为new
    public string Content;
}
