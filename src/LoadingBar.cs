/*
 * Loads a scene asynchronously and shows the progress on a child named "progress" by scaling its x
 * from 0 up to its original width. ChangeScene activates the bar and starts the load, and Update
 * stretches the bar for as long as a load operation exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingBar : MonoBehaviour
{
    GameObject progress;
    Vector3 scaleOrigin;
    AsyncOperation async;

    void Awake()
    {
        // Requires a direct child named "progress"; otherwise Find returns null and this line
        // throws.
        progress = transform.Find("progress").gameObject;
        scaleOrigin = progress.transform.localScale;
        progress.transform.localScale = new Vector3(scaleOrigin.x * 0, scaleOrigin.y , 1f);
    }

    public void ChangeScene(string levelName)
    {
        transform.gameObject.SetActive(true);
        // Starting the coroutine by its string name requires the method name to match exactly.
        StartCoroutine("StartLoading", levelName);
    }

    IEnumerator StartLoading(string levelName)
    {
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
            progress.transform.localScale = new Vector3(scaleOrigin.x * async.progress, scaleOrigin.y , 1f);
    }
}
