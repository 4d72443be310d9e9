/*
 * Drives the trivia contest from the main menu against Scenes.Server. ToQuestions fills the entry
 * form and opens the questions, and Answer clicks through all ten. The tests check the counted
 * answers and the posted profile, the menu hiding the contest when the server offers none, and the
 * state left behind when the profile post fails.
 */
using UnityEngine;
using Xunit;

public class ContestTests : GameTest
{
    static Menu Menu => global::Menu.Instance;

    void ToQuestions()
    {
        // Both prefs are set before ToMenu loads the menu; the first EnterIntoTrivia click, with
        // the form still empty, must only show a toast.
        PlayerPrefs.SetInt("LevelNumber", 6);
        PlayerPrefs.SetInt("PlayContest", 1);
        ToMenu();
        Assert.True(Host.Click("Contest"));
        Host.Run(0.1f);
        Assert.True(Host.Click("EnterIntoTrivia"));
        Assert.Contains("Enter all fields", AndroidToast.Shown);
        Assert.False(Menu.DbCommunication.QuestionsPanel.activeSelf);
        Menu.DbCommunication.Name.text = "Ann";
        Menu.DbCommunication.Mail.text = "ann@example.com";
        Assert.True(Host.Click("EnterIntoTrivia"));
        Assert.True(Menu.DbCommunication.QuestionsPanel.activeSelf);
        Assert.Equal("Question 1", Menu.TriviaMan.UI_Questions.text);
        Assert.True(Host.Click("NextQuestion"));
        Assert.Equal("Question 1", Menu.TriviaMan.UI_Questions.text);
    }

    /// <summary>Answers the ten questions, the first `correct` of them rightly.</summary>
    static void Answer(int correct)
    {
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal((i + 1) + "/10", Menu.TriviaMan.NumOfQuestions.text);
            // For example, with correct 7, i = 7 clicks Option0 instead of Option3; AnswersCount
            // then comes to 7 only if the right option cycles 0, 1, 2, 3.
            Assert.True(Host.Click("Option" + (i < correct ? i % 4 : (i + 1) % 4)));
            Assert.True(Host.Click("NextQuestion"));
        }
    }

    [Fact]
    public void TheFormOpensTheQuestionsTheAnswersAreCountedAndTheScoreReachesTheServer()
    {
        ToQuestions();
        Assert.Equal("1", PlayerPrefs.GetString("IsContestAvail"));
        // Scenes.Server is shared by the tests, so the count taken here locates this test's own
        // profile among earlier posts.
        int before = Scenes.Server.ReceivedProfiles.Count;
        Answer(7);
        Assert.Equal(7, PlayerPrefs.GetInt("AnswersCount"));
        Assert.True(Menu.TriviaMan.SubmitTriviaPopup.activeSelf);
        Assert.False(Menu.TriviaMan.QuestionsTab.activeSelf);

        Assert.True(Host.Click("SubmitTrivia"));
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("SubmittedToDB") == 1, 2));
        Assert.Equal("{\"Name\":\"Ann\",\"Mail\":\"ann@example.com\",\"Mobile\":\"\",\"AnswersCount\":\"7\"}", Scenes.Server.ReceivedProfiles[before]);
        NoErrors();
    }

    [Fact]
    public void WithTheContestOffTheMenuHidesItsButton()
    {
        Scenes.Server.ContestAvailable = false;
        try
        {
            ToMenu();
            Assert.Equal("0", PlayerPrefs.GetString("IsContestAvail"));
            Assert.False(Menu.Contest_Menu.activeSelf);
        }
        finally
        {
            Scenes.Server.ContestAvailable = true;
        }
    }

    [Fact]
    public void WithTheServerDownTheSubmitSendsThePlayerBackToTheLastQuestion()
    {
        ToQuestions();
        Answer(10);
        string downUrl;
        // The server is disposed as the using block ends and only its ProfileUrl is kept for the
        // submit, which must then report a failure.
        using (var down = new TriviaServer(0))
            downUrl = down.ProfileUrl;
        Menu.DbCommunication.PostJsonUrl_Profile = downUrl;
        Assert.True(Host.Click("SubmitTrivia"));
        Assert.True(Host.RunUntil(() => Menu.DbCommunication.message != "", 2));
        Assert.Contains(" Failed ", Menu.DbCommunication.message);
        Assert.Equal(9, PlayerPrefs.GetInt("CurrQueNo"));
        Assert.Equal(0, PlayerPrefs.GetInt("SubmittedToDB"));
    }
}
