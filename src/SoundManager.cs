using UnityEngine;

/// <summary>
/// 사운드 매니저
/// </summary>
public class SoundManager : MonoBehaviour 
{
	//실제 객체가 있는 게임오브젝트 사운드를 다이나믹 하게 실행시키더라도 GameObject.Find 하는 것이 아니라
	//SoundManager.SoundInstance.PlaySFX(); 으로 실행 할 수 있도록 싱글톤 코드 적용함
	private static SoundManager Instance = null;
	/// 게임 매니저
	private GameManager _GameMng;
	// 사운드 클립들
	public AudioClip[]	sfxClips;
	public AudioClip	driftClip;
	// 코인. 아이템 먹는 소리
	public AudioClip    getCoin;
	//팝업창 뜰 때
	public AudioClip deadUIClip, StarRingingClip, BtnRingingClip, ScrollRingingClip;
	//새 차를 얻었을 때
	public AudioClip getcarWowClip;
	public AudioClip respawnClip;
	public AudioClip useCoinClip;

	//사운드를 실제 플레이할 오디오 소스들
	[HideInInspector]
	public AudioSource sfxAudio, bgmAudio, driftAudio, boosterAudio;
	//배경 음악용 오디오들
	public Transform bgmAudioSource, driftSource, boosterSource;
	//DontDestroyOnLoad 처리 후 true.
	private static bool created;

	//싱글톤 객체를 가져오는 인스턴스
	public static SoundManager SoundInstance
	{
		get { return Instance; }
	}

	void Awake()
	{
		// created is set first. A duplicate returns before it can overwrite Instance or the audio
		// references.
		if (created == false)
		{
			created = true;
			DontDestroyOnLoad(this.gameObject);
		}

		else
		{
			Destroy(this.gameObject);
			return;
		}

		// The GameManager object must exist before this Awake, because every play method reads
		// _SoundOn through it.
		_GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		Instance = GetComponent<SoundManager>();
		//각 속성들과 타입을 변경하고 각 음원을 재생시키는 오브젝트를 참조시킴
		sfxAudio = GetComponent<AudioSource>();
		// driftSource, bgmAudioSource and boosterSource must be assigned and each must carry an
		// AudioSource. sfxAudio comes from this object.
		driftAudio = driftSource.gameObject.GetComponent<AudioSource>();
		bgmAudio = bgmAudioSource.gameObject.GetComponent<AudioSource>();
		boosterAudio = boosterSource.gameObject.GetComponent<AudioSource>();
	}

	//사운드가 켜져 있고 재생 중이 아닐 때만 Bgm 실행
	public void StartBGM()
	{
		// The isPlaying check stops repeated calls from restarting the music.
		if(_GameMng._SoundOn == true && !bgmAudio.isPlaying)
		{
			bgmAudio.Play();
		}
	}

	/// <summary>
	/// 사운드 인스턴스를 가져와  플레이 sfx 클립에 할당된 번호에 따라 실행되는 일반적인 SFX 코드
	/// </summary>
	/// <param name="num">Number.</param>
	public void PlaySFX(int num)
	{
		if(_GameMng._SoundOn == true)
		{
			// num must be a valid sfxClips index. LapEndRinging uses index 0.
			sfxAudio.PlayOneShot(sfxClips[num], 1);
		}
		else
		{
		return;
		}
	}//void

	//코인 acruqistion
	public void GetCoin()
	{
		if(_GameMng._SoundOn == true)
		{
			// The coin clip plays at half volume. PlayOneShot lets clips overlap on the shared
			// source.
			sfxAudio.PlayOneShot(getCoin, 0.5f);
		}
		
		else
		{
			return;
		}
	}

	/// <summary>
	/// 드리프트 루핑 사운드 실행
	/// </summary>
	/// <param name="on"><c>true</c> starts the loop, <c>false</c> stops it.</param>
	public void DriftSound(bool on)
	{
		// With sound off, a stop request is also ignored. A loop that is already playing is
		// silenced only by the mute flags MuteBGM sets.
		if(_GameMng._SoundOn == true)
		{
			if (on == true)
			{
				if (!driftAudio.isPlaying)
				{
					driftAudio.Play();
				}
			}

			else if (on == false)
			{
				if (driftAudio.isPlaying)
				{
					driftAudio.Stop();
				}
			}
		}
		
		else
		{
			return;
		}
	}

	/// <summary>
	/// 죽었을 때 팝업창 쿠쿠쿠 나타남.
	/// </summary>
	public void DeadUIPopup()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(deadUIClip, 1);
		}
	}

	/// <summary>
	/// UI Mute 버튼의 실행으로 설정값 변경에 따라 현재 게임 진행 사운드 중단
	/// </summary>
	public void MuteBGM()
	{
		if(_GameMng._SoundOn == false)
		{
			// Muting leaves the sources playing, so music and loops keep their position and become
			// audible again when unmuted.
			bgmAudio.mute = true;
			sfxAudio.mute = true;
			driftAudio.mute = true;
			boosterAudio.mute = true;
		}
		
		else
		{
			bgmAudio.mute = false;
			sfxAudio.mute = false;
			driftAudio.mute = false;
			boosterAudio.mute = false;
		}
	}

	/// <summary>
	/// 부스터 on일 때 사운드 실행
	/// </summary>
	/// <param name="on"><c>true</c> plays the booster sound, <c>false</c> stops it.</param>
	public void BoosterOn(bool on)
	{
		if(_GameMng._SoundOn == true)
		{
			if (on == true)
			{
				if (!boosterAudio.isPlaying)
				{
					boosterAudio.Play();
				}
			}

			else if (on == false)
			{
				if (boosterAudio.isPlaying)
				{
					boosterAudio.Stop();
				}
			}
		}
		else
		{
			return;
		}
	}

	//이거도 코인.
	public void LapEndRinging()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(sfxClips[0], 1);
		}
		else
		{
			return;
		}
	}
	
	// ★ 획득
	public void StarRinging()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(StarRingingClip, 1);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// UI 버튼 터치 시
	/// </summary>
	public void ButtonRinging()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(BtnRingingClip, 1);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 차량 스크롤뷰에 OnDrag이벤트 실행 시
	/// </summary>
	public void ScrollRinging()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(ScrollRingingClip, 1);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 맵 차량 오픈 효과음 재생
	/// </summary>
	public void AfterGetCar()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(getcarWowClip, 1);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// 리스폰 시 효과음 재생
	/// </summary>
	public void RespawnCar()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(respawnClip, 1);
		}
		else
		{
			return;
		}
	}
	
	/// <summary>
	/// 코인으로 차량 구매 시 사운드 효과
	/// </summary>
	public void UseCoin()
	{
		if(_GameMng._SoundOn == true)
		{
			sfxAudio.PlayOneShot(useCoinClip, 1);
		}
		else
		{
			return;
		}
	}
}
