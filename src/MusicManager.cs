using UnityEngine;

/// <summary>
/// Music manager.
/// </summary>
public class MusicManager : SingletonMono<MusicManager> {

	/// <summary>
	/// BGM
	/// </summary>
	[SerializeField]
	private AudioSource BGM;

	/// <summary>
	/// Sound
	/// </summary>
	[SerializeField]
	private AudioSource Sound;

	/// <summary>
	/// BGM clip
	/// </summary>
	[SerializeField]
	private AudioClip[] BGMClip;

	/// <summary>
	/// Sound clip
	/// </summary>
	[SerializeField]
	private AudioClip[] SoundClip;

	/// <summary>
	/// Mute states come from prefs in Awake, before any Start calls PlayBGM.
	/// </summary>
	private void Awake() {
		SetMusicManager();
	}

	private void Start() {
	}

	// 取得 PlayPrefs 狀態, 設定靜音;
	private void SetMusicManager() {
		BGM.mute = PlayerPrefsManager.IsMusicMute;
		Sound.mute = PlayerPrefsManager.IsSoundMute;
	}

	/// <summary>
	/// Plaies the BGM.
	/// </summary>
	/// <param name="bgm">Bgm.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public void PlayBGM(BGMName bgm, bool loop) {

		// None.
		if((int)bgm - 1 < 0) {
			return;
		}

		BGM.loop = loop;
		if(BGMClip[(int)bgm - 1] != null) {
			BGM.clip = BGMClip[(int)bgm - 1];
			// While muted the clip is still set but not started, and SetBGMMute(false) starts it
			// later.
			if(BGM.mute == false) {
				BGM.Play();
			}
		}
	}

	/// <summary>
	/// Plaies the sound.
	/// </summary>
	/// <param name="sound">Sound.</param>
	public void PlaySound(SoundName sound) {

		// None.
		if((int)sound - 1 < 0) {
			return;
		}

		if(SoundClip[(int)sound - 1] != null) {
			Sound.PlayOneShot(SoundClip[(int)sound - 1]);
		}
	}

	/// <summary>
	/// Sets the BGM mute.
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public void SetBGMMute(bool mute) {
		BGM.mute = mute;
		// The prefs store the mute state. Volume changes below are not stored.
		PlayerPrefsManager.IsMusicMute = BGM.mute;

		// 解除靜音要讓他開始.
		if(BGM.mute == false && BGM.isPlaying == false) {
			BGM.Play();
		}
	}

	/// <summary>
	/// Sets the sound mute.
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public void SetSoundMute(bool mute) {
		Sound.mute = mute;
		PlayerPrefsManager.IsSoundMute = Sound.mute;
	}

	/// <summary>
	/// Sets the BGM volume.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetBGMVolume(float value) {
		// Values outside 0 to 1 are clamped, so 1.5 sets full volume.
		value = Mathf.Clamp01(value);
		BGM.volume = value;
	}

	/// <summary>
	/// Sets the sound volume.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetSoundVolume(float value) {
		value = Mathf.Clamp01(value);
		Sound.volume = value;
	}
}
