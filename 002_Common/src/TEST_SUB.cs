/*
 * Test component that logs its Unity lifecycle; Show and Hide log, then make a yielding caller
 * wait two seconds.
 */
using System.Collections;
using UnityEngine;

public class TEST_SUB : MonoBehaviour
{
	void Awake()
	{
		Debug.Log("TEST_SUB Awake");
	}

	void Start()
	{
		Debug.Log("TEST_SUB Start");
	}

	void OnEnable()
	{
		Debug.Log("TEST_SUB OnEnable");
	}

	void OnDestroy()
	{
		Debug.Log("TEST_SUB OnDestroy");
	}

	public IEnumerator Show()
	{
		DebugEx.Log("TEST_SUB Show");
		yield return new WaitForSeconds(2);
	}

	public IEnumerator Hide()
	{
		DebugEx.Log("TEST_SUB Hide");
		yield return new WaitForSeconds(2);
	}
}
