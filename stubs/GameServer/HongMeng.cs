// Stands in for the game server's HongMeng amulet monsters (their fights are not rebuilt). The world keeps how
// many are left on each line of the maps of the client's npcrefreshOne.txt (map 1102: line 1 three, line 2 two; map
// 1101: none, agreed); a monster the role kills on such a map takes one from its first line with some left. The script
// call HongMengCmd "ApplyNpcList" is answered with UIHongMengData.OnInit {1: {map: {line: left}}}; the window's go is
// the map job's UseUnlimitedTrans (1, map, line), which takes the role to the map.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly Dictionary<int, int[]> HongMengLeft = new Dictionary<int, int[]> { { 1102, new[] { 3, 2 } }, { 1101, new[] { 0 } } };
}

partial class Game
{
    void HongMengKilled()
    {
        int[] lines;
        if (mWorld.HongMengLeft.TryGetValue(mRole.MapId, out lines))
        {
            int line = Array.FindIndex(lines, n => n > 0);
            if (line >= 0)
                lines[line]--;
        }
    }

    [Script("HongMengCmd")]
    void HongMengCmd(object[] args)
    {
        if (args[0] as string != "ApplyNpcList")
        {
            Console.WriteLine("[game] HongMengCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
            return;
        }
        var maps = new Dictionary<double, object>();
        lock (mWorld.Lock)
            foreach (KeyValuePair<int, int[]> m in mWorld.HongMengLeft)
            {
                var lines = new Dictionary<double, object>();
                for (int i = 0; i < m.Value.Length; i++)
                    lines[i + 1] = (double)m.Value[i];
                maps[m.Key] = lines;
            }
        SendScript("UIHongMengData.OnInit", new Dictionary<double, object> { { 1, maps } });
    }
}
