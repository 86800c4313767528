/*
 * Unity component whose Start hook runs once on enable and does nothing.
 */
using UnityEngine;

public class Example : MonoBehaviour 
{
		
	private void Start()
	{
	}
	
}
