/*
 * Central store for gameplay visual and sound effects, reached through the static Instance.
 * Callers pass a world position, and the matching particle system, placed in advance, is moved
 * there and played. It also drops and lifts a cage over the player, pulses an alarm panel, fades
 * two vignettes, slides in feedback text and counts down an orb bonus. Most motion runs through
 * LeanTween. Tween ids kept in fields let a new request cancel the running tween of the same kind
 * before it starts. Instance is only set in Awake, so callers need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FXManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake with no duplicate check, so the last FXManager to wake wins.
	/// </summary>
	public static FXManager Instance;

	public GameObject cage;
	public GameObject cageParticles;
	public ParticleSystem[] cageSmokeParticles;
	public Animation heavyScreenshake;
	public ParticleSystem enemyKillExplosion;
	public ParticleSystem CamoParticles;
	public GameObject alarmPanel;
	public ParticleSystem fallParticle1;
	public ParticleSystem fallParticle2;
	public ParticleSystem mageImplosionParticles;
	public ParticleSystem mageExplosionParticles;
	public ParticleSystem gasReleaseParticles;
	public GameObject fallParticles;
	public GameObject WhiteFlashGO;
	public ParticleSystem bushParticles;
	public AudioClip bushMovementSound;
	public ParticleSystem foinParticles;
	public Text feedbackText;
	public GameObject feedbackTextPanel;
	public AudioClip SmokeBombSound;
	public AudioSource AlarmLoop;
	public GameObject OrbBonusWidget;
	public Text OrbBonusText;
	public ParticleSystem orbBonusParticles;

	/// <summary>
	/// LeanTween ids of the current shake and feedback-text tweens; -1 means none has been started
	/// yet.
	/// </summary>
	int ltshake = -1;
	int ltid = -1;
    public Camera GameCamera;

	// Use this for initialization
	void Awake () {
		Instance = this;
		OrbBonusWidget.SetActive(false);
	}

	public void HeavyScreenShake()
	{
		// Camera shake
		if(!LeanTween.isTweening(ltshake))
		{
			// A new shake starts only when none is running, so repeated calls do not stack. It
			// moves the camera's local X to this object's local x plus 5 in 0.05 seconds and
			// ping-pongs back twice.
			ltshake = LeanTween.moveLocalX(GameCamera.gameObject, transform.localPosition.x+5f, 0.05f).setLoopPingPong(2).id;		
		}
	}

	public void MakeCageFall()
	{
		// Does nothing once the game is over.
		if(GameManager.Instance.GameIsOver)
			return;

		cage.SetActive(true);
		// The cage spawns at height 75 above the player's x and z, then drops to local y 0 in 0.3
		// seconds. On landing it squashes to y 0.9 and x 1.1 and springs back, plays the first
		// four smoke systems and shakes the screen. cageSmokeParticles needs at least four
		// entries.
		cage.transform.position = new Vector3(PlayerControl.Instance.transform.position.x, 75f, PlayerControl.Instance.gameObject.transform.position.z);
		cageParticles.transform.position = PlayerControl.Instance.transform.position;
		LeanTween.moveLocalY(cage, 0, 0.3f).setOnComplete(
			part1 => 
			{
				LeanTween.scaleY(cage, 0.9f, 0.2f).setLoopPingPong(1);
				LeanTween.scaleX(cage, 1.1f, 0.2f).setLoopPingPong(1);
				cageSmokeParticles[0].Play();
				cageSmokeParticles[1].Play();
				cageSmokeParticles[2].Play();
				cageSmokeParticles[3].Play();

				HeavyScreenShake();
			}
		);
	}

	public void RemoveCage()
	{
		if(GameManager.Instance.GameIsOver)
			return;
		
		cageParticles.transform.position = PlayerControl.Instance.transform.position;
		LeanTween.scaleY(cage, 0.9f, 0.2f).setLoopPingPong(1);
		// Only the X squash has a completion callback, so the lift waits for the squash to end.
		// The cage then rises to local y 150 in 0.5 seconds and is hidden, with a shake.
		LeanTween.scaleX(cage, 1.1f, 0.2f).setLoopPingPong(1).setOnComplete(
			x => {
				LeanTween.moveLocalY(cage, 150, 0.5f).setOnComplete(
					part1 => 
					{
						cage.SetActive(false);
						HeavyScreenShake();
					}
				);
			}
		);
	}

	public void DisplayAlarm()
	{
		alarmPanel.SetActive(true);
		// Pulses the panel's alpha toward 0.45 in 0.5 second swings. StopDisplayAlarm cancels it.
		LeanTween.alpha(alarmPanel.GetComponent<RectTransform>(), 0.45f, 0.5f).setLoopPingPong(0);
		if(UserConfig.SoundFX)
		{
			AlarmLoop.Play();
		}
		// Music fades out while the alarm shows, and StopDisplayAlarm fades it back in. The alarm
		// loop plays only when SoundFX is on.
		BackgroundMusicManager.Instance.FadeOutVolume(0.5f);
	}

	public void StopDisplayAlarm()
	{
		alarmPanel.SetActive(false);
		// Cancelling every tween on the panel stops the pulse. The alpha is then tweened back
		// toward 0.
		LeanTween.cancel(alarmPanel);
		LeanTween.alpha(alarmPanel.GetComponent<RectTransform>(), 0f, 0.5f);
		if(UserConfig.SoundFX)
		{
			AlarmLoop.Stop();
		}
		BackgroundMusicManager.Instance.FadeInVolume(0.5f);
	}

	public void PlayEnemyKillParticles(Vector3 realWorldPosition)
	{
		enemyKillExplosion.transform.position = realWorldPosition;
		enemyKillExplosion.Play();
	}

	public void PlayFalParticlesAt(Vector3 realWorldPosition)
	{
		// Each part is used only while its object is active. Inactive parts are skipped rather
		// than re-enabled.
		if(fallParticles.activeSelf)
			fallParticles.transform.position = realWorldPosition;
		if(fallParticle1.gameObject.activeSelf)
			fallParticle1.Play();
		if(fallParticle2.gameObject.activeSelf)
			fallParticle2.Play();
	}

	public void PlayCamoParticles(Vector3 realWorldPosition)
	{
		CamoParticles.transform.position = realWorldPosition;
		CamoParticles.Play();
	}

	public void PlayWhiteFlash()
	{
		WhiteFlashGO.SetActive(true);
		// The flash object stays visible for 0.05 seconds, and the hide is called by name through
		// Invoke.
		Invoke("HideWhiteFlash", 0.05f);
	}

	public void HideWhiteFlash()
	{
		WhiteFlashGO.SetActive(false);
	}

	private int	LTvignetteid;
	public Image VignetteImage;
	public void ShowVignette()
	{
		VignetteImage.gameObject.SetActive(true);
		// The previous vignette tween is cancelled, so a show and a hide can interrupt each other.
		// Each fade starts from the current colour, so reversing in mid-fade does not jump. This
		// one fades to alpha 0.75 in 0.5 seconds.
		LeanTween.cancel(LTvignetteid);
		LTvignetteid = LeanTween.value(this.gameObject, updateVignetteColor, VignetteImage.color, new Color(1,1,1,0.75f), 0.5f).id;
	}
	public void updateVignetteColor(Color c)
	{
		VignetteImage.color = c;
	}
	public void HideVignette()
	{
		LeanTween.cancel(LTvignetteid);
		// Fades to alpha 0 and deactivates the image when done. If ShowVignette is called during
		// the fade, it cancels this tween, so the deactivation never runs.
		LTvignetteid = LeanTween.value(this.gameObject, updateVignetteColor, VignetteImage.color, new Color(1,1,1,0f), 0.5f).setOnComplete(
			w => {
				VignetteImage.gameObject.SetActive(false);
			}).id;
	}

	private int	LTvignetteKillid;
	public Image VignetteKillImage;
	/// <summary>
	/// Same pattern as the vignette, with its own tween id and a faster 0.25 second fade.
	/// </summary>
	public void ShowVignetteKill()
	{
		VignetteKillImage.gameObject.SetActive(true);
		LeanTween.cancel(LTvignetteKillid);
		LTvignetteKillid = LeanTween.value(this.gameObject, updateVignetteKillColor, VignetteKillImage.color, new Color(1,1,1,0.75f), 0.25f).id;
	}
	public void updateVignetteKillColor(Color c)
	{
		VignetteKillImage.color = c;
	}
	public void HideVignetteKill()
	{
		LeanTween.cancel(LTvignetteKillid);
		LTvignetteKillid = LeanTween.value(this.gameObject, updateVignetteKillColor, VignetteKillImage.color, new Color(1,1,1,0f), 0.25f).setOnComplete(
			w => {
				VignetteKillImage.gameObject.SetActive(false);
			}).id;
	}

	public void PlayBushParticles(Vector3 realWorldPosition)
	{
		// When no bush system is assigned, neither particles nor sound play.
		if(bushParticles != null)
		{
			bushParticles.transform.position = realWorldPosition;
			bushParticles.Play();
			SoundManager.Instance.Play(bushMovementSound);
		}
	}

	public void PlaySmoleParticles(Vector3 realWorldPosition)
	{
		// Reuses the enemy-kill explosion system and adds the smoke-bomb sound.
		enemyKillExplosion.transform.position = realWorldPosition;
		enemyKillExplosion.Play();
		SoundManager.Instance.Play(SmokeBombSound);
	}

	public void PlayTeleportStartParticles(Vector3 realWorldPosition)
	{
		mageImplosionParticles.transform.position = realWorldPosition;
		mageImplosionParticles.Play();
	}

	public void PlayTeleportEndParticles(Vector3 realWorldPosition)
	{
		mageExplosionParticles.transform.position = realWorldPosition;
		mageExplosionParticles.Play();
	}

	public void PlayFeedbackText(string textTodisplay)
	{
		// Both short overloads keep the text for 2 seconds.
		PlayFeedbackText(textTodisplay, null, 2f);
	}

	public void PlayFeedbackText(string textTodisplay, AudioClip sound)
	{
		PlayFeedbackText(textTodisplay, sound, 2f);
	}

	public void PlayFeedbackText(string textTodisplay, AudioClip soundOnArrive, float duration)
	{
		feedbackText.text = textTodisplay;
		// The panel starts one canvas width to the left and slides to 0 in 0.2 seconds.
		// soundOnArrive plays when the slide ends, and the one-argument overload passes null for
		// it. A random transition sound plays on each slide.
		feedbackTextPanel.transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, 0);

		if(ltid != -1)
			LeanTween.cancel(ltid);

		SoundManager.Instance.Play(UIGameplayController.Instance.TransitionSoundFX[Random.Range(0,UIGameplayController.Instance.TransitionSoundFX.Count)]);
		ltid = LeanTween.moveLocalX(feedbackTextPanel, 0f, 0.2f).setEase(LeanTweenType.easeInOutCirc).setOnComplete(
			w => {
				SoundManager.Instance.Play(soundOnArrive);
			}
		).id;

		// Any pending hide is cancelled, so a new message gets its full duration. A duration of 0
		// or less keeps the text until HideFeedbackText is called.
		CancelInvoke("HideFeedbackText");
		if(duration > 0f)
			Invoke("HideFeedbackText", duration);
	}

	public void HideFeedbackText()
	{
		if(ltid != -1)
			LeanTween.cancel(ltid);
		
		SoundManager.Instance.Play(UIGameplayController.Instance.TransitionSoundFX[Random.Range(0,UIGameplayController.Instance.TransitionSoundFX.Count)]);
		// Slides the panel out one canvas width to the right, so the next show enters from the
		// left.
		ltid = LeanTween.moveLocalX(feedbackTextPanel, UIGameplayController.UICanvasWidth, 0.2f).id;
	}

	float nUpdate;
	float lastSoundPlay = 0f;
	int prevVal = -1;
	/// <summary>
	/// Called on each step of the countdown tween. The sound and text change only when the integer
	/// part changes. For example, counting 5 down to 0 shows "+ 4", "+ 3" and so on, with one coin
	/// sound each.
	/// </summary>
	void UpdateOrbText(float val, float ratio)
	{
		if(prevVal != ((int)val))
		{
			prevVal = (int)val;
			SoundManager.Instance.Play(SoundManager.Instance.AddMoneySound);
			lastSoundPlay = Time.realtimeSinceStartup;
			OrbBonusText.text = "+ "+((int)val).ToString();
		}
	}

	public void ShowOrbBonus(int n)
	{
		// The countdown lasts 2 seconds by default.
		ShowOrbBonus(n, 2f);
	}

	float dur;
	int ltOrbBonusid = -1;
	/// <summary>
	/// Shows "+ n" at full scale. After 1 second, StartDecrementOrbBonus counts it down to 0 over
	/// duration, then HideOrbBonus shrinks the widget away. Calling again cancels pending invokes
	/// and tweens, so the sequence restarts cleanly.
	/// </summary>
	public void ShowOrbBonus(int n, float duration)
	{
		CancelInvoke("HideOrbBonus");
		CancelInvoke("StartDecrementOrbBonus");
		LeanTween.cancel(ltOrbBonusid);
		// Cancels tweens on the widget, including an unfinished shrink, and resets the scale the
		// shrink may have left.
		LeanTween.cancel(OrbBonusWidget);

		OrbBonusWidget.transform.localScale = Vector3.one;
		OrbBonusWidget.SetActive(true);
		nUpdate = n;
		OrbBonusText.text = "+ "+nUpdate.ToString();
		dur = duration;

		Invoke("StartDecrementOrbBonus", 1);
	}

	private void StartDecrementOrbBonus()
	{
		// Tweens the value from nUpdate to 0 over dur, and the hide runs when it completes.
		ltOrbBonusid = LeanTween.value(this.gameObject, UpdateOrbText, nUpdate, 0f, dur).setOnComplete(
			HideOrbBonus
		).id;
		orbBonusParticles.Play();
	}

	public void HideOrbBonus()
	{
		// Shrinks to zero in 0.25 seconds, then disables the widget and stops the bonus particles.
		LeanTween.scale(OrbBonusWidget, Vector3.zero, 0.25f).setOnComplete(
			w => {
				OrbBonusWidget.SetActive(false);
				orbBonusParticles.Stop();
			}
		);
	}
}
