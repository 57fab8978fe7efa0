/*
 * Turns WASD into a normalized force on the player's Rigidbody2D each physics tick. Space adds a
 * five-tick dash that spends energy through Sized, and Escape shows the pause overlay by setting
 * Time.timeScale to 0.
 */
using UnityEngine;
using System;

public class Controls : MonoBehaviour {

	public float speed = 180;
    public float dashSpeed = 7;
	private bool spacePressedLast;

	private Color transparent = new Color (1f, 1f, 1f, 0.0f);
	private Color visible = new Color (1f, 1f, 1f, 1f);

	private GameObject pause;
	private GameObject resume;
	private GameObject deathMessage;
	private AudioSource dashSound;
    private Sized sized;
    private Rigidbody2D rigidbody2d;
    private int dashTime;

    private void Start()
    {
        pause = GameObject.Find("PauseOverlay");
        resume = GameObject.Find("Resume");
        deathMessage = GameObject.Find("DeathMessage");
        dashSound = Utils.CreateAudioSource(gameObject, "dash");
        sized = GetComponent<Sized>();
        rigidbody2d = GetComponent<Rigidbody2D>();
		// Resets the overlays and timeScale, which is global and would otherwise stay 0 after a
		// pause.
		UnPauseGame();
    }
    
    private void FixedUpdate()
    {
        
        Vector2 v = new Vector2(0, 0);
        if (Input.GetKey(KeyCode.W))
        {
            v.y++;
        }

        if(Input.GetKey(KeyCode.S))
        {
            v.y--;
        }
        
        if (Input.GetKey(KeyCode.A))
        {
            v.x--;
        }

        if(Input.GetKey(KeyCode.D))
        {
            v.x++;
        }

        // The dash is edge-triggered: holding Space dashes only once, because spacePressedLast is
        // stored at the end of each tick.
        if (!spacePressedLast && Input.GetKey(KeyCode.Space)) {
            sized.SpendEnergy(100);
            dashTime = 5;
        }
		if (Input.GetKey (KeyCode.Escape)) {

			PauseGame(false);
		}

        // Makes diagonal input as strong as straight input, and with no keys pressed the vector
        // stays zero.
        v.Normalize();

        if(dashTime > 0) {
            v *= dashSpeed;
            dashTime--;
			if(StaticGameObject.Instance.settings.sound)
			dashSound.Play();
        } 

        // The force grows with Sized.getSpeed(); for example, 0.2 gives 180 × 2 = 360 per input
        // unit.
        rigidbody2d.AddForce(v * speed * (1 + 5 * sized.getSpeed()));
        spacePressedLast = Input.GetKey(KeyCode.Space);
    }

	public void PauseGame(bool dead){			
		pause.SetActive (true);
		if (dead) {
			resume.SetActive (false);
			deathMessage.SetActive (true);
		}
		// FixedUpdate stops running at timeScale 0, so resuming has to come through UnPauseGame.
		Time.timeScale = 0;		
	}

	public void UnPauseGame(){
		deathMessage.SetActive (false);
		pause.SetActive (false);
		Time.timeScale = 1;	
	}
}
