/*
 * Fades a warning image in as the nearest enemy that can eat the player gets closer, reaching full
 * opacity at zero distance and none beyond DECIDING_MAGNITUDE.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour {
    public float DECIDING_MAGNITUDE = 10f;

    private Sized player;
    private SpawnEnemies game;
    private RawImage img;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player").GetComponent<Sized>();
        game = GameObject.Find("Game").GetComponent<SpawnEnemies>();

        img = GetComponent<RawImage>();
    }
	
	// Update is called once per frame
	void Update () {
        // Starting above the threshold leaves the image hidden when no enemy is a threat.
        float min = DECIDING_MAGNITUDE + 1;

        if(player != null) {
            foreach (GameObject e in game.NonControlledEnemies) {
                if (e.GetComponent<Sized>().canEat(player)) {
                    min = Mathf.Min(((Vector2)e.transform.position - (Vector2)player.transform.position).magnitude, min);
                }
            }
        }


        if (min < DECIDING_MAGNITUDE) {
            Color c = img.color;
            // With the default of 10, a threat 2.5 away gives alpha 0.75.
            c.a = 1f - (min / DECIDING_MAGNITUDE);
            img.color = c;
        }
        else {
            Color c = img.color;
            c.a = 0f;
            img.color = c;
        }
    }
}
