using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The photo against the stand-in: the photo task a new role is given (task 3), whose
    // target's openfun link opens UIPhotoGraphic as OpenFuncLink opens it.
    public class PhotoJobTests
    {
        const string Album = "/mnt/sdcard/DCIM/JJZS";

        // The task panel's item runs AutoTask on the target's link ([openfun=1] → AutoPath.CBOpenFunc
        // → UIPhotoGraphic with UIDataPhotoGraphic(1)). The preview captures the main camera and
        // shows the role; the save waits for the top camera's render (Camera.onPostRender) and
        // moves the shot, a PNG of 75% of the screen, from the persistent folder into the album
        // folder the code names. Closing the window completes the target (task value 3730/1, sent
        // to the stand-in), and the task is handed in for its pay.
        [Fact]
        public void PhotoTaskTakesAShot()
        {
            BootedClient.InWorld();
            DateTime start = DateTime.Now.AddSeconds(-1);
            int money = global::Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("task_99_03/task") != null));
            BootedClient.Do("click task_99_03/task");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPhotoGraphic") && BootedClient.Find("UIPhotoGraphic/normal/photoBtn") != null));
            BootedClient.Do("click photoBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("preview/box/sample/info/label") != null));
            Assert.Contains(global::Player.me.GetPlayerName(), BootedClient.Find("preview/box/sample/info/label").GetComponent<UILabel>().text);
            BootedClient.Do("click saveTophotoAlbumBtn");
            Func<FileInfo> shot = () => Directory.Exists(Album) ? new DirectoryInfo(Album).GetFiles("jjzs*.png").FirstOrDefault(f => f.LastWriteTime >= start) : null;
            Assert.True(BootedClient.RunUntil(() => shot() != null && BootedClient.Find("UIPhotoGraphic/normal/photoBtn") != null));
            byte[] png = File.ReadAllBytes(shot().FullName);
            Assert.Equal(0x89, png[0]);
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
            Assert.Equal(UnityEngine.Mathf.CeilToInt(UnityEngine.Screen.width * 0.75f), (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.False(File.Exists(Utils.GetDocumentPath() + "photo.png"));
            File.Delete(shot().FullName);

            BootedClient.Do("click UIPhotoGraphic/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPhotoGraphic") && TaskManager.Instance.GetTask(3) == null
                                                    && global::Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money + 100));
        }
    }
}
