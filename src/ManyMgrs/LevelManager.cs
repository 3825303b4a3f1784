using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ManyMgrs
{
    /// <summary>
    /// Loads a level scene: opens the scene's bundle (when there is one), loads the scene and tells
    /// the game with MSG_LevelLoad, Begin (with the progress the loading screen shows) before and
    /// End after. Resource managers pause their loading in between.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        static LevelManager _instance;

        public static LevelManager GetInstance()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LevelManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<LevelManager>();
            }
            return _instance;
        }

        /// <summary>
        /// Loads scene sceneName, from bundle abPath (".unity3d" added) when that bundle exists.
        /// </summary>
        public void LoadLevel(string sceneName, string abPath)
        {
            StartCoroutine(Load(sceneName, abPath));
        }

        IEnumerator Load(string sceneName, string abPath)
        {
            LevelManagerLoadProgress progress = new LevelManagerLoadProgress();
            GameMessage<MSG_LevelLoad>.Call(new MSG_LevelLoad() { levelName = sceneName, progress = progress, operaType = MSG_LevelLoad.OperaType.Begin });

            AssetBundle bundle = AssetBundle.LoadFromFile(HttpDownLoad.GetABPath(abPath + ".unity3d"));
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            while (!op.isDone)
            {
                progress.progress = op.progress;
                yield return null;
            }
            progress.progress = 1f;
            if (bundle != null)
                bundle.Unload(false);

            GameMessage<MSG_LevelLoad>.Call(new MSG_LevelLoad() { levelName = sceneName, progress = progress, operaType = MSG_LevelLoad.OperaType.End });
        }
    }
}
