/*
 * Empty component; RequireComponent makes Unity add a Canvas alongside it.
 */
using UnityEngine;


[RequireComponent(typeof(Canvas))]
public class CanvasRulers : MonoBehaviour {}
