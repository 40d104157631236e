using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// - Attached to the controller
/// - Call by the controller
/// 
/// - A controller of car health on this controller 
///     - Taking damages
///     - Broken car / Stop the game
///     - Only visual : a direct method call to particle spawner to spawn particle
/// </summary>

public class FC_TankHealth : MonoBehaviour
{
    public int CurrentCarHealth;

    public GameObject LowDamageParticle;
    public GameObject HiDamageParticle;

    private int MaxCarHealth;
    private FC_TankMotor mMotor;

    #region CONTROLLER - Called by controller
    /// <summary>
    /// Must be called before damage is taken: OnCarDamaged uses the motor given here.
    /// </summary>
    public void SetMaxHealth(int hp, FC_TankMotor motor)
    {
        MaxCarHealth = hp;
        mMotor = motor;
        ResetHealth();
    }
    public void ResetHealth()
    {
        CurrentCarHealth = MaxCarHealth;
        LowDamageParticle.SetActive(false);
        HiDamageParticle.SetActive(false);
        FC_Event.OnCarHealthChange(CurrentCarHealth, MaxCarHealth);
    }
    /// <summary>
    /// Each hit costs one point. Hits at zero health are ignored, so the explosion and StopGame
    /// happen only once.
    /// </summary>
    public void OnCarDamaged()
    {
        if (CurrentCarHealth <= 0)
        {
            return;
        }

        ParticleSpawner.Instance.SpawnParticle(transform, PARTICLE_TYPE.EXPLOSION, Vector3.zero);

        CurrentCarHealth--;
        FC_Event.OnCarHealthChange(CurrentCarHealth, MaxCarHealth);
        if (CurrentCarHealth <= 0)
        {
            FC_Event.StopGame(DEATH_TYPE.WASTED);
            mMotor.OnExplode();
            return;
        }

        // Float thresholds. With MaxCarHealth 10, light smoke shows from 4 points and heavy smoke
        // from 2 points, with both active together.
        if (CurrentCarHealth < MaxCarHealth / 2f)
        {
            LowDamageParticle.SetActive(true);
        }
        else
        {
            LowDamageParticle.SetActive(false);
        }

        if (CurrentCarHealth < MaxCarHealth / 4f)
        {
            HiDamageParticle.SetActive(true);
        }
        else
        {
            HiDamageParticle.SetActive(false);
        }
    }
    #endregion
}
