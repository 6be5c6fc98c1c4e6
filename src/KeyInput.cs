using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component has no behaviour.
/// </summary>
public class KeyInput : MonoBehaviour
{
	private void Start ()
	{
	}
	
	private static int count = 0;

	// Update is called once per frame
	private void Update () {
	}

}
