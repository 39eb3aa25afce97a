/*
 * Disables its camera, broadcasts its transform as the new camera position on Start, then destroys
 * itself.
 */
using Core.Utils;
using UI;
using UnityEngine;

public class InSceneCamera : MonoBehaviour 
{

	private void Awake()
	{
		this.GetComponent<Camera>().enabled = false;
	}
	// Use this for initialization
	void Start () 
	{
		GameEvents.SendEventNewCameraPosition(transform);
		Destroy(this.gameObject);
	}
}
