/*
 * Counts hit points for a chaser and switches two damage particles according to how much health
 * remains. SetUpHealth must run before any damage, since OnCarDamaged reports destruction to the
 * stored controller. ResetHealth refills health to the stored maximum and hides both particles.
 */
using UnityEngine;
using DG.Tweening;

public class FC_ChaserHealth : MonoBehaviour
{
    private FC_ChaserController parent;
    public int CurrentCarHealth;
    private int MaxCarHealth;
    public GameObject LowDamageParticle;
    public GameObject HiDamageParticle;

    public void SetUpHealth(FC_ChaserController par, int max_hp)
    {
        parent = par;
        MaxCarHealth = max_hp;
        CurrentCarHealth = MaxCarHealth;
    }

    public void ResetHealth(){
        CurrentCarHealth = MaxCarHealth;
        if (LowDamageParticle != null && HiDamageParticle != null)
        {
            LowDamageParticle.SetActive (false);
            HiDamageParticle.SetActive (false);
        }
    }

    // Control Health
    public void OnCarDamaged(bool isPlayerHit)
    {
        // Hits are ignored once health is at zero, so OnCarDestroyed is called once per life.
        if(CurrentCarHealth <= 0){
            return;
        }
        ParticleSpawner.Instance.SpawnParticle (transform, PARTICLE_TYPE.EXPLOSION, new Vector3 ());
        CurrentCarHealth -= 1;

        if (CurrentCarHealth <= 0)
        {
            if(isPlayerHit){
                FC_AchievementController.Instance.AchievementTrigger (name.ToLower ());
            }
            if (LowDamageParticle != null && HiDamageParticle != null)
            {
                LowDamageParticle.SetActive (false);
                HiDamageParticle.SetActive (true);
            }
            // The controller then stops the car and schedules its removal.
            parent.OnCarDestroyed();
        }
        else
        {
            if (LowDamageParticle != null && HiDamageParticle != null)
            {
                // With MaxCarHealth 4, health 1 is below 2 and turns on the low particle, but it
                // is not below 1, so the high one stays off.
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
        }
    }
}
