/*
 * Places its object once at the target's viewport point plus offset.
 */
using UnityEngine;

public class moneyText : MonoBehaviour {

    public Transform target;
    public Vector3 offset;

    void Start()
    {
        transform.position = Camera.main.WorldToViewportPoint(target.position + offset);
    }

    void Update () 
    {
	}
}
