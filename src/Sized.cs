/*
 * Size-and-trait body shared by the player and eatable objects. A steps counter gates readiness:
 * Awake, Start and each initialize call add one, and Update turns 3 into 4 and shows the sprite.
 * Only from then on does the object scale by the cube root of size, decay and take part in eating.
 * The player's collisions with Eatable objects eat food, settle fights by size times Aggression,
 * or kill the player, and eaten objects fire their OnEaten events and leave the spawner.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class Sized : MonoBehaviour
{	
	public double size;
	public double Size {
		get { return size; }
		set { size = value; }
	}
	private double dieCutoff;

    public Vector3 traits = Vector3.one;
	public DangerStates dangerState;
	
	public float Aggression {
		// Fight multiplier: 1 plus half the y component that Utils.SumOne returns for traits.
		get { return 1 + getAggression () * 0.5f; }
	}

    public SizedStates state;
    
    private Transform trans;
	
	void UpdateColor () {
		// The skin checks run in order, so a later match wins: on a tie for max, green beats red
		// and red beats yellow, and white overrides all when every trait is under 0.35. With no
		// match, the sprite stays as it is.
		if (name == "Player") {
            Texture2D newSkin = null;
            float max = Mathf.Max (new float[] { getSpeed (), getNoDecay (), getAggression () });
            if (getSpeed () > 0.45 && getSpeed () == max) {
                newSkin = Resources.Load<Texture2D>("Player/yellow");
            }
            if (getAggression () > 0.45 && getAggression () == max) {
                newSkin = Resources.Load<Texture2D>("Player/red");
            }
            if (getNoDecay () > 0.45 && getNoDecay () == max) {
                newSkin = Resources.Load<Texture2D>("Player/green");
            }
            if (getNoDecay () < 0.35 && getAggression () < 0.35 && getSpeed () < 0.35) {
                newSkin = Resources.Load<Texture2D>("Player/white");
            }

            if (newSkin != null) {
                GetComponent<SpriteRenderer> ().sprite = Sprite.Create (
                    newSkin, 
                    new Rect (0f, 0f, newSkin.width, newSkin.height),
                    new Vector2 (0.5f, 0.5f));
            }
        }
	}
    
	private int steps;
	
	/// <summary>
	/// Example: a nonzero inspector size gives 1 here plus 1 from initialize, Start makes 3 and the
	/// next Update makes 4; with size 0 the object waits at 2 until something calls initialize.
	/// </summary>
	void Awake () {
        GetComponent<SpriteRenderer>().enabled = false;
		steps++;
		if (size != 0) {
			initialize (size);
		} else {
			Size = 0.1;
		}
    }
		
	void Start ()
	{
		dieCutoff = 800;

        game = GameObject.Find("Game");

		trans = gameObject.GetComponent<Transform> ();
		steps++;

		eatSound = Utils.CreateAudioSource (gameObject, "eat");
	}

    public GameObject dieParticles;

    public bool ReadDefaultScale = false;
    Vector3 BaseSize = Vector3.one;

    public Component[] events;

    // Update is called once per frame
    private AudioSource eatSound;

    void Update ()
    {	
		if (steps == 3) {
			if (ReadDefaultScale) {
			    // Divides out the scale factor so the placed scale is kept at the starting size.
			    BaseSize = transform.lossyScale / (float) (Curt (size) / 300);
			}
			GetComponent<SpriteRenderer>().enabled = true;
			// The scale factor is the cube root of size over 300, e.g. size 27,000,000 gives
			// 300/300 = 1.
			trans.localScale = BaseSize * (float) (Curt (size) / 300);
            steps++;
                UpdateColor();
		}

        if (ready() && state == SizedStates.NORMAL) {
			GetComponent<SpriteRenderer>().enabled = true;
            trans.localScale = BaseSize * (float)(Curt(size) / 300);
            // The death check runs before decay, and die sets DEAD, so this block stops running
            // afterwards.
            if (Size <= dieCutoff)
            {
                die();
            }
            // Decay grows with the square root of size and shrinks with noDecay, e.g. Size 900
            // with noDecay 0 loses 3e-6 per frame.
            Size -= 0.0000001 * Mathf.Sqrt((float)Size) * (1f / (1f + getNoDecay()));       
        }
    }

    public void initialize(double size)
    {
        Size = size;
        steps++;
    }

    public void eat(Sized eatable)
    {
		
        Size = Size + eatable.Size;
        traits = traits + eatable.traits;
			UpdateColor ();

		if (StaticGameObject.Instance.settings.sound) {
			eatSound.PlayOneShot (eatSound.clip);
		}

        foreach (Component action in eatable.events) 
        {
            if (action is OnEaten)
            {
                (action as OnEaten).Action();
            }
        }
		
        GameObject.Find("Game").GetComponent<SpawnEnemies>().removeEnemy(eatable.gameObject);

        Destroy(eatable.gameObject);
    }
    
    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only the player eats here, and both sides must be ready, so objects that are still
        // initializing are ignored.
        if (ready() && gameObject.CompareTag("Player") 
			&& coll.gameObject.CompareTag ("Eatable")
			&& coll.gameObject.GetComponent<Sized>().ready())
        {
            DangerStates target = coll.gameObject.GetComponent<Sized>().dangerState;

            if (target == DangerStates.FOOD)
            {
                Sized eatable = coll.gameObject.GetComponent<Sized>();
                if (eatable != null)
                {	
                    eat (eatable);
                }
            }
            else if (target == DangerStates.FIGHT)
            {
                // If neither side outweighs the other, nothing happens.
                if (canEat(coll.gameObject.GetComponent<Sized>()))
                {
                    Sized eatable = coll.gameObject.GetComponent<Sized>();
                    eat (eatable);
                }
                else if (canBeEaten(coll.gameObject.GetComponent<Sized>())) 
                {
                    KillPlayer();
                }
            }
        }
    }
        
    public bool canEat(Sized target)
    {
		// Strict comparison, e.g. 1000 × 1.2 = 1200 beats 1100 × 1.0 = 1100, while equal products
		// let neither side eat.
		return (size * Aggression > target.size * target.Aggression);
    }

    public bool canBeEaten(Sized target)
    {
        return target.canEat(this);
    }

    private double Curt(double val)
    {
        return Math.Pow(val, 1.0/3.0);
    }

    public bool ready()
    {
        return steps == 4;
    }

    public void die()
    {

        if (gameObject.CompareTag("Player"))
        {
            KillPlayer();
        }

        state = SizedStates.DEAD;
    }

    GameObject game;

    public void crackDie()
    {
        Instantiate(dieParticles, transform.position, Quaternion.identity);
        game.GetComponent<SpawnEnemies>().removeEnemy(gameObject);
        Destroy(gameObject);
    }

    public void SpendEnergy(float energy)
    {
        size -= energy;
    }

    public void KillPlayer()
    {
        // Detaching the camera first keeps it in the scene once the player object is destroyed.
        GameObject.Find("Main Camera").transform.parent = null;
        GameObject.Find ("Player").GetComponent<Controls> ().PauseGame (true);
				Destroy(GameObject.Find ("Player"));
    }
    
    public float getSpeed()
    {
        return Utils.SumOne(traits).x;
    }

    public float getAggression()
    {
        return Utils.SumOne(traits).y;
    }
    
    public float getNoDecay()
    {
        return Utils.SumOne(traits).z;
    }

    public void addSpeed(float v)
    {
        traits[0] += v;
		UpdateColor ();
    }

    public void addAggression(float v)
    {
        traits[1] += v;
		UpdateColor ();
    }

    public void addNoDecay(float v)
    {
        traits[2] += v;
		UpdateColor ();
    }
}
