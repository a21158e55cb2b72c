using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class ThreadManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

}
