using UnityEngine;

/// <summary>
/// Spawns the particle of a type from Resources "_Particles" at a target, and removes it after
/// lifeTime.
/// </summary>
public class ParticleSpawner : MonoBehaviour
{
	public static ParticleSpawner Instance;

	public float lifeTime = 2f;

	void Awake()
	{
		Instance = this;
	}

	public void SpawnParticle(Transform target, PARTICLE_TYPE type, Vector3 offset)
	{
		GameObject particle = Resources.Load("_Particles/" + type) as GameObject;
		GameObject clone = Instantiate(particle, target.position + offset, Quaternion.identity);
		Destroy(clone, lifeTime);
	}
}
