/*
 * Turns bump and impact events from FC_Event into camera shakes on the ProCamera2DShake singleton.
 * It subscribes in OnEnable and unsubscribes in OnDisable, so a disabled object gets no shakes.
 */
using UnityEngine;

using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine.UI;

public class FC_CameraShakeController : MonoBehaviour {

	private void OnEnable()
	{
		FC_Event.OnShake_BumpE += OnBump;
		FC_Event.OnShake_ImpactE += OnImpact;

	}

	private void OnDisable()
	{
		FC_Event.OnShake_BumpE -= OnBump;
		FC_Event.OnShake_ImpactE -= OnImpact;
	}

	Sequence seq_impact_cooldown;
	bool isCanImpact = true;

	void OnBump()
	{
		// The string selects a shake preset by name.
		ProCamera2DShake.Instance.ShakeUsingPreset ("Hit_Bump");
	}

	void OnImpact()
	{
		ProCamera2DShake.Instance.ShakeUsingPreset ("Hit_Impact");
	}

	void DoImpactCooldown()
	{
		if (!isCanImpact) {
			OnBump ();
		} else {

			if (seq_impact_cooldown != null && seq_impact_cooldown.IsActive ()) {
				seq_impact_cooldown.Kill ();
			}

			seq_impact_cooldown = DOTween.Sequence ();
			seq_impact_cooldown.InsertCallback (0.3f, () => {
				isCanImpact = true;
			});
		}
	}
}
