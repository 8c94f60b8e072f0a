/*
 * Hides this object's renderer, removes the existing Player-tagged object at once if
 * destroyCurrentPlayer is set, and then spawns prefab at this transform.
 */
using UnityEngine;

public class PlayerSpawnerSP : MonoBehaviour 
{

	public GameObject prefab;
	public bool destroyCurrentPlayer;
	
	void Awake () 
	{

	if(gameObject.renderer)
		gameObject.renderer.enabled = false;
		if(destroyCurrentPlayer)	
		if (GameObject.FindWithTag ("Player"))										// Delete current player
			GameObject.DestroyImmediate (GameObject.FindWithTag ("Player"));
		
		Instantiate(prefab, transform.position, transform.rotation);
	}
	
	void Start () 
	{
			
	}
	
	void Update () 
	{
		
	}
}
