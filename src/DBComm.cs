/*
 * Collects a player's name, mail and mobile on a profile panel, stores them in PlayerPrefs and
 * switches to the questions panel. On start it goes straight to the questions when a saved
 * question number exists. AddFieldsToJSONObj later reads the stored values back, packs them with
 * the answer count into one JSON string and posts it as a single form field. The SendToServer_WWW
 * coroutine waits for that request and records the outcome in PlayerPrefs and in the message
 * field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Facebook.Unity;

public class DBComm : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one that other scripts reach.
    /// </summary>
    public static DBComm Instance;
    public InputField Name;
    public InputField Mail;
    public InputField Mobile;
    public GameObject UserInfoPanel;
    public GameObject QuestionsPanel;
    public string PostJsonUrl_Profile = "http://www.trivia-server.example/user01/Post_ProfileData.php";
    public string message = string.Empty;
    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () {
        Name.text = PlayerPrefs.GetString("Name");
        Mail.text = PlayerPrefs.GetString("Mail");
        Mobile.text = PlayerPrefs.GetString("Mobile");
        // A CurrQueNo key means a quiz is already under way, so the profile form is skipped.
        if (PlayerPrefs.HasKey("CurrQueNo"))
        {
            UserInfoPanel.SetActive(false);
            QuestionsPanel.SetActive(true);
            TriviaManager.Instance.ShowQues();
        }
        else
        {
            UserInfoPanel.SetActive(true);
            QuestionsPanel.SetActive(false);
        }
	}
    public void EnterIntoTrivia()
    {
        if (ValidateFields())
        {
            UserInfoPanel.SetActive(false);
            QuestionsPanel.SetActive(true);
            // Saved only after validation passes; AddFieldsToJSONObj reads these keys rather than
            // the input fields.
            PlayerPrefs.SetString("Name", Name.text);
            PlayerPrefs.SetString("Mail", Mail.text);
            PlayerPrefs.SetString("Mobile", Mobile.text);
            TriviaManager.Instance.ShowQues();
        }
        else
        {
            AndroidToast.ShowToastNotification("Enter all fields", 1);
        }
    }
    /// <summary>
    /// Only Name and Mail must be non-empty; Mobile may be blank.
    /// </summary>
    public bool ValidateFields()
    {       
        if (Name.text == null || Name.text == string.Empty)
        {
            return false;
        }
        if (Mail.text == null || Mail.text == string.Empty)
        {
            return false;
        }
        return true;
    }
    public void AddFieldsToJSONObj()
    {
        JSONObject joProfile = new JSONObject(JSONObject.Type.OBJECT);
        joProfile.AddField("Name", PlayerPrefs.GetString("Name"));
        joProfile.AddField("Mail", PlayerPrefs.GetString("Mail"));
        joProfile.AddField("Mobile", PlayerPrefs.GetString("Mobile"));
        // A missing AnswersCount key reads as 0, so the field is sent as the string "0".
        joProfile.AddField("AnswersCount", PlayerPrefs.GetInt("AnswersCount").ToString());            
        WWWForm form = new WWWForm();
        form.AddField("JsonFullStr", joProfile.ToString());
        WWW w;
        w = new WWW(PostJsonUrl_Profile, form);        
        StartCoroutine(SendToServer_WWW(w));
    }     
    public IEnumerator SendToServer_WWW(WWW w)
    {
        // Yielding the WWW suspends the coroutine until the request finishes; message is only
        // appended to, so it grows with each call.
        yield return w;
        if (w.error == null)
        {
            message += " Successfull";
            string[] resutlstr = w.text.Split('$');
            PlayerPrefs.SetInt("SubmittedToDB", 1);
            Debug.Log("Success Submit");
        }
        else
        {
            message += " Failed " + w.error;
            // Storing a question number here makes the next Start open the questions panel
            // directly, because HasKey("CurrQueNo") is then true.
            PlayerPrefs.SetInt("CurrQueNo", 9);        
            Debug.Log(message);        
            Debug.Log("Fail Submit");
        }
    }    
}
