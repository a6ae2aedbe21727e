/*
 * Component whose id and arrays, including the private integers, are serialized for the Inspector.
 */
using UnityEngine;

public class ListTester : MonoBehaviour {
    public int id;
    [SerializeField]
    private int[] integers;
    public Vector3[] vectors;
    public Transform[] objects;
}
