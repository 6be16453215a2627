/*
 * During play a trooper walks toward x 0 and, within one unit, kills the hero from its side unless
 * under attack or the hero is dead; Die unregisters it, raises OnTrooperDied, then destroys it.
 */
using UnityEngine;

public class TrooperScript : MonoBehaviour
{
	public const float SPEED = 4f;
	public const float REACH = 1f;

	public delegate void TrooperDied(TrooperScript trooper);
	public static event TrooperDied OnTrooperDied;

	public TrooperSide side;
	public bool underAttack = false;

	void Update()
	{
		if (GameManager.instance.GameState != GameState.GamePlay)
			return;
		float x = transform.position.x;
		if (Mathf.Abs(x) > REACH)
			transform.position = new Vector3(x - (int)side * SPEED * Time.deltaTime, 0, 0);
		else if (!underAttack && !HeroManager.instance.dead)
			HeroManager.instance.Die(side);
	}

	public void Die()
	{
		TroopersManager.instance.troopers.Remove(this);
		if (OnTrooperDied != null)
			OnTrooperDied(this);
		Destroy(gameObject);
	}
}
