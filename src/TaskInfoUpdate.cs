/*
 * Reads one task update from a byte buffer and advances the shared offset by 10: a 4-byte task id,
 * one skipped byte, a flag byte (true gives ets_over, false ets_completed), and a 4-byte value
 * appended to taskParams1.
 */
using System;
using System.Collections.Generic;

public class TaskInfoUpdate
{
    public int taskId;
    public enTaskState state;
    public List<int> taskParams1;  //通用

    public TaskInfoUpdate()
    {
        taskId = 0;
        state = enTaskState.ets_none;
        taskParams1 = new List<int>();
    }
    public void Init(byte[] data, ref int offset)
    {
        taskId = BitConverter.ToInt32(data, offset);
        offset += 4;

        offset += 1;

        state = BitConverter.ToBoolean(data, offset) ? enTaskState.ets_over : enTaskState.ets_completed;
        offset += 1;

        int len = BitConverter.ToInt32(data, offset);
        offset += 4;
        
        taskParams1.Add(len);
    }
};
