/*
 * Marks this object to survive later scene loads, taking effect once Start runs.
 */
using UnityEngine;

public class UIDestroyOnLoadScript : MonoBehaviour
{
	private void Start()
	{
		Object.DontDestroyOnLoad(this);
	}
}
