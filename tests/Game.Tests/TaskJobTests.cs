using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The task jobs against the game server stand-in: a role is given the Elder's errand (task 1,
    // two talks), the talk at its NPC accepts it, and the finished task is handed in for its pay
    // and the next task (task 2).
    public class TaskJobTests
    {
        // The first task of the role, as the main screen's task panel lists it.
        static Task FirstTask()
        {
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetPlayerTaskTracks().Count > 0, 5));
            return TaskManager.Instance.GetTask(TaskManager.Instance.GetPlayerTaskTracks()[0]);
        }

        // The player reaches the NPC of the template (auto path's end) and talks to it, as the
        // arrival does (PLAYER_DIALOG_NPC_COMMAND); the NPC's dialog opens.
        static void ArriveAndTalk(int template)
        {
            Assert.True(BootedClient.RunUntil(() => NpcSet.instance.GetNpcByTemplateId(template) != null, 5));
            Npc npc = NpcSet.instance.GetNpcByTemplateId(template);
            Player.me.GetNpc().SetPosition(npc.GetPosition());
            Player.me.lastDialogNpc = npc;
            Player.me.DialogNpc(npc.id);
            Assert.True(BootedClient.RunUntil(() => UIDialog.Instance.gameObject.activeSelf && (BootedClient.Find("item_1") != null || BootedClient.Find("taskRewardBtn") != null), 5));
        }

        static bool DialogClosed() { return !UIDialog.Instance.gameObject.activeSelf; }

        // The task panel's item goes to the task's NPC (AutoTask with the target's npcpos link; the
        // test then ends the walk itself); there "Leave" changes nothing, and the task's option
        // does its talk: the step after it, which the panel and UITaskList (from the panel) show.
        [Fact]
        public void AcceptATaskFromItsNpc()
        {
            BootedClient.InWorld("tasker", "Tasker");
            Task task = FirstTask();
            int step = task.curStep;
            Assert.True(step > 0);
            string item = string.Format("task_99_{0:00}/task", task.referId);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(item) != null, 5));
            BootedClient.Do("click " + item);
            AutoTaskInfo auto = AutoTask.GetAutoTaskInfo();
            Assert.Equal(task.taskId, auto.taskID);
            Assert.Equal("npcpos", auto.linkInfo.szFlag);
            int npc = NpcPosLink.ParseLink(auto.linkInfo.szInfo).npcTempId;
            AutoTask.StopTask(true);

            ArriveAndTalk(npc);
            BootedClient.Do("click item_2");
            Assert.True(BootedClient.RunUntil(DialogClosed, 5));
            BootedClient.RunUntil(() => false, 1);
            Assert.Equal(step, TaskManager.Instance.GetTask(task.taskId).curStep);

            ArriveAndTalk(npc);
            BootedClient.Do("click item_1");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(task.taskId).curStep != step, 5));
            Assert.True(BootedClient.RunUntil(DialogClosed, 5));
            Assert.Equal(step + 1, TaskManager.Instance.GetTask(task.taskId).curStep);
            UILabel content = BootedClient.Find(item.Replace("/task", "/content")).GetComponent<UILabel>();
            Assert.Equal(TaskManager.Instance.GetTask(task.taskId).curTargets[0].GetStaticDesc(), content.text);

            BootedClient.Do("click taskBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITaskList") && BootedClient.Find("window/info/target") != null, 5));
            Assert.Equal(content.text, BootedClient.Find("window/info/target").GetComponent<UILabel>().text);
            BootedClient.Do("click window/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITaskList"), 5));
        }

        // The first task's talks done, its reply NPC takes it: the reward dialog shows its pay and
        // its button hands it in, the role's money rises, the task leaves the list and the next
        // one comes.
        [Fact]
        public void HandInATaskAndGetTheNext()
        {
            BootedClient.InWorld("tasker", "Tasker");
            Task task = FirstTask();
            int id = task.taskId;
            while (TaskManager.Instance.GetTask(id).curStep > 0)
            {
                int step = TaskManager.Instance.GetTask(id).curStep;
                ArriveAndTalk(NpcPosLink.ParseLink(LinkManager.Instance.GetLinkInfo(TaskManager.Instance.GetTask(id).curTargets[0].GetDesc()).szInfo).npcTempId);
                BootedClient.Do("click item_1");
                Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(id).curStep != step && DialogClosed(), 5));
            }
            Assert.Equal(-1, TaskManager.Instance.GetTask(id).curStep);
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);

            ArriveAndTalk(task.referData.replyNpcId);
            Assert.Equal("<bs>100", UIDialog.Instance.mTaskRewardNonItem.text);
            BootedClient.Do("click taskRewardBtn");
            Assert.True(BootedClient.RunUntil(() => TaskManager.Instance.GetTask(id) == null && TaskManager.Instance.GetTask(id + 1) != null, 5));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) > money, 5));
            Assert.Equal(1, TaskManager.Instance.GetTask(id + 1).curStep);
            Assert.Null(BootedClient.Find(string.Format("task_99_{0:00}", task.referId)));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(string.Format("task_99_{0:00}/task", task.referId + 1)) != null, 5));
        }
    }
}
