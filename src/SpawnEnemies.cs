/*
 * Keeps a stream of enemies around the player. Update destroys the enemy farthest from the player
 * until fewer than MAX_ENEMIES remain, and counts frames down to the next Spawn. Spawn draws
 * points just outside the camera view until one lies inside the BG sprite with a Bounds collider
 * to its left, then instantiates a random prefab there at size 900.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class SpawnEnemies : MonoBehaviour
{
	public const int MAX_ENEMIES = 11;

	private Transform player;
	public GameObject[] enemy;
	public List<GameObject> enemies;
    public List<GameObject> NonControlledEnemies { get; private set; }

    private Vector3[] spawningCorners;
	private float bgScale;
    public int toNextSpawn = 150;

	private Camera mainCamera;
	public float areaSize = 5f;

    private void Awake()
    {
        // Created in Awake so that other objects' Start methods, such as RegisterBossScript's, can
        // add to it.
        NonControlledEnemies = new List<GameObject>();
    }

    void Start()
    {
        
        mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
        player = GameObject.Find ("Player").GetComponent<Transform> ();
        enemies = new List<GameObject> ();
        bgScale = GameObject.Find ("BG").GetComponent<Transform> ().localScale.x;
        bgScale = 1;
        spawningCorners = SpriteLocalToWorld (GameObject.Find ("BG").GetComponent<SpriteRenderer> ());
    }

    void Update() {
        if (Time.deltaTime == 0) {
            return;
        }

        // Leaves at most MAX_ENEMIES - 1 before a spawn, so the list holds 11 only until the next
        // frame.
        while (enemies.Count >= MAX_ENEMIES) {
            Debug.Log ("Removing extra enemy");
            int maxIndex = 0;
            float max = 0;
            for (int i = 0; i < enemies.Count; i++) {
                float x = enemies [i].transform.position.x - player.position.x;
                float y = enemies [i].transform.position.y - player.position.y;
                if (x * x + y * y > max) {
                    maxIndex = i;
                    max = x * x + y * y;
                }
            }
            GameObject j = enemies [maxIndex];
            enemies.RemoveAt (maxIndex);
            Destroy (j);
        }

        if (toNextSpawn <= 0) {
            // Counts frames, not seconds: 15 to 24 frames between spawns, since the int upper
            // bound is exclusive, and 150 before the first.
            toNextSpawn = Random.Range (15, 25);
            Spawn ();
        }
        toNextSpawn--; 
    }

	
	private void Spawn () {
		Vector3 position;
		int tries = 0;
		do {
			tries++;
			position = GenerateSpawnPosition ();		
		} while (tries < 15 && !validSpawningPosition (position));
		if (validSpawningPosition (position)) {
			SpawnEnemy (900, position);	
		} else {
			toNextSpawn = 3;
		}
	 }

	 private bool validSpawningPosition (Vector3 position) {
		return validPosition(position);
	 }
	
	 /// <summary>
	 /// Samples the view rectangle grown by areaSize on each side and rejects points inside the
	 /// view, e.g. a view from x -8 to 8 with areaSize 5 draws x from -13 to 13.
	 /// </summary>
	 private Vector3 GenerateSpawnPosition () {
		float x, y;
		Vector2 a = mainCamera.ViewportToWorldPoint(new Vector3(1f, 1f, mainCamera.nearClipPlane));
		Vector2 b = mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, mainCamera.nearClipPlane));
		do
		{
			x = Random.Range(b.x - areaSize, a.x + areaSize);
			y = Random.Range(b.y - areaSize, a.y + areaSize);
		}
		while (b.x <= x && x <= a.x && b.y <= y && y <= a.y);

		return new Vector3(x, y, 0);
	}
	
	public bool validPosition(Vector3 position)
    {
        
        // Corner 0 must be lower-left and corner 1 upper-right, as SpriteLocalToWorld builds them
        // from the bounds min and max.
        if (!(spawningCorners[0].x < position.x && position.x < spawningCorners[1].x &&
            spawningCorners[1].y > position.y && position.y > spawningCorners[0].y))
        {
            return false;
        }

        RaycastHit2D hit = Physics2D.Raycast(position, Vector2.left);
        if (hit.collider == null)
        {
            return false;
        }

        return hit.collider.CompareTag("Bounds") && hit.fraction != 0;
    }
	
	/// <summary>
	/// Drops the object from both lists and destroys it; Sized.eat and crackDie use this.
	/// </summary>
	public void removeEnemy(GameObject enemy) {
		enemies.Remove(enemy);
		NonControlledEnemies.Remove (enemy);
		Destroy(enemy);
	}

	public void respawnEmeny(GameObject enemy)
	{
		removeEnemy(enemy);
	}

	public GameObject SpawnEnemy(float size, Vector3 position) {
		
		int eNo = Random.Range(0, enemy.Length);
		// The enemy is spawned far off at (-5000, -5000) and initialized before being moved, so
		// Sized.initialize runs after Awake and before Start.
		GameObject e = (GameObject)Instantiate (enemy[eNo], new Vector3(-5000, -5000), Quaternion.identity);
		enemies.Add(e);
		e.GetComponent<Sized>().initialize(size);
		e.transform.position = position;
		
		return e;
	}

	private Vector3[] SpriteLocalToWorld (SpriteRenderer sp) {

		Vector3 pos = this.transform.position;
		Vector3[] poss = new Vector3[2];
		poss[0] = pos + sp.bounds.min;
		poss[1] = pos + sp.bounds.max;
		return poss;

	}
}
