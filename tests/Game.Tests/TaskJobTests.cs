using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The task jobs against the game server stand-in: a role is given the Elder's errand (task 1,
    // two talks), the talk at its NPC accepts it, and the finished task is handed in for its pay
    // and the next task (task 2). They run in the order of their names: after the hand-in the
    // list's first task can be the photo task (task 3, an openfun link), which opens no dialog.
    [TestCaseOrderer("Game.Tests.ByName", "Game.Tests")]
    public class TaskJobTests
    {
        // The first task of the role, as the main screen's task panel lists it.
        static Task FirstTask()
        {
            // AutoTask walks only with at most 6 windows open: the settings window an earlier
            // log-out (ReconnectJobTests) left in the list is closed.
            if (UIManager.Instance.getOpenedUiNameList().Contains("UISetting")) UIManager.Instance.CloseUI("UISetting");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetPlayerTaskTracks().Count > 0));
            return TaskManager.Instance.GetTask(TaskManager.Instance.GetPlayerTaskTracks()[0]);
        }

        // The task panel's item of the task: AutoTask walks the player to the NPC of its target
        // (the npcpos link, AutoPath on map 1101), which it talks to on arrival
        // (PLAYER_DIALOG_NPC_COMMAND); the NPC's dialog opens. The way AutoTask took is returned.
        static AutoTaskInfo GoAndTalk(Task task)
        {
            string item = string.Format("task_99_{0:00}/task", task.referId);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(item) != null && DialogClosed()));
            BootedClient.Do("click " + item);
            AutoTaskInfo auto = AutoTask.GetAutoTaskInfo();
            Assert.True(BootedClient.RunUntil(() => UIDialog.Instance.gameObject.activeSelf && (BootedClient.Find("item_1") != null || BootedClient.Find("taskRewardBtn") != null)));
            return auto;
        }

        static bool DialogClosed() { return !UIDialog.Instance.gameObject.activeSelf; }

        // The task panel's item goes to the task's NPC (AutoTask with the target's npcpos link) and
        // talks to it; there "Leave" changes nothing, and the task's option does its talk: the step
        // after it, which the panel and UITaskList (from the panel) show.
        [Fact]
        public void AcceptATaskFromItsNpc()
        {
            BootedClient.InWorld("tasker", "Tasker");
            Task task = FirstTask();
            int step = task.curStep;
            Assert.True(step > 0);
            string item = string.Format("task_99_{0:00}/task", task.referId);
            AutoTaskInfo auto = GoAndTalk(task);
            Assert.Equal(task.taskId, auto.taskID);
            Assert.Equal("npcpos", auto.linkInfo.szFlag);
            Assert.Equal(NpcPosLink.ParseLink(auto.linkInfo.szInfo).npcTempId, Player.me.lastDialogNpc.tempID);
            BootedClient.Do("click item_2");
            Assert.True(BootedClient.RunUntil(DialogClosed));
            // The client's first dialog leaves AutoTask on (UIDialog.UpdateDialogInfo stops it only
            // over an earlier dialog's rows): it talks to the NPC again, and that talk is left too.
            if (AutoTask.autoTask)
            {
                Assert.True(BootedClient.RunUntil(() => !DialogClosed() && BootedClient.Find("item_2") != null));
                BootedClient.Do("click item_2");
                Assert.True(BootedClient.RunUntil(DialogClosed));
            }
            BootedClient.RunUntil(() => false, 1);
            Assert.Equal(step, TaskManager.Instance.GetTask(task.taskId).curStep);

            GoAndTalk(task);
            BootedClient.Do("click item_1");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(task.taskId).curStep != step));
            Assert.True(BootedClient.RunUntil(DialogClosed));
            Assert.Equal(step + 1, TaskManager.Instance.GetTask(task.taskId).curStep);
            UILabel content = BootedClient.Find(item.Replace("/task", "/content")).GetComponent<UILabel>();
            Assert.Equal(TaskManager.Instance.GetTask(task.taskId).curTargets[0].GetStaticDesc(), content.text);

            BootedClient.Do("click taskBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITaskList") && BootedClient.Find("window/info/target") != null));
            Assert.Equal(content.text, BootedClient.Find("window/info/target").GetComponent<UILabel>().text);
            BootedClient.Do("click window/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITaskList")));
        }

        // The first task's talks done (each by the walk its item starts), its reply NPC takes it:
        // it is handed in, the role's money rises by its pay, the task leaves the list and the
        // next one comes, to whose NPC AutoTask walks on.
        [Fact]
        public void HandInATaskAndGetTheNext()
        {
            BootedClient.InWorld("tasker", "Tasker");
            Task task = FirstTask();
            int id = task.taskId;
            while (TaskManager.Instance.GetTask(id).curStep > 0)
            {
                int step = TaskManager.Instance.GetTask(id).curStep;
                GoAndTalk(task);
                Assert.Equal(NpcPosLink.ParseLink(LinkManager.Instance.GetLinkInfo(TaskManager.Instance.GetTask(id).curTargets[0].GetDesc()).szInfo).npcTempId, Player.me.lastDialogNpc.tempID);
                BootedClient.Do("click item_1");
                Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(id).curStep != step && DialogClosed()));
            }
            Assert.Equal(-1, TaskManager.Instance.GetTask(id).curStep);
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);

            // The task's item walks to its reply NPC, whose reward dialog (164 AWARD from the
            // stand-in, only at that NPC) AutoTask, which walked there, takes at once, as the
            // reward button does: the task's pay (100) comes.
            BootedClient.Do(string.Format("click task_99_{0:00}/task", task.referId));
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(id) == null && TaskManager.Instance.GetTask(id + 1) != null));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money + 100));
            Assert.Equal(1, TaskManager.Instance.GetTask(id + 1).curStep);
            Assert.Null(BootedClient.Find(string.Format("task_99_{0:00}", task.referId)));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(string.Format("task_99_{0:00}/task", task.referId + 1)) != null));
            // AutoTask goes on to the next task: its NPC's dialog opens, and "Leave" ends it.
            Assert.True(BootedClient.RunUntil(() => !DialogClosed() && BootedClient.Find("item_2") != null));
            BootedClient.Do("click item_2");
            Assert.True(BootedClient.RunUntil(DialogClosed));
        }

        // A task whose target is GiveItem (task 62, Iron for the Smith, which task 2's hand-in
        // gives; the stand-in gives it here): its option at the Smith opens the main screen's item
        // choice (UIPropSel) with the bag's Iron Ore; closed, nothing is given and the task stays;
        // the ore ticked (its mark starts off) and confirmed, one ore goes and the task waits to be
        // handed in.
        [Fact]
        public void HandInTheIronOfAGiveItemTask()
        {
            BootedClient.InWorld("tasker", "Tasker");
            object game = EquipDevelopJobTests.Game();
            object role = game.GetType().GetProperty("Role").GetValue(game);
            var tasks = (System.Collections.Generic.Dictionary<int, int>)role.GetType().GetField("Tasks").GetValue(role);
            if (TaskManager.Instance.GetTask(62) == null)
            {
                tasks[62] = 1;
                game.GetType().GetMethod("SyncTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(game, new object[] { 62, true });
            }
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(62) != null));
            ItemIndex ore = ItemIndex.CreateNew(22, 1, 1, 1);
            int count = ItemManager.instance.GetItemNumInBag(ore);
            for (int i = 0; i < 2; ++i)
            {
                GoAndTalk(TaskManager.Instance.GetTask(62));
                // The Smith's options also hold task 2's while the role has it.
                BootedClient.Do("click " + System.Linq.Enumerable.First(new[] { "item_1", "item_2" }, n => BootedClient.Find(n + "/label").GetComponent<UILabel>().text == "Here is the Iron Ore"));
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("propSel/okBtn") != null));
                if (i == 1)
                    BootedClient.Do("click propSel/grid/" + BootedClient.Find("propSel/grid").transform.GetChild(0).name);
                BootedClient.Do(i == 0 ? "click propSel/closeBtn" : "click propSel/okBtn");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("propSel") == null));
            }
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(62).curStep == -1));
            Assert.Equal(count - 1, ItemManager.instance.GetItemNumInBag(ore));
        }

        // Task 62, given its ore (the test above), is handed in at the Smith: the reward dialog's
        // thanks, written in the alternate tag form ("[npc=1002],[end]：..."), shows its text alone.
        [Fact]
        public void HandInTheIronShowsTheSmithsThanks()
        {
            BootedClient.InWorld("tasker", "Tasker");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(62)?.curStep == -1 && DialogClosed()));
            BootedClient.Do("click task_99_62/task");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(62) == null));
            Assert.Equal("Good iron, thank you.", UIDialog.Instance.mContent.text);
        }

        // A side task (task 4, type 2, at the Smith; the stand-in gives it here), walked to by its
        // item after the earlier cases' dialogs: AutoTask picks its option in the Smith's dialog
        // by itself, and the task waits to be handed in.
        [Fact]
        public void TheAutoTaskPicksTheOptionOfASideTask()
        {
            BootedClient.InWorld("tasker", "Tasker");
            object game = EquipDevelopJobTests.Game();
            object role = game.GetType().GetProperty("Role").GetValue(game);
            ((System.Collections.Generic.Dictionary<int, int>)role.GetType().GetField("Tasks").GetValue(role))[4] = 1;
            game.GetType().GetMethod("SyncTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(game, new object[] { 4, true });
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("task_99_04/task") != null && DialogClosed()));
            BootedClient.Do("click task_99_04/task");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(4) == null || TaskManager.Instance.GetTask(4).curStep == -1));
        }
    }
}
