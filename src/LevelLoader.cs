/*
 * Loads the serialized scene asynchronously on start, showing the loading object and updating a
 * fill bar and percentage text each frame until the load completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    [SerializeField]
    private string SceneToLoad;
    public GameObject Loading;
    public Image LoadingFillBar;
    public Text progresstext;

    private void Start()
    {
        LoadingFillBar = LoadingFillBar.GetComponent<Image>();
        LoadScene(SceneToLoad);
    }

    public void LoadScene(string scene)
    {
        StartCoroutine(LoadAsynchronously(scene));
    }
    IEnumerator LoadAsynchronously(string scene)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        Loading.SetActive(true);
        while (!operation.isDone)
        {
            // Unity reports async load progress up to 0.9 before activation, so dividing by 0.9
            // rescales it to 0–1; e.g. 0.45 becomes 0.5, shown as 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            if (progress < 1)
            {
                LoadingFillBar.fillAmount = progress;
                progresstext.text = Mathf.FloorToInt(progress * 100) + "%";

            }
            else
            {
                // At full progress, the main menu sound stops only for the GamePlay scene when the
                // DevelopmentMode preference is the string false.
                if (scene == "GamePlay" && PlayerPrefs.GetString("DevelopmentMode") == "false")
                {
                    SoundManager.Instance.StopMainMenuSound();
                }


            }

            yield return null;
        }
    }

}
