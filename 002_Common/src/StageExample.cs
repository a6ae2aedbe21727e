/*
 * Scene script that sets up StageManager on Start. Start passes two SID-to-string maps, the root
 * name Canvas and a SID to Initialize, then binds two BaseStage components found in the scene to
 * Stage1 and Stage2. Each public parameterless method runs one StageManager operation as a
 * coroutine and logs before and after it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Stage;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageExample : MonoBehaviour
{
	void Start()
	{
		IDictionary<SID, string> any = new Dictionary<SID, string>()
		{
			{SID.test, "test/Sprite"}
		};
		IDictionary<SID, string> any2 = new Dictionary<SID, string>()
		{
			{SID.test, "Sprite_Test2"}
		};
		StageManager.Initialize(any,any2, "Canvas", SID.test);
		// GameObject.Find returns null if a path is missing, and the GetComponent call on it then
		// throws, so both objects must exist at Start.
		StageManager.BindStage(SID.Stage1, GameObject.Find("Canvas/Stag1").GetComponent<BaseStage>());
		StageManager.BindStage(SID.Stage2, GameObject.Find("Canvas/Stag2").GetComponent<BaseStage>());		
	}

	public void changeScene()
	{
		CoroutineEx.StartCoroutine(OnChangeScene());
	}

	IEnumerator OnChangeScene()
	{
		DebugEx.Log("OnChangeScene Start");
		// The End log appears only after ChangeScene's coroutine has completed, because this
		// coroutine yields on it.
		yield return CoroutineEx.StartCoroutine(StageManager.ChangeScene(SID.test));
		DebugEx.Log("OnChangeScene End");
	}

	public void addStageOver1()
	{
		CoroutineEx.StartCoroutine(OnAddStageOver1());
	}

	IEnumerator OnAddStageOver1()
	{
		DebugEx.Log("OnAddStageOver1 Start");
		yield return CoroutineEx.StartCoroutine(StageManager.AddStageAOverThenB(SID.test, SID.Stage1));
		DebugEx.Log("OnAddStageOver1 End");
	}

	public void addStageOver2()
	{
		CoroutineEx.StartCoroutine(OnAddStageOver2());
	}

	IEnumerator OnAddStageOver2()
	{
		DebugEx.Log("OnAddStageOver2 Start");
		yield return CoroutineEx.StartCoroutine(StageManager.AddStageAOverThenB(SID.test, SID.Stage2));
		DebugEx.Log("OnAddStageOver2 End");
	}

	public void addStageUnder1()
	{
		CoroutineEx.StartCoroutine(OnAddStageUnder1());
	}

	IEnumerator OnAddStageUnder1()
	{
		DebugEx.Log("OnAddStageUnder1 Start");
		yield return CoroutineEx.StartCoroutine(StageManager.AddStageAUnderThenB(SID.test, SID.Stage1));
		DebugEx.Log("OnAddStageUnder1 End");
	}

	public void removeStage()
	{
		CoroutineEx.StartCoroutine(OnRemoveStage());
	}

	IEnumerator OnRemoveStage()
	{
		DebugEx.Log("OnRemoveStage Start");
		yield return CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.test));
		DebugEx.Log("OnRemoveStage End");
	}

	public void BackStage()
	{
		Application.LoadLevel("Stage_Test");
	}
}
