/*
 * Runs the first-play tutorial. Awake reads the saved flag and starts at STEP_1 only if the
 * tutorial is unfinished, and Start then tells SkillManager that it has begun. DoTutorial only
 * moves steps forward. OnCompleteTutorial saves completion only from STEP_3.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 첫 실행 튜토리얼 : 믹스 패널 열기 -> 합성 -> 패널 닫기
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public bool CompleteTutorial;
    public TutorialSteps CurrentStep;

    string DB_CompleteTutorial = "CompleteTutorial";

    void Awake()
    {
        Instance = this;
        CompleteTutorial = ObscuredPrefs.GetBool(DB_CompleteTutorial, false);
        CurrentStep = CompleteTutorial ? TutorialSteps.NONE : TutorialSteps.STEP_1;
    }

    void Start()
    {
        if (!CompleteTutorial)
        {
            SkillManager.Instance.OnStartTutorial();
        }
    }

    public void DoTutorial(int step)
    {
        // Steps never go back; at STEP_2, DoTutorial(1) changes nothing.
        if ((int)CurrentStep < step)
        {
            CurrentStep = (TutorialSteps)step;
        }
    }

    public void OnCompleteTutorial()
    {
        // 합성까지 마친 뒤에 패널을 닫아야 완료
        if (CurrentStep != TutorialSteps.STEP_3)
        {
            return;
        }
        CompleteTutorial = true;
        CurrentStep = TutorialSteps.NONE;
        ObscuredPrefs.SetBool(DB_CompleteTutorial, true);
        SkillManager.Instance.OnCompleteTutorial();
    }
}
