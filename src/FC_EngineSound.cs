/*
 * Drives the car's engine AudioSource from game events. Pitch tracks engine speed, the object is
 * switched on at game start and off at game end, and volume is 1 or 0 from the saved sound
 * setting.
 */
using UnityEngine;

public class FC_EngineSound : MonoBehaviour {

	public AudioSource mEngineSound;

	private void OnEnable()
	{
		FC_Event.OnEngineSoundE += FC_Event_OnEngineSoundE;
		FC_Event.OnGameEndedE += OnGameEnd;
		FC_Event.OnGameStartedE += OnGameStart;
		FC_Event.OnUpdate_Setting_SoundE += UpdateSetting;


	}

	private void OnDisable()
	{
		FC_Event.OnEngineSoundE -= FC_Event_OnEngineSoundE;
		FC_Event.OnGameEndedE -= OnGameEnd;
		FC_Event.OnGameStartedE -= OnGameStart;
		FC_Event.OnUpdate_Setting_SoundE -= UpdateSetting;

	}

	void FC_Event_OnEngineSoundE (float enginespeed_percentage)
	{
		// Maps 0..1 to pitch 0.5..2.0; for example, 0.5 gives 0.5 + 0.75 = 1.25.
		mEngineSound.pitch = 0.5f + (1.5f * enginespeed_percentage);
	}

	void OnGameStart()
	{
		mEngineSound.pitch = 0.5f;
		mEngineSound.gameObject.SetActive (true);

		UpdateSetting ();
	}

	void OnGameEnd(DEATH_TYPE deathType)
	{
		mEngineSound.pitch = 0.5f;
		mEngineSound.gameObject.SetActive (false);
	}

	void Start()
	{
		UpdateSetting ();
	}

	void UpdateSetting()
	{
		if (PlayerProgress.Instance.progressData.isUseSound)
			mEngineSound.volume = 1;
		else
			mEngineSound.volume = 0;
	}
}
