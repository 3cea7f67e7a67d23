using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ServiceManager;

public class ControlCenter : MonoBehaviour 
{
	public enum State
	{
		Home,
		Levels,
		Playground
	}

	public Transform ResultHolder;
	public Transform MainCanvas;
	public Transform HomeHolder;
	public Transform LevelHolder;
	public GameObject CFJoystick;

	public int LevelCount = 20;

	public int CurrentLevel { get; set; }
	public int PlayTime { get; set; }
	public bool IsNext { get; set; }
	public bool IsRestarted { get; set; }

	private State _currentState;
	private State _lastState;
	private List<State> _previousStates = new List<State>();

	#region statemachine

	void Awake()
	{
		Input.multiTouchEnabled = false;

		HomeHolder.gameObject.SetActive(false);
		LevelHolder.gameObject.SetActive(false);
		CFJoystick.SetActive(false);

		#if UNITY_ANDROID || UNITY_IOS
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(_previousStates.Count > 0) 
			{
				BackToPreviousState();
			}
			else 
			{
				Application.Quit();
			}
		}
		#endif

		PlayTime = 0;//loading/default scene do not sent playtime

		_currentState = State.Home;
		FSM();
	}

	void Update()
	{
		#if UNITY_ANDROID || UNITY_IOS
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(_previousStates.Count > 0) 
			{
				BackToPreviousState();
			}
			else
			{
				Application.Quit();
			}
		}
		#endif
	}

	public void FSM()
	{
		Debug.Log("<color='purple'>Control Center state " + _currentState + "</color>");
		StartCoroutine(_currentState.ToString());
	}

	public void ChangeState(State state)
	{
		_previousStates.Add(_currentState);
		_currentState = state;
	}

	public void BackToPreviousState()
	{
		_lastState = _currentState;
		_currentState = _previousStates[_previousStates.Count - 1];
		_previousStates.RemoveAt(_previousStates.Count - 1);
	}

	private bool _isSMRestarted = false;
	public void ReloadState()
	{
		_isSMRestarted = true;
	}

	public IEnumerator IEExitState(Transform _panel)
	{
		yield return StartCoroutine(OverlayManager.Instance.IEFadeOut());

		CleanPanel(_panel); //remember destroying prefabs and objs
		_panel.gameObject.SetActive(false); //deactivate the panel/holder to make it empty
	}

	public IEnumerator IEEnterState()
	{
		yield return StartCoroutine(OverlayManager.Instance.IEFadeIn());
	}

	void CleanPanel(Transform _panel)
	{
		if(_panel != null)
		{
			foreach(Transform child in _panel)
			{
				Destroy(child.gameObject);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	IEnumerator Home()
	{
		HomeHolder.gameObject.SetActive(true);

		//add prefab into panel/holder
		GameObject homePrefab = (GameObject) Instantiate(PrefabPool.Instance.HomePanel);
		homePrefab.transform.SetParent(HomeHolder, false);

		yield return StartCoroutine(IEEnterState());

		while(_currentState == State.Home)
		{
			yield return null;
		}

		yield return StartCoroutine(IEExitState(HomeHolder));
		FSM();
	}

	IEnumerator Levels()
	{
		LevelHolder.gameObject.SetActive(true);
		OverlayManager.Instance.BackButton.gameObject.SetActive(true);

		//add prefab into panel/holder
		GameObject overviewPrefab = (GameObject) Instantiate(PrefabPool.Instance.LevelPanel);
		overviewPrefab.transform.SetParent(LevelHolder, false);

		LevelsPanelLoader loader = overviewPrefab.GetComponent<LevelsPanelLoader>();
		loader.totalLevel = LevelCount;
		loader.Init(); 

		yield return StartCoroutine(IEEnterState());

		while(_currentState == State.Levels)
		{
			yield return null;
		}

		yield return StartCoroutine(IEExitState(LevelHolder));

		OverlayManager.Instance.BackButton.gameObject.SetActive(false);
		FSM();
	}

	IEnumerator Playground()
	{
		Debug.Log("Start Playground");
		ServiceManager.DataUtil.IncreasePlayCount();
		ServiceManager.AdsUtil.ShowAds();

		MainCanvas.gameObject.SetActive(false);
		OverlayManager.Instance.BackButton.gameObject.SetActive(true);
		OverlayManager.Instance.MoveBackButtonTop();
		OverlayManager.Instance.PlayTimeTextComp.gameObject.SetActive(true);
		OverlayManager.Instance.PauseButton.gameObject.SetActive(true);
		PlayTime = 0;

		AudioManager.Ins.CheckSoundStatus();

		ActivateJoystick();

		if(string.IsNullOrEmpty(GameUtil.GetLevelName(CurrentLevel)))
		{
			Debug.Log("No level is selected"); 
			yield break;
		}

		//add scene into panel/holder
		yield return SceneManager.LoadSceneAsync(GameUtil.GetLevelName(CurrentLevel), LoadSceneMode.Additive);

		if((bool) Settings.Local.IsUsingJoystick.Value)
		{
			GameObject.FindGameObjectWithTag("Player").SendMessage("ChangeControlMode", "joystick");
		}
		else
		{
			GameObject.FindGameObjectWithTag("Player").SendMessage("ChangeControlMode", "touch");
		}

		yield return StartCoroutine(IEEnterState());

		while(_currentState == State.Playground)
		{
			PlayTime ++;
			OverlayManager.Instance.PlayTimeTextComp.text = PlayTime.ToString();
			yield return new WaitForSeconds(1.0f);

			if(ResultHolder.childCount == 0)
			{
				yield return null;
			}
			else
			{
				Destroy(ResultHolder.GetChild(0).gameObject);
				OverlayManager.Instance.BackButton.gameObject.SetActive(false);

				GameObject popupObj;
				if(IsGameWin())
				{
					popupObj = PopupUtil.LoadPopupWin();
					PopupWinLoader popupLoader = popupObj.GetComponent<PopupWinLoader>();
					popupLoader.ShowTime(PlayTime);

					int bestTime = GameUtil.GetLevelBestTime(GameUtil.GetLevelName(CurrentLevel));
					if((PlayTime < bestTime) || bestTime == 0)
					{
						bestTime = PlayTime;
						GameUtil.SetLeveBestTime(GameUtil.GetLevelName(CurrentLevel), bestTime);
					}

					popupLoader.ShowBestTime(GameUtil.GetLevelBestTime(GameUtil.GetLevelName(CurrentLevel)));
				}
				else
				{
					popupObj = PopupUtil.LoadPopupLose();
				}
					
				while(popupObj != null)
				{
					if(_isSMRestarted)
					{
						_isSMRestarted = false;
						break;
					}
					yield return null;
				}

				break;
			}
		}

		Debug.Log("End Playground");

		yield return StartCoroutine(IEExitState(LevelHolder));
		SceneManager.UnloadScene(GameUtil.GetLevelName(CurrentLevel));

		if(IsRestarted)
		{
			IsRestarted = false;
		}
		else if(IsNext)
		{
			IsNext = false;

			if(IsNextLevelAvailable())
			{
				CurrentLevel ++;
			}
			else
			{
				PopupUtil.LoadPopupMessage();
				BackToPreviousState();
			}
		}

		CFJoystick.SetActive(false);
		OverlayManager.Instance.PlayTimeTextComp.gameObject.SetActive(false);
		OverlayManager.Instance.MoveBackButtonBot();
		OverlayManager.Instance.BackButton.gameObject.SetActive(false);
		OverlayManager.Instance.PauseButton.gameObject.SetActive(false);
		MainCanvas.gameObject.SetActive(true);

		FSM();
	}

	#endregion

	#region Internal method

	void ActivateJoystick()
	{
		if((bool) Settings.Local.IsUsingJoystick.Value)
		{
			CFJoystick.SetActive(true);
		}
		else
		{
			CFJoystick.SetActive(false);
		}
	}

	bool IsNextLevelAvailable()
	{
		int nextLevel = CurrentLevel + 1;

		if(nextLevel > LevelCount)
		{
			return false;
		}
		else
		{
			GameUtil.UnlockLevel(GameUtil.GetLevelName(nextLevel));
			return true;
		}
	}

	bool IsGameWin()
	{
		if(ResultHolder.GetChild(0).name == "Finished")
		{
			return true;
		}

		return false;
	}

	public void PauseGame(bool isPause)
	{
		if(isPause)
		{
			Time.timeScale = 0.00000001f;
		}
		else
		{
			Time.timeScale = 1;
		}

		OverlayManager.Instance.PauseButton.enabled = (!isPause);
	}
	#endregion

	#region Singleton
	private static ControlCenter _instance;
	public static ControlCenter Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(ControlCenter)) as ControlCenter;
			}
			
			return _instance;
		}
	}
	#endregion
}
