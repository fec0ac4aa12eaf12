/*
 * At start, loads the scene named in GameController's targetSceneName asynchronously, doing
 * nothing when the name is empty.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadingCtrl : MonoBehaviour
{
    async void Start() {
        if (GameController.manager.targetSceneName != "") {
            await SceneManager.LoadSceneAsync(GameController.manager.targetSceneName);
        }
    }
}
