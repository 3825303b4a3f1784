/*
 * First-in first-out queue of commands run from Update, at most 128 per call. Only the head
 * command advances: it is begun while it waits, updated while processing if it asks to be, and
 * removed after OnEnd once it reports End.
 */
using System.Collections.Generic;

public class CmdBuffer
{
    private const int CmdPerFrame = 128;
    private Queue<CmdBase> _mCmds;

    public CmdBuffer()
    {
        _mCmds = new Queue<CmdBase>(1024);
    }

    public void Update()
    {
        for (int idx = 0; idx != CmdPerFrame; ++idx )
        {
            if (_mCmds.Count == 0)
            {
                return;
            }

            var curCmd = _mCmds.Peek();
            if (curCmd.GetState() == CmdBase.State.Wait)
            {
                curCmd.OnBegin();
            }

            if (curCmd.GetState() == CmdBase.State.Processing && curCmd._needUpdate== true)
            {
                curCmd.OnUpdate();
            }

            if (curCmd.GetState() == CmdBase.State.End)
            {
                curCmd.OnEnd();
                _mCmds.Dequeue();
            }
            else
            {
                // A command that is still running blocks all later commands until a later Update.
                break;
            }
        }
    }

    public void AddCmd(CmdBase cmd)
    {
        _mCmds.Enqueue(cmd);
    }
}
