/*
 * Plays the game's music and sound effects by name through the AudioController class, exposed as a
 * static Instance that Awake sets so other scripts can call it directly. Music methods go through
 * PlayMusic and effects through Play. OnGameOver chains a scream, the game-over music and a voice
 * line chosen by death type. While enabled, it also listens for sound-setting changes and starts
 * gameplay music if that track is not already playing.
 */
using UnityEngine;

	public class FC_AudioController : MonoBehaviour {

		public static FC_AudioController Instance;

		// Use this for initialization
		private void Awake()
		{
			// Each Awake overwrites Instance, so if several copies exist, callers reach the one
			// that woke last.
			Instance = this;
		}


		#region BGM
		public void PlaySplashSound()
		{
			AudioController.PlayMusic("SplashSound");
		}

		public void PlayMusic_Game()
		{
			AudioController.PlayMusic("Music_Gameplay");
		}
			
		public void OnGameOver(DEATH_TYPE deathType)
		{
			OnScream ();
			AudioController.PlayMusic("Music_GameOver");

			// Only WASTED gets the wasted line; every other death type gets the busted line.
			if (deathType == DEATH_TYPE.WASTED) {
				OnWasted ();
			} else {
				OnBusted ();
			}
		}

		public void PlayMusic_Garage()
		{
			AudioController.PlayMusic("Music_Garage");
		}
		#endregion

		#region SFX

		public void OnCarBump()
		{
			AudioController.Play("Car_Bump");
		}
		public void OnCarImpact()
		{
			AudioController.Play("Car_Impact");
		}

		public void OnHitWater()
		{
			AudioController.Play("Car_HitWater");
		}

		public void OnHitTree()
		{
			AudioController.Play("Car_HitTree");
		}

		public void OnGetCoin()
		{
			AudioController.Play ("Car_GetCoin");
		}

		public void OnGetPowerUp()
		{
			AudioController.Play ("Car_GetPowerUp");
		}

		public void OnThunderStrike()
		{
            AudioController.Play ("Car_ThunderStrike");
        }


		//player sfx
		public void OnScream()
		{
			AudioController.Play("Player_Scream");
		}

		public void OnWasted()
		{
			AudioController.Play("Player_Wasted", 1f ,1f, 0f);
		}

		public void OnBusted()
		{
			AudioController.Play("Player_Busted", 1f ,1f, 0f);
		}

		public void OnButtonPress()
		{
			AudioController.Play ("UI_Button");
		}

        public void OnUITransition()
        {
			AudioController.Play ("UI_Transition");
		}

		//Scratch card
		public void OnGachaMusic()
		{
			AudioController.PlayMusic ("Gacha");
		}
		public void OnPlayScratch()
		{
			AudioController.Play ("gachaScratch");
		}
		public void OnTruckCame()
		{
			AudioController.Play ("gachaTruckCome");
		}
		public void OnOpenTruck()
		{
			AudioController.Play ("gachaOpenTruck");
		}
		public void OnFanFare()
		{
			AudioController.Play ("fanfare");
		}
		#endregion

		private void OnEnable()
		{
			FC_Event.OnUpdate_Setting_SoundE += UpdateSetting;
		}

		private void OnDisable()
		{
			FC_Event.OnUpdate_Setting_SoundE -= UpdateSetting;
		}



		private void UpdateSetting()
		{
			// Runs on each sound toggle, in either direction, so toggling while other music plays
			// switches to gameplay music.
			if (!AudioController.IsPlaying ("Music_Gameplay"))
				PlayMusic_Game ();	
		}
	}
