/*
 * Loads the Main scene asynchronously and holds its activation until Init has been called twice;
 * AnimLoading makes one call when loading is nearly done, and any other caller makes the other, in
 * either order. isLoading keeps AnimLoading from starting a second load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MovementEffects;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LoadingPanel : MonoBehaviour {
	public static LoadingPanel Instance { get; private set; }

	public Slider barLoading;
	public GameObject[] buttons;
	public ParticleSystem particleCarrot;
	public Image imgTitle;
	public Sprite[] title;

	private bool isLoading;
	private AsyncOperation loading;
	private bool ready;

	private void Awake() {
		Instance = this;
		// Starts hidden; Start runs only once another panel activates it.
		Instance.gameObject.SetActive(false);
	}

	private void Start() {
		imgTitle.overrideSprite = title[GoogleDocsLocalization.Instance.IsKorean ? 0 : 1];
		imgTitle.SetNativeSize();

		SA_Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-XXXXXXXX-X");
		SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();

		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
		buttons[2].SetActive(false);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// A tutorial value of -1 wipes the saved user data before loading.
		if(UserData.Current.Tutorial == -1) {
			UserDataManager.Reset();
			UserData.Clear();
		}

		Timing.RunCoroutine(AnimLoading());
	}

	//그냥 시작하기 버튼!
	public void OnBtnGuest() {
		Timing.RunCoroutine(AnimLoading());
	}

	public void PlayCarrot() {
		particleCarrot.Play();
	}

	//그냥 시작하기 버튼 누르면
	public void Init() {
		// The first call only sets ready; the second allows the scene to switch.
		if(ready) {
			loading.allowSceneActivation = true;
		}
		else {
			ready = true;
		}
	}

	//로딩 바 0~마침 애니메이션
	private IEnumerator<float> AnimLoading() {
		if(isLoading) {
			yield break;
		}

		isLoading = true;
		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
		buttons[2].SetActive(false);

		loading = SceneManager.LoadSceneAsync("Main");
		loading.allowSceneActivation = false;

		// With activation held back, Unity's async load reports progress only up to 0.9, so this
		// loop waits for that value.
		while(loading.progress < 0.9f) {
			yield return 0.0f;
			barLoading.value = loading.progress;
		}

		barLoading.value = 1.0f;
		Init();
	}
}
