/*
 * Keeps one persistent scene loader that wraps scene changes in a loading screen. LoadScene, run
 * as a coroutine, shows the transition and advances its bar in stages before loading. The
 * sceneLoaded handler then finishes the bar and hides the screen in the new scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneManage : MonoBehaviour
{
	public static SceneManage instance;

	public LoadingTransition loadingTransition;

    private WaitForSeconds wait05 = new WaitForSeconds(0.5f);

	void Awake()
	{
		// The first instance persists across loads. Copies arriving with later scenes destroy
		// themselves and return before subscribing, so OnSceneLoaded runs once per load.
		if(instance == null)
        {
			instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}
	
	//Load the scene with fading loading screen
	public IEnumerator LoadScene(string scene)
	{
        if(loadingTransition != null)
        {
            yield return loadingTransition.StartLoading();
            yield return loadingTransition.FakeLoad(0f, 0.4f, 1f);
            yield return wait05;
            yield return loadingTransition.FakeLoad(0.4f, 0.8f, 1.2f);
        }
        SceneManager.LoadScene(scene);
	}
	
	IEnumerator ScreenLoaded()
	{
		//Check if loading Screen exist
		if(loadingTransition != null)
        {
            yield return loadingTransition.FakeLoad(0.8f, 1f, 0.8f);
            yield return loadingTransition.StopLoading();
        }
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
		StartCoroutine(ScreenLoaded());
    }
}
