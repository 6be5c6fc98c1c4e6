/*
 * Runs a level scene. On wake it raises the shared complexity, registers its Messenger.Handler
 * methods and resets the per-level counters, then it reacts to player messages. A death hides the
 * player, scatters the body parts and head from the player's position with the player's last
 * velocity, and points the camera at the head; a respawn undoes this. Pausing and finishing freeze
 * time with Time.timeScale = 0 before showing a dialog, and finishing also advances and saves
 * level progress unless the scene is generated.
 */
using System.Collections.Generic;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;

public class LevelHelper : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene loads: each level wake adds 0.05 until the value reaches 1.
	/// </summary>
	public static float complexity = 0;
	public bool building;
	public bool generator;
	[SerializeField] 
	private ParticleSystem dead;
	
	[SerializeField] 
	private GameObject head;

	[SerializeField] 
	private GameObject parts;

	private GameObject player;
	private PlayerController playerController;

	private bool isDead;

	public AudioSource die;
	
	private void Awake()
	{
		if (complexity < 1f) complexity += 0.05f;
		Messenger.RegisterAll(this);
		GameManager.SetDieCount(0);
		GameManager.SetCoinCount(0);
	}

	private void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		CameraFollow.Instance.Target = player.transform;
		playerController = player.GetComponent<PlayerController>();
		
		// Shows the promo at most once per setting of firstLevelSelect, only on level id 4, and
		// only while the remote VideoAdvertisement flag is on (true when the setting is absent).
		if (RemoteSettings.GetBool("VideoAdvertisement", true) && GameManager.Instance.firstLevelSelect && GameManager.GetCurrentLevel() == 4)//promoDialog
		{
			GameManager.Instance.firstLevelSelect = false;
			DialogSingleton<PromoDialog>.Instance.Init();
			DialogSingleton<PromoDialog>.Instance.Show();
		}
	}

    [Messenger.Handler("OnPlayerDied")]
	private void OnPlayerDied()
    {
		GameManager.SetDieCount(GameManager.GetDieCount() + 1);
	    Die();
    }

	private void Die()
	{
		isDead = true;

		// Velocity is read before SetActive(false) so the parts inherit the player's motion.
		Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;
		
		player.SetActive(false);
		parts.SetActive(true);
		
		for (int i = 0; i < parts.transform.childCount; i++)
		{
			Transform item = parts.transform.GetChild(i);
			item.transform.position = player.transform.position;
			// Each part gets 1 to 3 times that velocity and a starting rotation between -15 and
			// 15.
			item.GetComponent<Rigidbody2D>().velocity = velocity * Random.Range(1, 3.0f);
			item.GetComponent<Rigidbody2D>().rotation = Random.Range(-15, 15.0f);
		}
		
		head.transform.position = player.transform.position;
		head.GetComponent<Rigidbody2D>().velocity = velocity;
		CameraFollow.Instance.Target = head.transform;
		
		dead.transform.position = player.transform.position + new Vector3(0, -0.5f, 0);
		dead.Play();

		if (GameManager.GetSound())
		{
			die.Play();
		}
	}

	[Messenger.Handler("OnPlayerRespawned")]
	private void OnPlayerRespawned()
	{
		// This guard makes repeated respawn messages do nothing while the player is alive.
		if (!isDead)
		{
			return;
		}

		isDead = false;
		
		parts.SetActive(false);
		player.SetActive(true);
		playerController.Reset();
		CameraFollow.Instance.Target = player.transform;
	}

	// Restart: back to the start whether the player is alive or dead.
	[Messenger.Handler("OnPlayerRespawnedImmediately")]
	private void OnPlayerRespawnedImmediately()
	{
		// Forcing isDead lets the respawn path run even for a living player.
		isDead = true;
		OnPlayerRespawned();
	}

	[Messenger.Handler("OnPaused")]
	private void OnPaused()
	{
		Time.timeScale = 0;
		DialogSingleton<PauseDialog>.Instance.Show();
	}

	[Messenger.Handler("OnGameEnded")]
	private void OnGameEnded()
	{
		Time.timeScale = 0;

		MyAnalytics.CustomEvent("Progress/LevelCompleted", new Dictionary<string, object>
		{
			{"level_id",GameManager.GetCurrentLevel()}
		});
		
		// A generated level has no next catalogue entry, so it only shows its own dialog.
		if (!generator)
		{
			int levelId = GameManager.GetNextLevelId();
            
			// -1 is stored when this was the last level, and then nothing is opened or saved.
			GameManager.Data.NextLevelId = levelId;

			if (levelId != -1)
			{
				GameManager.OpenLevel(levelId);
				GameManager.SetCurrentLevel(levelId);
				// Save runs after opening and selecting the level so that both persist.
				GameManager.Save();	
			}
			DialogSingleton<CompletedDialog>.Instance.Show();
		}
		else
		{
			DialogSingleton<CompletedGeneratorDialog>.Instance.Show();
		}
	}

}
