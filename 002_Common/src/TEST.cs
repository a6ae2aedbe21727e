/*
 * Test stage that logs its lifecycle; ShowStage and HideStage each take two seconds.
 */
using Engine.Stage;
using System.Collections;
using UnityEngine;

public class TEST : BaseStage
{
	TEST_SUB script;
	void Awake()
	{
		Debug.Log("TEST Awake");
	}

	void Start()
	{
	}

	void OnEnable()
	{
	}
	public void Remove()
	{
		// Find returns null when no object named SUB exists, and this line then throws; Destroy
		// takes effect at the end of the frame.
		UnityEngine.Object.Destroy(GameObject.Find("SUB").gameObject);
		UnityEngine.Object.Destroy(gameObject);
	}

	void OnDestroy()
	{
		Debug.Log("TEST OnDestroy");
	}

	public override void AwakeStage()
	{
		Debug.Log("TEST AwakeStage");
	}

	public override IEnumerator ShowStage(SID fromSid, object[] param)
	{
		Debug.Log("TEST ShowStage start");
		yield return new WaitForSeconds(2);
		Debug.Log("TEST ShowStage end");

	}

	public override void EndStage()
	{
		Debug.Log("TEST EndStage");
	}

	public override IEnumerator HideStage()
	{
		Debug.Log("TEST HideStage start");
		yield return new WaitForSeconds(2);
		Debug.Log("TEST HideStage end");
	}
}
