/*
 * A collectible that, on contact with the player, adds one gem and plays the player's gem
 * particles, then hides itself. Restart is registered with the current level's reset, so a level
 * reset shows it again.
 */
using UnityEngine;

public class Gem : MonoBehaviour 
{
	private CircleCollider2D _collider;
	private SpriteRenderer _renderer;

	// Use this for initialization
	void Start () 
	{
		_collider = GetComponent<CircleCollider2D>();
		_renderer = GetComponent<SpriteRenderer>();

		Singleton<GamePlayManager>.Instance.currentLevel.AddOnResetLevelFunction(Restart);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		PlayerManager player = other.GetComponent<PlayerManager>();

		if (player != null)
		{
			Singleton<GamePlayManager>.Instance.AddGem();
			player.PlayGemParticles();

			// Turning off the collider stops further stay calls, so one contact counts once.
			_collider.enabled = false;
			_renderer.enabled = false;
		}
	}

	public void Restart()
	{
		_collider.enabled = true;
		_renderer.enabled = true;
	}
}
