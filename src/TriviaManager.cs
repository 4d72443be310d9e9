/*
 * Runs a ten-question trivia quiz whose progress lives in PlayerPrefs: CurrQueNo holds the
 * zero-based current question and AnswersCount the correct answers, so both survive restarts.
 * Option buttons record and highlight a choice; the submit button scores it, advances the question
 * and redraws it. After the tenth question the questions tab is swapped for the submit popup, and
 * SendDataToDB then shows the thanks popup and hands off to DBComm.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

/// <summary>
/// One quiz entry; Answr is the zero-based index of the correct option, matched against the index
/// stored by the Option_N button picked.
/// </summary>
[Serializable]
public class Question
{
	//question
	public string Que;
	//Options
	public string Option_0;
	public string Option_1;
	public string Option_2;
	public string Option_3;
    //answer
    public int Answr;
}

public class TriviaManager : MonoBehaviour
{
	public static TriviaManager Instance;
	/// <summary>
	/// Cached copy of the saved correct-answer count, refreshed from PlayerPrefs only when a
	/// correct answer is scored.
	/// </summary>
	public int AnswersCount;
	//Question num
	public int CurrSelectdAnswer = -1;
	//Texts
	public Text UI_Questions;
	public Text UI_Options_0;
	public Text UI_Options_1;
	public Text UI_Options_2;
	public Text UI_Options_3;
    public Text NumOfQuestions;

	/// <summary>
	/// One highlight object per option, indexed to match option numbers 0 to 3.
	/// </summary>
	public GameObject[] HighLighting;
	public GameObject QuestionsTab;
	public GameObject SubmitTriviaPopup;
	public GameObject ThanksPopup;
    public GameObject NxtButtHighLight;

	public List<Question> TriviaQue=new List<Question>();

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}
	void Start()
	{
		ShowQues();
	}

	// Update is called once per frame
	void Update()
	{
        // Backspace redraws the current question, clearing the option and Next highlights.
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            ShowQues();
        }
	}

	//Show Question
	public void ShowQues()
	{
		DeactiveHiglight();
		//get current question
		int CurrQue = GetCurrQueNo();
        // Past index 9 there is no question to show, which also keeps TriviaQue from being read
        // out of range.
        if (CurrQue > 9)
            return;
        if (GetCurrQueNo() != 10)
        {
            // Shown one-based, so index 0 reads 1/10.
            NumOfQuestions.text = (CurrQue+1).ToString() + "/10";
        }
        //alter text
        UI_Questions.text = TriviaQue[CurrQue].Que;
		UI_Options_0.text = TriviaQue[CurrQue].Option_0;
		UI_Options_1.text = TriviaQue[CurrQue].Option_1;
		UI_Options_2.text = TriviaQue[CurrQue].Option_2;
		UI_Options_3.text = TriviaQue[CurrQue].Option_3;
	}

	//Option 1 of current question
	public void Option_0()
	{
		// Each Option_N handler stores its index, highlights only that option and lights the Next
		// button.
		CurrSelectdAnswer = 0;
        UpdateHighLighting(CurrSelectdAnswer);
        NxtButtHighLight.SetActive(true);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
    }
	//Option 2 of current question
	public void Option_1()
	{
		CurrSelectdAnswer = 1;
        UpdateHighLighting(CurrSelectdAnswer);
        NxtButtHighLight.SetActive(true);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
    }
	//Option 3 of current question
	public void Option_2()
	{
		CurrSelectdAnswer = 2;
        UpdateHighLighting(CurrSelectdAnswer);
        NxtButtHighLight.SetActive(true);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
    }
	//Option 4 of current question
	public void Option_3()
	{
		CurrSelectdAnswer = 3;
        UpdateHighLighting(CurrSelectdAnswer);
        NxtButtHighLight.SetActive(true);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
    }

    public void UpdateHighLighting(int ToHighlight)
    {
        for(int i=0;i < HighLighting.Length; i++)
        {
            if (i == ToHighlight)
                HighLighting[i].SetActive(true);
            else
                HighLighting[i].SetActive(false);
        }
    }

    public void DeactiveHiglight()
    {
        for (int i = 0; i < HighLighting.Length; i++)
        {
                HighLighting[i].SetActive(false);
        }
        NxtButtHighLight.SetActive(false);
    }

    /// <summary>
	/// on submit select and next
    /// </summary>
    public void Butt_ValidateAnswer()
	{
        // -1 means no option is chosen, so submitting without picking is ignored.
        if (CurrSelectdAnswer < 0)
            return;
		// Scoring must come before advancing, because ValidateAnswerAndSav looks up the answer by
		// the saved CurrQueNo.
		ValidateAnswerAndSav(CurrSelectdAnswer);
		SetUpdateCurrQueCount();
        ShowQues();
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
        if (GetCurrQueNo() != 10)
        {
            NumOfQuestions.text = (GetCurrQueNo()+1).ToString() + "/10";
        }
        // Clearing the choice forces a new pick before the next submit.
        CurrSelectdAnswer = -1;
	}

	void ValidateAnswerAndSav(int Ans)
	{
		if (GetCurrQueNo() > 9)
            return;
		if (TriviaQue[GetCurrQueNo()].Answr == Ans)
		{
			// Read back from PlayerPrefs before incrementing so the total carries over between
			// sessions.
			AnswersCount = PlayerPrefs.GetInt("AnswersCount");
			AnswersCount++;
			PlayerPrefs.SetInt("AnswersCount", AnswersCount);
		}
	}

	public void SetUpdateCurrQueCount()
	{
		int CurrQue = PlayerPrefs.GetInt("CurrQueNo");
		// On the last question, index 9, the index is not advanced; the quiz panel closes and the
		// submit popup opens instead, so CurrQueNo stays at 9.
		if (CurrQue + 1 < 10)
		{
			PlayerPrefs.SetInt("CurrQueNo", CurrQue + 1);
		}
		else
		{
            print("Please wait for results popup");
            QuestionsTab.SetActive(false);
            SubmitTriviaPopup.SetActive(true);
		}
	}

	public void SendDataToDB()
	{
		SubmitTriviaPopup.SetActive(true);
		ThanksPopup.SetActive(true);
		DBComm.Instance.AddFieldsToJSONObj();
	}

	int GetCurrQueNo()
	{
		return PlayerPrefs.GetInt("CurrQueNo");
	}

}
