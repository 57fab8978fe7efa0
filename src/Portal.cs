/*
 * Level exit that spins around z every frame. When the player enters, it passes levelN and the
 * player's Size to AddScore, saves, and loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
	public int levelN;
	public string nextLevel = "";
	public int nextLeveli = -1;
	public float speedOfRotation = -150;
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.CompareTag ("Player")) {
			StaticGameObject staticObject = GameObject.Find ("StaticGameObject").GetComponent<StaticGameObject> ();
			if (staticObject != null) {
				staticObject.AddScore (levelN, (float)col.gameObject.GetComponent<Sized>().Size);
				staticObject.SaveGame ();
			}

			// -1 means load by name from nextLevel; any other value is used as a build index.
			if (nextLeveli == -1) {
				SceneManager.LoadScene (nextLevel);
			} else {
				SceneManager.LoadScene (nextLeveli);
			}
		}
	}

	private void Update()
	{
	transform.Rotate(new Vector3(0,0, speedOfRotation * Time.deltaTime));		
	}
}
