using UnityEngine;

/// <summary>
/// A trigger on a chaser's front bumper: counts what touches it and tells the car at each new
/// contact.
/// </summary>
public class FC_BemperChaser : MonoBehaviour
{
	private Handler_HitSomething onHitSomething;
	private int totalHit;

	public void SetUpBemper(Handler_HitSomething handler)
	{
		onHitSomething = handler;
		totalHit = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		totalHit++;
		if (onHitSomething != null)
		{
			onHitSomething();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (totalHit > 0)
		{
			totalHit--;
		}
	}

	public int getTotal()
	{
		return totalHit;
	}
}
