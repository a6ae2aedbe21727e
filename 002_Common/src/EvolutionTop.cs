/*
 * Top bar of the evolution screen. Back reopens the enhancement screen for PreviousSelectCardID
 * when one was passed in, then hides the evolution stage. Home opens the main menu, and the teach
 * button replays the evolution tutorial.
 */
using UnityEngine;
using System.Collections;
using Engine.Stage;


public class EvolutionTop : TopBar
{
    private EvolutionController _evolutionController;

    public override void AwakeStage()
    {
        base.AwakeStage();
        _evolutionController = (EvolutionController)StageManager.GetStage(SID.EvolutionController);
        if (_evolutionController == null)
        {
            DebugEx.LogError("EvolutionTop : EvolutionController is Not Find");
            return;
        }
    }

    public override void EndStage() { }
    public override void OnSendTopBarBackMessage()
    {
        CoroutineEx.StartCoroutine(OnBack());
    }

    /// <summary>
    /// The enhancement screen is shown first and the evolution stage is hidden only after that has
    /// finished.
    /// </summary>
    private IEnumerator OnBack()
    {
        if (_evolutionController.PreviousSelectCardID != string.Empty)
        {
            yield return CoroutineEx.StartCoroutine(EnhanceController.Show(_evolutionController.PreviousSelectCardID));
        }
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.EvolutionController));
    }

    public override void OnSendTopBarHomeMessage() { CoroutineEx.StartCoroutine(MainMenuController.Show()); }
    public override void OnSendTopBarTeachMessage()
    {
        GuideController.goTeachUI(Guide.TutorialStep.GOVERNMENT_EVOLUTION_EXPLAIN, SID.EvolutionController);
    }
}
